// Stand-in for the native BACnet stack's tagBACNET_DATA_TYPE: data types of property contents (the BACnet application tags, then the stack's constructed types)

public enum tagBACNET_DATA_TYPE
{
    BACNET_NULL = 0,
    BACNET_BOOLEAN = 1,
    BACNET_UNSIGNED = 2,
    BACNET_SIGNED = 3,
    BACNET_REAL = 4,
    BACNET_DOUBLE = 5,
    BACNET_CHARACTER_STRING = 7,
    BACNET_BIT_STRING = 8,
    BACNET_ENUMERATED = 9,
    BACNET_DATE = 10,
    BACNET_TIME = 11,
    BACNET_OBJECT_ID = 12,
    BACNET_DATE_RANGE = 13,
    BACNET_DATE_TIME = 17,
    BACNET_DAILY_SCHEDULE = 18,
    BACNET_SPECIAL_EVENT = 19,
    BACNET_CALENDAR_ENTRY = 20,
    BACNET_DESTINATION = 21,
}
