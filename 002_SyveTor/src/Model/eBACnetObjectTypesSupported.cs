/*
 * Names the BACnet object types the application handles, each with an explicit numeric value. The
 * numbers follow BACnet object-type codes, so a value can be cast directly to or from the integer
 * sent on the wire. The sequence runs from 0 to 50 with one gap. Casting the missing number yields
 * an enum value with no name here.
 */
namespace SyveTor.Model
{
    public enum eBACnetObjectTypesSupported
    {
        analog_input = 0,
        analog_output = 1,
        analog_value = 2,
        binary_input = 3,
        binary_output = 4,
        binary_value = 5,
        calendar = 6,
        command = 7,
        device = 8,
        event_enrollment = 9,
        file = 10,
        group = 11,
        loop = 12,
        multi_state_input = 13,
        multi_state_output = 14,
        notification_class = 15,
        program = 16,
        schedule = 17,
        averaging = 18,
        multi_state_value = 19,
        trend_log = 20,
        life_safety_point = 21,
        life_safety_zone = 22,
        accumulator = 23,
        pulse_converter = 24,
        event_log = 25,
        global_group = 26,
        trend_log_multiple = 27,
        load_control = 28,
        structured_view = 29,
        access_door = 30,
        /// <summary>
        /// No member has the value 31, so numbering jumps from access_door (30) to
        /// access_credential (32).
        /// </summary>
        access_credential = 32,
        access_point = 33,
        access_rights = 34,
        access_user = 35,
        access_zone = 36,
        credential_data_input = 37,
        network_security = 38,
        bitstring_value = 39,
        characterstring_value = 40,
        date_pattern_value = 41,
        date_value = 42,
        datetime_pattern_value = 43,
        datetime_value = 44,
        integer_value = 45,
        large_analog_value = 46,
        octetstring_value = 47,
        positive_integer_value = 48,
        time_pattern_value = 49,
        time_value = 50
    }
}
