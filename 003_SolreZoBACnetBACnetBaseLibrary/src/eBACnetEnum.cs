/*
 * Declares the enumerations that give names to BACnet protocol codes used across the library, such
 * as error classes, object types, property identifiers, log record kinds, priority levels, program
 * requests and states, and range and reinitialise kinds. Each type is marked ComVisible, so COM
 * clients can use it as well as .NET code. The types hold no state and call nothing. Their only
 * behaviour is the integer each member carries, so that number, not the member's position, must
 * stay stable when a list is edited. Several enums list members out of numeric order, skip
 * numbers, or give two names the same value.
 */
using System;
using System.Runtime.InteropServices;           // using attribute.

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Error Class is the major of error class
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetErrorClass
    {
        /// <summary>
        /// Error class Device
        /// </summary>
        Device,
        /// <summary>
        /// Error class Object
        /// </summary>
        Object,
        /// <summary>
        /// Error class Property
        /// </summary>
        Property,
        /// <summary>
        /// Error class Resources
        /// </summary>
        Resources,
        /// <summary>
        /// Error class Security
        /// </summary>
        Security,
        /// <summary>
        /// Error class Services
        /// </summary>
        Services,
        /// <summary>
        /// Error class VT
        /// </summary>
        VT,
        /// <summary>
        /// Holds int.MaxValue (0x7fffffff), the top of the default int underlying type. The classes
        /// before it take implicit values from Device = 0 up to VT = 6, so inserting a member above
        /// VT renumbers every member after it.
        /// </summary>
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Event Log Record Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetEventLogRecordType
    {
        /// <summary>
        /// Implicit numbering gives Status = 0, Notification = 1 and TimeChange = 2, so reordering
        /// these lines changes the number that stands for each kind.
        /// </summary>
        Status,
        Notification,
        TimeChange,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Failure Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetFailureType
    {
        /// <summary>
        /// Abort = 0, Reject = 1 and Error = 2 by implicit numbering. The same numbers name
        /// unrelated members in other enums here, so casting through int from another enum gives a
        /// member with a different meaning.
        /// </summary>
        Abort,
        Reject,
        Error,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Fault Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetFaultType
    {
        /// <summary>
        /// None takes 0, so a default-initialised field of this type reads as None. The fault kinds
        /// follow as 1 to 5.
        /// </summary>
        None,
        FaultCharacterString,
        FaultExtended,
        FaultLifeSafety,
        FaultState,
        /// <summary>
        /// This enum declares no _maxSize member, so its highest value is FaultStatusFlags = 5.
        /// </summary>
        FaultStatusFlags,
    }

    /// <summary>
    /// File Access Method
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetFileAccessMethod
    {
        /// <summary>
        /// RecordAccess is pinned to 0 explicitly, and StreamAccess follows as 1.
        /// </summary>
        RecordAccess = 0,
        StreamAccess,
    }

    /// <summary>
    /// LifeSafety Operation
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLifeSafetyOperation
    {
        /// <summary>
        /// Values follow declaration order from 0 to 9. For example, SafetyOperationReset = 4 and
        /// SafetyOperatioUnsilenceVisual = 9, so inserting a line shifts every later number.
        /// </summary>
        SafetyOperationNone,
        SafetyOperationSilence,
        SafetyOperationSilenceAudible,
        SafetyOperationSilenceVisual,
        SafetyOperationReset,
        SafetyOperationResetAlarm,
        SafetyOperationResetFault,
        SafetyOperationUnsilence,
        SafetyOperatioUnsilenceAudible,
        SafetyOperatioUnsilenceVisual,
    }

    /// <summary>
    /// Lighting In Progress
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLightingInProgress
    {
        /// <summary>
        /// Idle is fixed at 0, and FadeActive = 1, RampActive = 2, NotControlled = 3 and Other = 4
        /// follow implicitly.
        /// </summary>
        Idle = 0,
        FadeActive,
        RampActive,
        NotControlled,
        Other,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Lightint Transition
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLightingTransition
    {
        /// <summary>
        /// Every named transition carries an explicit value, so these three lines can be reordered
        /// without changing their numbers.
        /// </summary>
        None = 0,
        Fade = 1,
        Ramp = 2,
        _maxSize = 0x7fffffff,
    }

    /// <summary>
    /// Log Multiple Record Data Entry Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLogMultipleRecordDataEntryType
    {
        /// <summary>
        /// Bool = 0 through Any = 8 by implicit numbering. In eBACnetLogRecordType, which starts
        /// with Status = 0, each shared data kind is one higher: Real is 1 here and 2 there. A
        /// direct int cast between the two enums therefore does not keep the kind.
        /// </summary>
        Bool,
        Real,
        Enum,
        Unsigned,
        Signed,
        BitString,
        Null,
        /// <summary>
        /// Failure is 7 here, while in eBACnetLogRecordType Failure is 8 and 7 is Null.
        /// </summary>
        Failure,
        Any,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Log Multiple Records Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLogMultipleRecordType
    {
        /// <summary>
        /// Status = 0, LogData = 1 and TimeChange = 2. LogData holds the number that
        /// eBACnetEventLogRecordType gives to Notification, so the two types share numbers but not
        /// names.
        /// </summary>
        Status,
        LogData,
        TimeChange,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Log Record Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLogRecordType
    {
        /// <summary>
        /// Status is fixed at 0, so the data kinds start at Bool = 1. TimeChange = 9 sits between
        /// Failure = 8 and Any = 10.
        /// </summary>
        Status = 0,
        Bool,
        Real,
        Enum,
        Unsigned,
        Signed,
        BitString,
        Null,
        Failure,
        TimeChange,
        Any,
        _maxSize = 0x7fffffff

    }

    /// <summary>
    /// Log Status Bits Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLogStatusBits
    {
        /// <summary>
        /// Disabled = 0, Purged = 1 and Interrupted = 2 are plain sequential values, not bit masks.
        /// The enum has no Flags attribute, so combining members with | yields numbers such as 3
        /// that no member names.
        /// </summary>
        Disabled,
        Purged,
        Interrupted,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Logging Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetLoggingType
    {
        /// <summary>
        /// Polled = 0, Cov = 1 and Triggered = 2 by declaration order.
        /// </summary>
        Polled,
        Cov,
        Triggered,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Maintenance
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetMaintenance
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Periodic Test
        /// </summary>
        PeriodicTest,

        /// <summary>
        /// Need Service Operational
        /// </summary>
        NeedServiceOperational,

        /// <summary>
        /// Need Service Inoperative
        /// </summary>
        NneedServiceInoperative,
    }

    /// <summary>
    /// Object Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetObjectType
    {
        /// <summary>
        /// Members are listed out of numeric order but carry explicit values, so the list can be
        /// re-sorted freely. The default value of the type is AnalogInput = 0, even though
        /// AccessDoor is declared first.
        /// </summary>
        AccessDoor = 30,
        Accumulator = 23,
        AnalogInput = 0,
        AnalogOutput = 1,
        AnalogValue = 2,
        Averaging = 18,
        BinaryInput = 3,
        BinaryOutput = 4,
        BinaryValue = 5,
        Calendar = 6,
        Command = 7,
        Device = 8,
        Event_Enrollment = 9,
        Eventlog = 25,
        File = 10,
        Group = 11,
        LifeSafetyPoint = 21,
        LifeSafetyZone = 22,
        LoadControl = 28,
        Loop = 12,
        MultistateInput = 13,
        MultistateOutput = 14,
        MultistateValue = 19,
        NotificationClass = 15,
        Program = 16,
        PulseConverter = 24,
        Schedule = 17,
        StructuredView = 29,
        Trendlog = 20,
        TrendlogMultiple = 27,
        /// <summary>
        /// The explicit values from 0 through 54 cover every number except 31, which no member
        /// names. Casting 31 gives an unnamed value for which Enum.IsDefined returns false.
        /// </summary>
        AccessCredential = 32,
        AccessPoint = 33,
        AccessRights = 34,
        AccessUser = 35,
        AccessZone = 36,
        BitstringValue = 39,
        CharacterstringValue = 40,
        CredentialDataInput = 37,
        DatePatternValue = 41,
        DateValue = 42,
        DatetimePatternValue = 43,
        DatetimeValue = 44,
        GlobalGroup = 26,
        IntegerValue = 45,
        LargeAnalogValue = 46,
        NetworkSecurity = 38,
        OctetstringValue = 47,
        PositiveIntegerValue = 48,
        TimePatternValue = 49,
        TimeValue = 50,
        NotificationForwarder = 51,
        AlertEnrollment = 52,
        Channel = 53,
        LightingOutput = 54,
        /// <summary>
        /// _lastEntry = 55 is one past the highest standard member, LightingOutput = 54. A loop
        /// from 0 to _lastEntry - 1 therefore visits 55 numbers, one of which (31) has no name.
        /// </summary>
        _lastEntry = 55,
        /// <summary>
        /// ProprietaryMin = 128 and ProprietaryMax = 1023 bound an inclusive range rather than
        /// naming object kinds. The numbers from 56 to 127 have no member at all.
        /// </summary>
        ProprietaryMin = 128,
        ProprietaryMax = 1023,
        /// <summary>
        /// _maxSize equals int.MaxValue, so the declared values of this enum span from 0 to
        /// 0x7fffffff.
        /// </summary>
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Command Priority Level
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetPriorityLevel
    {
        /// <summary>
        /// Undefined = -1 is the only negative member. No member is 0, so
        /// default(eBACnetPriorityLevel) is an unnamed 0, not Undefined.
        /// </summary>
        Undefined = -1,
        ManualLifeSafety = 1,
        AutoLifeSafety = 2,
        Available_03 = 3,
        Available_04 = 4,
        CriticalEquipCtrl = 5,
        MinimumOnOff = 6,
        Available_07 = 7,
        ManualOperator = 8,
        Available_09 = 9,
        Available_10 = 10,
        Available_11 = 11,
        Available_12 = 12,
        Available_13 = 13,
        Available_14 = 14,
        Available_15 = 15,
        /// <summary>
        /// Default and Available_16 both equal 16, so they compare equal, and ToString or
        /// Enum.GetName on 16 may return either name. Code that must tell them apart cannot,
        /// because only the value 16 is stored.
        /// </summary>
        Default = 16,
        Available_16 = 16,
    }

    /// <summary>
    /// Program Error
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetProgramError
    {
        /// <summary>
        /// Normal = 0, so a default-initialised value reports Normal. LoadFailed = 1 through Other
        /// = 4 follow in declaration order.
        /// </summary>
        Normal,
        LoadFailed,
        Internal,
        Program,
        Other,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Program Request
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetProgramRequest
    {
        /// <summary>
        /// Ready = 0 through Unload = 5. eBACnetProgramState also runs from 0 to 5, but the same
        /// number names a different member there: 2 is Run here and Running there, and 3 is Halt
        /// here but Waiting there.
        /// </summary>
        Ready,
        Load,
        Run,
        Halt,
        Restart,
        Unload
    }

    /// <summary>
    /// Progream State
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetProgramState
    {
        Idle,
        Loading,
        Running,
        Waiting,
        Halted,
        Unloading
    }

    /// <summary>
    /// Property ID
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetPropertyId
    {
        /// <summary>
        /// Members carry explicit numbers and are listed alphabetically, not numerically, so the
        /// number beside each name is what identifies the property. AckedTransitions = 0 is the
        /// default value of the type.
        /// </summary>
        AcceptedModes = 175,
        AckedTransitions = 0,
        /// <summary>
        /// AckRequired and Ackrequired both equal 1, and other name pairs below share 54 and 140.
        /// Each pair is one value, so either spelling compiles to the same number, and looking up a
        /// name from the value may return either spelling.
        /// </summary>
        AckRequired = 1,
        Ackrequired = 1,
        Action = 2,
        ActionText = 3,
        ActiveCovSubscriptions = 152,
        ActiveText = 4,
        ActiveVTSession = 5,
        ActualShedLevel = 212,
        AdjustValue = 176,
        AlarmValue = 6,
        AlarmValues = 7,
        AlignIntervals = 193,
        All = 8,
        AllWritesSuccessful = 9,
        ApduSegmentTimeout = 10,
        ApduTimeout = 11,
        AppSoftwareVersion = 12,
        Archive = 13,
        AttemptedSamples = 124,
        AutoSlaveDiscovery = 169,
        AverageValue = 125,
        BackupAndRestoreState = 338,
        BackupFailureTimeout = 153,
        BackupPreparationTime = 339,
        Bias = 14,
        BufferSize = 126,
        ChangeOfStateCount = 15,
        ChangeOfStateTime = 16,
        ClientCovIncrement = 127,
        ConfigurationFiles = 154,
        ControlledVariableReference = 19,
        ControlledVariableUnits = 20,
        ControlledVariableValue = 21,
        Count = 177,
        CountBeforeChange = 178,
        CountChangeTime = 179,
        CovIncrement = 22,
        CovPeriod = 180,
        CovResubscribeInterval = 128,
        CurrentNotifyTime = 129,
        DatabaseRevision = 155,
        Datelist = 23,
        DaylightSavingsStatus = 24,
        Deadband = 25,
        DerivativeConstant = 26,
        DerivativeConstantUnits = 27,
        Description = 28,
        DescriptionOfHalt = 29,
        DeviceAddressBinding = 30,
        DeviceType = 31,
        DirectReading = 156,
        DoorAlarmState = 226,
        DoorExtendedPulseTime = 227,
        DoorMembers = 228,
        DoorOpenTooLongTime = 229,
        DoorPulseTime = 230,
        DoorStatus = 231,
        DoorUunlockDelayTime = 232,
        DutyWindow = 213,
        EffectivePeriod = 32,
        ElapsedActiveTime = 33,
        Enable = 133,
        ErrorLimit = 34,
        EventEnable = 35,
        EventState = 36,
        EventTimeStamps = 130,
        EventType = 37,
        EventParameters = 83,
        ExceptionSchedule = 38,
        ExpectedShedLevel = 214,
        FaultValues = 39,
        FeedbackValue = 40,
        FileAccessMethod = 41,
        FileSize = 42,
        FileType = 43,
        FirmwareRevision = 44,
        FullDutyBaseline = 215,
        GroupMembersList = 53,
        HighLimit = 45,
        InactiveText = 46,
        InProcess = 47,
        InputReference = 181,
        InstanceOf = 48,
        IntegralConstant = 49,
        IntegralConstantUnits = 50,
        IntervalOffset = 195,
        IssueConfNotifications = 51,
        LastNotifyRecord = 173,
        LastRestartReason = 196,
        LastRestoreTime = 157,
        LifeSafetyAlarmValues = 166,
        LimitEnable = 52,
        LimitMonitoringInterval = 182,
        LocalDate = 56,
        LocalTime = 57,
        Location = 58,
        LockStatus = 233,
        LogBuffer = 131,
        LogDeviceObjProp = 132,
        LogInterval = 134,
        LoggingObject = 183,
        LoggingRecord = 184,
        LoggingType = 197,
        LowLimit = 59,
        MaintenanceRequired = 158,
        ManipulatedVariableReference = 60,
        ManualSlaveAddressBinding = 170,
        MaskedAlarmValues = 234,
        MaximumOutput = 61,
        MaximumValue = 135,
        MaximumValueTimestamp = 149,
        MaxApduLengthAccepted = 62,
        MaxInfoFrames = 63,
        MaxMaster = 64,
        MaxPresValue = 65,
        MaxSegmentsAccepted = 167,
        MemberOf = 159,
        MinimumOffTime = 66,
        MinimumOnTime = 67,
        MinimumOutput = 68,
        MinimumValue = 136,
        MinimumValueTimestamp = 150,
        MinPresValue = 69,
        Mode = 160,
        ModelName = 70,
        ModificationDate = 71,
        NodeSubtype = 207,
        NodeType = 208,
        NotificationClass = 17,
        NotificationThreshold = 137,
        NotifyType = 72,
        NumberOfApduRetries = 73,
        NumberOfStates = 74,
        ObjectIdentifier = 75,
        ObjectList = 76,
        ObjectName = 77,
        ObjectPropertyReference = 78,
        ObjectType = 79,
        ObjPropReferencesList = 54,
        OBJPropReferencesList = 54,
        OperationExpected = 161,
        Optional = 80,
        OutOfService = 81,
        OutputUnits = 82,
        Polarity = 84,
        Prescale = 185,
        PresentValue = 85,
        PreviousNotifyRecord = 200,
        PreviousNotifyTime = 138,
        Priority = 86,
        PriorityArray = 87,
        PriorityForWriting = 88,
        ProcessIdentifier = 89,
        ProfileName = 168,
        ProgramChange = 90,
        ProgramLocation = 91,
        ProgramState = 92,
        ProportionalConstant = 93,
        ProportionalConstantUnits = 94,
        ProtConformanceClass = 95,
        ProtObjTypesSupported = 96,
        ProtServicesSupported = 97,
        ProtocolRevision = 139,
        ProtocolVersion = 98,
        PulseRate = 186,
        ReadOnly = 99,
        ReasonForHalt = 100,
        Recipient = 101,
        RecipientList = 102,
        RecordsSinceNotification = 140,
        RecordSSinceNotification = 140,
        RecordCount = 141,
        Reliability = 103,
        RelinquishDefault = 104,
        RequestedShedLevel = 218,
        RequestedUpdateInterval = 348,
        Required = 105,
        /// <summary>
        /// Reserved18 names the number 18, which sits between NotificationClass = 17 and
        /// ControlledVariableReference = 19.
        /// </summary>
        Reserved18 = 18,
        Resolution = 106,
        RestoreCompletionTime = 340,
        RestorePreparationTime = 341,
        RestartNotificationRecipients = 202,
        Scale = 187,
        ScaleFactor = 188,
        ScheduleDefault = 174,
        SecuredStatus = 235,
        SegmentationSupported = 107,
        SessionKeysList = 55,
        Setpoint = 108,
        SetpointReference = 109,
        Setting = 162,
        ShedDuration = 219,
        ShedLevelDescriptions = 220,
        ShedLevels = 221,
        Silenced = 163,
        SlaveAddressBinding = 171,
        SlaveProxyEnable = 172,
        StartTime = 142,
        StateDescription = 222,
        StateText = 110,
        StatusFlags = 111,
        StopTime = 143,
        StopWhenFull = 144,
        StructuredObjectList = 209,
        SubordinateAnnotations = 210,
        SubordinateList = 211,
        SystemStatus = 112,
        TimeDelay = 113,
        TimeOfActiveTimeReset = 114,
        TimeOfDeviceRestart = 203,
        TimeOfStateCountReset = 115,
        TimeSyncInterval = 204,
        TimeSyncRecipientS = 116,
        TotalRecordCount = 145,
        TrackingValue = 164,
        Units = 117,
        UpdateInterval = 118,
        UpdateTime = 189,
        UtcOffset = 119,
        UtcTimeSyncRecipients = 206,
        ValidSamples = 146,
        ValueBeforeChange = 190,
        ValueSet = 191,
        ValueChangeTime = 192,
        VarianceValue = 151,
        VendorIdentifier = 120,
        VendorName = 121,
        VTClassesSupported = 122,
        WeeklySchedule = 123,
        WindowInterval = 147,
        WindowSamples = 148,
        ZoneMembers = 165,

        /// <summary>
        /// From here the members are no longer alphabetical, but each still carries its own
        /// explicit number. A new member needs a number that no other member uses, because C#
        /// accepts duplicate values without any warning.
        /// </summary>
        GlobalIdentifier = 323,
        CredentialStatus = 264,
        CredentialDisable = 263,
        AbsenteeLimit = 244,
        ActivationTime = 254,
        ExpiryTime = 270,
        DaysRemaining = 267,
        UsesRemaining = 319,
        TraceFlag = 308,
        ExtendedTimeEnable = 271,
        MasterExemption = 284,
        PassbackExemption = 299,
        OccupancyExemption = 293,
        LastAccessPoint = 276,
        LastAccessEvent = 275,
        LastUseTime = 281,
        ThreatAuthority = 306,
        ReasonForDisable = 303,
        AuthenticationFactors = 257,
        AssignedAccessRights = 256,
        AccessAlarmEvents = 245,
        AccessDoors = 246,
        AccessEvent = 247,
        AccessEventAuthenticationFactor = 248,
        AccessEventCredential = 249,
        AccessEventTag = 322,
        AccessEventTime = 250,
        AccessTransactionEvents = 251,
        AccompanimentTime = 253,
        ActiveAuthenticationPolicy = 255,
        AuthenticationPolicyList = 258,
        AuthenticationPolicyNames = 259,
        AuthorizationMode = 261,
        FailedAttemptEvents = 272,
        FailedAttempts = 273,
        FailedAttemptsTime = 274,
        LockOut = 282,
        LockoutRelinquishTime = 283,
        MaxFailedAttempts = 285,
        MusterPoint = 287,
        NumberOfAuthenticationPolicies = 289,
        OccupancyCountAdjust = 291,
        OccupancyLowerLimitEnforced = 295,
        OccupancyUpperLimitEnforced = 298,
        ThreatLevel = 307,
        TransactionNotificationClass = 309,
        VerificationTime = 326,
        ZoneFrom = 320,
        ZoneTo = 321,
        AuthenticationStatus = 260,
        Accompaniment = 252,
        NegativeAccessRules = 288,
        PositiveAccessRules = 302,
        UserName = 317,
        UserExternalIdentifier = 310,
        UserInformationReference = 311,
        UserType = 318,
        Members = 286,
        Credentials = 265,
        CredentialsInZone = 266,
        EntryPoints = 268,
        ExitPoints = 269,
        OccupancyCount = 290,
        OccupancyCountEnable = 292,
        OccupancyLowerLimit = 294,
        OccupancyUpperLimit = 297,
        PassbackMode = 300,
        PassbackTimeout = 301,
        LastCredentialAdded = 277,
        LastCredentialAddedTime = 278,
        LastCredentialRemoved = 279,
        LastCredentialRemovedTime = 280,
        OccupancyState = 296,
        BitMask = 342,
        SupportedFormats = 304,
        SupportedFormatClasses = 305,
        BitText = 343,
        IsUtc = 344,
        CovUPeriod = 349,
        CovURecipients = 350,
        GroupMembers = 345,
        GroupMemberNames = 346,
        MemberStatusFlags = 347,
        SecurityTimeWindow = 335,
        PacketReorderTime = 333,
        DistributionKeyRevision = 328,
        LastKeyServer = 331,
        SecurityPduTimeout = 334,
        DoNotHide = 329,
        NetworkAccessSecurityPolicies = 332,
        SupportedSecurityAlgorithms = 336,
        BaseDeviceSecurityPolicy = 327,
        UpdateKeySetTimeout = 337,
        KeySets = 330,
        Trigger = 205,
        BelongsTo = 262,
        EventMessageText = 351,
        /// <summary>
        /// PulseValueSource = 601 and EventlogFilters = 602 fall inside the range from
        /// ProprietaryMin to ProprietaryMax declared below. A range check against those two bounds
        /// therefore counts them as proprietary.
        /// </summary>
        PulseValueSource = 601,
        EventlogFilters = 602,
        EventMessageTextsConfig = 352,
        EventDetectionEnable = 353,
        EventAlgorithmInhibit = 354,
        EventAlgorithmInhibitRef = 355,
        TimeDelayNormal = 356,
        PropertyList = 371,
        SubscribedRecipients = 362,
        ProcessIdentifierFilter = 361,
        PortFilter = 363,
        LocalForwardingOnly = 360,
        ReliabilityEvaluationInhibit = 357,
        FaultParameters = 358,
        FaultType = 359,
        LightingCommand = 380,
        LightingCommandDefaultPriority = 381,
        InProgress = 378,
        BlinkWarnEnable = 373,
        EgressTime = 377,
        EgressActive = 386,
        DefaultFadeTime = 374,
        DefaultRampRate = 375,
        DefaultStepIncrement = 376,
        Transition = 385,
        Power = 384,
        InstantaneousPower = 379,
        MinActualValue = 383,
        MaxActualValue = 382,
        AllowGroupDelayInhibit = 365,
        ChannelNumber = 366,
        ControlGroups = 367,
        ExecutionDelay = 368,
        LastPriority = 369,
        WriteStatus = 370,
        AuthorizationExemptions = 364,
        /// <summary>
        /// ProprietaryMin = 512 and ProprietaryMax = 4194303, which is 2^22 - 1 (0x3FFFFF), bound
        /// an inclusive range rather than naming properties.
        /// </summary>
        ProprietaryMin = 512,
        ProprietaryMax = 4194303,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Property Flags
    /// </summary>
    [Flags]
    [ComVisibleAttribute(true)]
    public enum eBACnetPropertyStructFlags
    {
        /// <summary>
        /// Each flag is a distinct bit, so a property's shape is an OR of flags. For example,
        /// IsArray | HasConstArraySize = 0x9, and a single flag is tested with HasFlag or with
        /// (value &amp; flag) != 0.
        /// </summary>
        IsArray = 0x1,
        IsList = 0x2,
        IsConstructed = 0x4,
        HasConstArraySize = 0x8,
        IsOptional = 0x10,
        HasVariableSize = 0x20,
        /// <summary>
        /// IsRequiredIntrinsic is bit 0x40, the highest here, so all flags together make 0x7F. No
        /// member equals 0, so an empty set prints as 0 rather than as a name.
        /// </summary>
        IsRequiredIntrinsic = 0x40
    }
    
    /// <summary>
    /// Reange Property Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetRangeType
    {
        /// <summary>
        /// Implicit numbering gives none = 0, byPosition = 1, byTime = 2, byTimeRange = 3,
        /// bySequenceNum = 4 and byTime2 = 5.
        /// </summary>
        none = 0,
        byPosition,
        byTime,
        byTimeRange,
        bySequenceNum,
        byTime2,
        /// <summary>
        /// allData jumps to 512, well clear of the run from 0 to 5, so new sequential kinds can be
        /// added after byTime2 without changing its value.
        /// </summary>
        allData = 512,
        _maxSize = 0x7fffffff
    }

    /// <summary>
    /// Recipient Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetRecipientType
    {
        /// <summary>
        /// RecipientDevice = 0, RecipientAddress = 1 and RecipientNull = 2, so a
        /// default-initialised value reads as RecipientDevice, not RecipientNull.
        /// </summary>
        RecipientDevice,
        RecipientAddress,
        RecipientNull
    }

    /// <summary>
    /// Reinit Type
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum eBACnetReinitType
    {
        /// <summary>
        /// Coldstart = 0 through AbortRestore = 6 in declaration order. The backup and restore
        /// kinds take their numbers from this order, so moving a line changes them.
        /// </summary>
        Coldstart,
        Warmstart,
        StartBackup,
        EndBackup,
        StartRestore,
        EndRestore,
        AbortRestore,
        _maxSize = 0x7fffffff
    }
}
