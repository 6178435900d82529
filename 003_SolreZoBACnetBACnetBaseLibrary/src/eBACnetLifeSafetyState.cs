/*
 * States run without gaps from 0 to 23. A cast from any other int gives an unnamed value, whose
 * ToString prints only the number.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Life safety state (ASHRAE 135-2012, 21 BACnetLifeSafetyState).
    /// </summary>
    public enum eBACnetLifeSafetyState
    {
        /// <summary>
        /// Quiet is 0, so default(eBACnetLifeSafetyState) and any unset field of this type read as
        /// Quiet.
        /// </summary>
        Quiet           = 0,
        PreAlarm        = 1,
        Alarm           = 2,
        Fault           = 3,
        FaultPreAlarm   = 4,
        FaultAlarm      = 5,
        NotReady        = 6,
        Active          = 7,
        Tamper          = 8,
        TestAlarm       = 9,
        TestActive      = 10,
        TestFault       = 11,
        TestFaultAlarm  = 12,
        Holdup          = 13,
        Duress          = 14,
        TamperAlarm     = 15,
        Abnormal        = 16,
        EmergencyPower  = 17,
        Delayed         = 18,
        Blocked         = 19,
        LocalAlarm      = 20,
        GeneralAlarm    = 21,
        Supervisory     = 22,
        /// <summary>
        /// TestSupervisory (23) is the highest named state.
        /// </summary>
        TestSupervisory = 23
    }
}
