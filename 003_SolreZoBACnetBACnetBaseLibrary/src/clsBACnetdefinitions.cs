using System;
using System.Text;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    // Permanent error codes
    public enum eBACnetStatus
    {
        Ok                      = 0,
        UnknownError            = 1,
        ServiceNotFound         = 2,
        NotInitialized          = 3,
        NotSupported            = 4,
        Reject                  = 5,
        DCCDisabled             = 6,

        /// <summary>
        /// Codes are grouped by their high nibble: 0x1_ for parameter and object problems, 0x2_ for
        /// memory and buffers, 0x3_ for request and response handling, 0x4_ for BACnet protocol
        /// replies, 0x5_ for drivers, 0x6_ for access and length. Keep new members inside the
        /// matching group.
        /// </summary>
        InvalidParam            = 0x10,
        Busy                    = 0x11,
        AlreadyExists           = 0x12,
        BadConfig               = 0x13,
        ObjectNotFound          = 0x14,
        PropertyNotFound        = 0x15,

        OutOfMemory             = 0x20,
        OutOfResources          = 0x21,
        XMTOverflow             = 0x22,
        RCVOverflow             = 0X23,

        Timeout                 = 0x30,
        RequestTooLong          = 0x31,
        IllegalResponse         = 0x32,
        ResponseTooLong         = 0x33,
        InvalidDataType         = 0x34,
        ValOutOfRange           = 0x35,
        ValOutOfSpace           = 0x36,

        SegNotSupported         = 0x37,
        Transaction_Aborted     = 0x38,

        /// <summary>
        /// BACnetERROR, BACnetReject and BACnetAbort are separate from the local Reject (5) and
        /// Transaction_Aborted (0x38). Mapping between them must be done explicitly.
        /// </summary>
        BACnetERROR             = 0x40,
        BACnetReject            = 0x41,
        BACnetAbort             = 0x42,
        InvalidPacket           = 0x43,
        SegError                = 0x44,
        InconsistentTags        = 0x45,

        /// <summary>
        /// 0x46 to 0x48 are not used, so no status has those values.
        /// </summary>
        Cannot_Bind_To_Port     = 0x49,

        DrvNotFound             = 0x50,
        DrvNotSupported         = 0x51,
        DrvCantInit             = 0x52,
        DrvCantSend             = 0x53,

        WriteAccessDenied       = 0x60,
        /// <summary>
        /// This is a separate member with its own value 0x61, distinct from RequestTooLong (0x31).
        /// Callers testing for a too-long request may need to check both.
        /// </summary>
        RequestToLong           = 0x61,

        RawValue                = 0x70,    // Errors in value library
        PrimitiveValue          = 0x71,
        StandardValue           = 0x72,
        InvalidValue            = 0x73,

        /// <summary>
        /// Gives the enum a top member that is not a status code. This member is not a real status
        /// and should not be returned or tested for.
        /// </summary>
        _maxSize        = 0x7FFFFFF,
    }

    // Description of event state in standard ASHRAE 135-2012
    //  13.5 State of an event enrollment object

    public enum eBacnetEventState
    {
        /// <summary>
        /// A zero-initialised event state reads as Normal.
        /// </summary>
        Normal              = 0,
        Fault               = 1,
        OffNormal           = 2,
        HighLimit           = 3,
        LowLimit            = 4,
        LifeSafetyAlarm     = 5
    }

    // Description of notify type in standard ASHRAE 135-2012
    //    13.6 Event notification parameters
    public enum eBacnetNotifyType     // per the BACnet spec NotifyType enum
    {
        Alarm                   = 0,
        Event                   = 1,
        AckNotification         = 2
    }

    // Description of services supported in standard ASHRAE 135-2012
    //    20.2.15 Service Supported  & 20.1.2 Protocol Service Supported
    // NOTE: The bits must be read as a bit string LSB first
    public enum eBACnetServicesBits
    {
        /// <summary>
        /// Each value is a bit position in the supported-services bit string, not a mask. With
        /// LSB-first reading, ReadPropBit = 12 means bit 4 of the second octet.
        /// </summary>
        AcknowledgeAlarmBit         = 0,
        ConfCovNotificationBit      = 1,
        ConfEventNotificationBit    = 2,
        GetAlarmSummaryBit          = 3,
        GetEnrollmentSummaryBit     = 4,
        SubscribeCovBit             = 5,
        AtomicReadFileBit           = 6,
        AtomicWriteFileBit          = 7,
        AddListElementBit           = 8,
        RemoveListElementBit        = 9,
        CreateObjectBit             = 10,
        DeleteObjectBit             = 11,
        ReadPropBit                 = 12,
        ReadPropConditionalBit      = 13,
        ReadPropMultipleBit         = 14,
        WritePropBit                = 15,
        WritePropMultipleBit        = 16,
        DeviceCommControlBit        = 17,
        ConfPrivateTransferBit      = 18,
        ConfTextMessageBit          = 19,
        ReinitializeDeviceBit       = 20,
        VtOpenBit                   = 21,
        VtCloseBit                  = 22,
        VtDataBit                   = 23,
        AuthenticateBit             = 24,
        RequestKeyBit               = 25,
        IAmBit                      = 26,
        IHaveBit                    = 27,
        UnconfCovNotificationBit    = 28,
        UnconfEventNotificationBit  = 29,
        UnconfPrivateTransferBit    = 30,
        UnconfTextMessageBit        = 31,
        TimeSynchronizationBit      = 32,
        WhoHasBit                   = 33,
        WhoIsBit                    = 34,
        ReadRangeBit                = 35,
        UtcTimeSynchronizationBit   = 36,
        LifeSafetyOperationBit      = 37,
        SubscribeCovPropertyBit     = 38,
        GetEventInformationBit      = 39,
        /// <summary>
        /// Outside the 0..39 range of service bit positions. Code that sizes or walks the service
        /// bit string must stop at GetEventInformationBit and skip this member.
        /// </summary>
        _maxSize               = 0x7FFFFFFF,
    }

    // Description of reject reason in standard ASHRAE 135-2012
    public enum eBACnetRejectReason
    {
        Other                   = 0,
        BufferOverflow          = 1,
        InconsistentParams      = 2,
        InvalidDataType         = 3,
        InvalidTag              = 4,
        MissingRequiredParam    = 5,
        ParameterOutOfRange     = 6,
        TooManyArguments        = 7,
        UndefinedEnumeration    = 8,
        UnrecognizedService     = 9,
        _maxSize           = 0x7FFFFFFF,
    }

    // Description of segmentation in standard ASHRAE 135-2012
    public enum eBACnetSegmentation        // per the BACnet spec Segmentation enum
    {
        /// <summary>
        /// "both" is 0 and "no" is 3, so a zero-initialised field reads as full segmentation
        /// support, not as none.
        /// </summary>
        both        = 0,
        transmit    = 1,
        receive     = 2,
        no          = 3,
        _maxSize             = 0x7FFFFFFF,
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // This is bitstring order
    // Description of BacnetStatusflags in standard ASHRAE 135-2012
    // NOTE: The bits must be read as a bit string LSB first
    public enum eBACnetStatusFlagsBits
    {
        /// <summary>
        /// Values are bit positions, not masks. A device that is in alarm and out of service sets
        /// positions 0 and 3, which is mask 0x09.
        /// </summary>
        in_alarm        = 0,
        fault           = 1,
        overridden      = 2,
        out_of_service  = 3
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of BacnetShedState in standard ASHRAE 135-2012
    //  12.28.10 Shed_State of a Load_Control object

    public enum eBACnetShedState
    {
        ShedInactive        = 0,
        ShedRequestPending  = 1,
        ShedCompliant       = 2,
        ShedNonCompliant    = 3
    }

    // Description of BacnetSilencedState in standard ASHRAE 135-2012
    // 12.52.9 Silenced_State
    public enum eBACnetSilencedState
    {
        Unsilenced      = 0,
        AudibleSilenced = 1,
        VisibleSilenced = 2,
        AllSilenced     = 3
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of BACnetPolarity in standard ASHRAE 135-2012
    // 12.53.8, 12.54.8, 12.56.11 Polarity property of binary input, Binary output, Binary value
    public enum eBacnetPolarity
    {
        Normal   = 0,
        Reverse  = 1
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of BacnetReliability in standard ASHRAE 135-2012
    public enum eBacnetReliability
    {
        NoFaultDetected         = 0,
        NoSensor                = 1,
        OverRange               = 2,
        UnderRange              = 3,
        OpenLoop                = 4,
        ShortedLoop             = 5,
        NoOutput                = 6,
        UnreliableOther         = 7,
        ProcessorError          = 8,
        MultiStateFault         = 9,
        ConfigurationError      = 10,
        /// <summary>
        /// The value 11 is not listed, so a received reliability of 11 has no named member here.
        /// Code that checks with Enum.IsDefined will reject it.
        /// </summary>
        CommunicationFailure    = 12
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of BacnetRestartReason in standard ASHRAE 135-2012
    public enum eBacnetRestartReason
    {
        /// <summary>
        /// A zero or unset restart reason reads as Unknown.
        /// </summary>
        RestartReasonUnknown        = 0,        // No further detail
        RestartReasonColdstart      = 1,        // Power up
        RestartReasonWarmstart      = 2,        // memory retained
        RestartReasonPowerLost      = 3,
        RestartReasonPowerOff       = 4,        // Soft mode or turn off

        RestartReasonHardwareWatchdog = 5,      // i.e. NIC chip
        RestartReasonSoftwareWatchdog = 6,      // application errors

        RestartReasonSuspended   = 7        // Wake up
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    //  17.2.2 Vt-User-Class definitions
    public enum eBacnetVtClass
    {
        Terminal    = 0,
        AnsiX364    = 1,
        DecVt52     = 2,
        DecVt100    = 3,
        DecVt220    = 4,
        Hp70094     = 5,
        Ibm3130     = 6
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    //  20.2.9 TimeStamp
    public enum eBACnetTimeStampType
    {
        /// <summary>
        /// Unspecified is a local marker outside the 0..2 choice range, so it must never be encoded
        /// as a timestamp tag.
        /// </summary>
        Unspecified = -1,
        Time        = 0,
        SeqNumber   = 1,
        DateTime    = 2,
        _maxSize           = 0x7FFFFFFF,
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of BACnetCharacterString in standard ASHRAE 135-2012
    //  20.2.9 Character String Encoding Octet Values
    //  15.7.3.1.2.39 Encoding tag field
    public enum eBACnetStringType
    {
        /// <summary>
        /// None is a local marker for "no encoding chosen". Only 0..5 are encoding octet values
        /// that may be sent.
        /// </summary>
        None        = -1,
        Utf8        = 0,
        Dbcs        = 1,
        JisC6226    = 2,
        Ucs4        = 3,
        Ucs2        = 4,
        Iso8859_1   = 5,
        _maxSize           = 0x7FFFFFFF,
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of write status in standard ASHRAE 135-2012
    public enum eBACnetWriteStatus
    {
        Idle        = 0,
        InProgress  = 1,
        Successful  = 2,
        Failed      = 3,
        _maxSize           = 0x7FFFFFFF,
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of Week of month in standard ASHRAE 135-2012
    //  20.2.12 Date Encoding
    public enum eBACnetWeekOfMonth
    {
        /// <summary>
        /// The value 0 means any week. Values 1 to 5 are fixed day ranges, and 6 counts back from
        /// the month's end, so it covers different dates in 28-day and 31-day months.
        /// </summary>
        WeekUnspecified = 0,
        Week1to7        = 1,
        Week8to14       = 2,
        Week15to21      = 3,
        Week22to28      = 4,
        Week29to31      = 5,
        WeekLast7       = 6
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    // Description of security level in standard ASHRAE 135-2012
    public enum eBACnetSecurityLevel
    {
        /// <summary>
        /// Levels rise in order of protection, so comparisons such as "at least Signed" can use the
        /// numeric value.
        /// </summary>
        Incapable           = 0,
        Plain               = 1,
        Signed              = 2,
        Encrypted           = 3,
        SignedEndToEnd      = 4,
        EncryptedEndToEnd   = 5
    }

    // BACnet definitions.  Reference the ASHRAE specification.
    public enum eBACnetSecurityPolicy
    {
        /// <summary>
        /// A zero-initialised policy reads as PlainNonTrusted, the least protected choice.
        /// </summary>
        PlainNonTrusted     = 0,
        PlainTrusted        = 1,
        SignedTrusted       = 2,
        EncryptedTrusted    = 3
    }
}
