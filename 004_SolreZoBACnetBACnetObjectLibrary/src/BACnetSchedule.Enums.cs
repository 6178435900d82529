using System;
using System.Linq;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
  public partial class BACnetSchedule
  {
    /// ------------------------------------------------------------------
    /// <summary>Indicates status flag index.</summary>
    /// <remarks> 
    /// Flag representation | Bit string
    /// [0] IN_ALARM        | [1][0][0][0]
    /// [1] FAULT           | [0][1][0][0]
    /// [2] OVERRIDDEN      | [0][0][1][0]
    /// [3] OUT_OF_SERVICE  | [0][0][0][1].
    /// </remarks>
    /// ------------------------------------------------------------------
    public enum eBACnetStatusFlagIndex
    {
      /// <summary>
      /// Member order must match the bit positions of the Status_Flags bit string, because the
      /// values are used directly as array indices.
      /// </summary>
      InAlarm,
      Fault,
      Overridden,
      OutOfService
    }

    /// ------------------------------------------------------------------
    /// <summary>Reliability property of AI/AO/AV (PID 103).</summary>
    /// <remarks> 
    /// 
    /// Property Identifier: reliability
    /// PID: 103
    /// Property Data Type: BACnetReliability (enumerated)
    /// Conformance Code:  O
    /// 
    /// Property Description: It is necessary to provide a mechanism for 
    /// indicating abnormal internal conditions relating to the object.
    /// Whenever a BACnet object detects internal conditions that affect the
    /// usefulness of the value of a BACnet object to which it refers with
    /// respect to normal operation, the process of locating the cause of
    /// the fault may be helped by indicating, as precisely as possible, the
    /// nature of these conditions.This information will be conveyed by the
    /// Reliability property, which contains a code indicating the most serious
    /// fault detected by the object. "Normal operation" in this context does
    /// not necessarily mean that the device is in "Normal" state according
    /// to i.e. the Event or Fault algorithm, operating properly.
    /// The Reliability property shall be present in any object that is
    /// capable of detecting any type of fault and conveying information and
    /// reporting about the fault.The definitions of the significance of this
    /// property and the values are developing over time. Objects with
    /// reliability values not defined below may be present in revisions
    /// of BACnet later than this version. The interpretation of these
    /// special properties is intended to depend only on the values of the
    /// special properties themselves, rather than having to rely on
    /// knowledge of the protocol revision level of the device. Properties 
    /// not defined below will also be exchanged using the mechanisms for
    /// supporting proprietary properties. The definition of reliability must
    /// remain static. If new enumeration values need to be defined, a
    /// totally new reliability property(new propertyIdentifier) must be
    /// defined instead.These definitions are not intended to cover all
    /// possible reliability problems.
    ///
    /// Change of Reliability: Reliabilty value transitions to NO_FAULT_DETECTED
    /// 
    /// NO_FAULT_DETECTED (0)
    /// NO_SENSOR (1)
    /// OVER_RANGE (2)
    /// UNDER_RANGE (3)
    /// OPEN_LOOP (4)
    /// SHORTED_LOOP (5)
    /// NO_OUTPUT (6)
    /// UNRELIABLE_OTHER (7)
    /// PROCESS_ERROR (8) (see Note 34)
    /// MULTI_STATE_FAULT (9) (see Note 34)
    /// CONFIGURATION_ERROR (10) (see Note 34)
    /// Enumerated values 0-63 are reserved for definition by ASHRAE
    /// Enumerated values 64-65535 may be used by others subject to the
    /// procedures and constraints described in Clause 23.
    /// </remarks>
    /// ------------------------------------------------------------------
    public enum eBacnetReliability
    {
      /// <summary>
      /// Normal operation  or it has been determined by some means 
      /// that the object’s Present_Value is Normal .
      /// </summary>
      NoFaultDetected = 0,
      /// <summary>
      /// Configured sensor not detected or Analog input is apparently
      /// disconnected from the field device.
      /// </summary>
      NoSensor,
      /// <summary>
      /// Input signal value has exceeded the setting of the “high limit” property.
      /// </summary>
      OverRange,
      /// <summary>
      /// Input signal value has exceeded the setting of the “low limit” property.
      /// </summary>
      UnderRange,
      /// <summary>
      /// Analog output: Connection from the output to the field device is apparently broken
      /// Multi-state output: open loop should be checked for objects that can do bi-directional 
      /// monitoring of the actual state of an object being controlled. 
      /// This includes Binary manipulated variables, Binary process variables, Binary 
      /// controlled variables, and Multi-state manipulated variables.
      /// 
      /// Binary input and Multi-state input : Cannot significantly affect the actual equipment operation
      /// because the loop is open, such as when an alarm sensor is configured to a door
      /// </summary>
      OpenLoop = 4,
      /// <summary>
      /// Analog output: Connection from the output to the field device is shorted
      /// </summary>
      ShortedLoop,

      /// <summary>
      /// These follow ShortedLoop implicitly, so NoOutput is 6 and ConfigurationError is 10;
      /// inserting a member here shifts every later value.
      /// </summary>
      NoOutput,
      UnreliableOther,
      /// <summary>
      /// ProcessorError takes the value 8, which the remarks list as PROCESS_ERROR.
      /// </summary>
      ProcessorError,
      MultiStateFault,
      ConfigurationError,
      /// <summary>
      /// Set explicitly to 12 because 11 is skipped; values read from a device are cast straight to
      /// this enum, so the numbers must match the wire codes.
      /// </summary>
      CommunicationFailure = 12
    }

  }
}
