// Stand-in for the native BACnet stack's tagBACNET_OBJECT_TYPE: object types (values as the BACnet standard)

public enum tagBACNET_OBJECT_TYPE
{
    OBJECT_DEVICE = 8,
    OBJECT_FILE = 10,
    OBJECT_NOTIFICATION_CLASS = 15,
    OBJECT_TRENDLOG = 20,
    OBJECT_EVENT_LOG = 25,
    OBJECT_TRENDLOG_MULTIPLE = 27,
}
