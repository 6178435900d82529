/*
 * Names the BACnet services with explicit numbers 0 through 39, forty contiguous members. The
 * values follow the bit positions of the BACnet Services_Supported bit string. A member's integer
 * can therefore serve as the index of its bit when reading or setting that string. Casting a
 * number outside 0 to 39 gives an unnamed value.
 */
namespace SyveTor.Model
{
    public enum eBACnetServicesSupported
    {
        acknowledgeAlarm = 0,
        confirmedCOVNotification = 1,
        confirmedEventNotification = 2,
        getAlarmSummary = 3,
        getEnrollmentSummary = 4,
        subscribeCOV = 5,
        atomicReadFile = 6,
        atomicWriteFile = 7,
        addListElement = 8,
        removeListElement = 9,
        createObject = 10,
        deleteObject = 11,
        readProperty = 12,
        readPropertyConditional = 13,
        readPropertyMultiple = 14,
        writeProperty = 15,
        writePropertyMultiple = 16,
        deviceCommunicationControl = 17,
        confirmedPrivateTransfer = 18,
        confirmedTextMessage = 19,
        reinitializeDevice = 20,
        vtOpen = 21,
        vtClose = 22,
        vtData = 23,
        authenticate = 24,
        requestKey = 25,
        i_Am = 26,
        i_Have = 27,
        unconfirmedCOVNotification = 28,
        unconfirmedEventNotification = 29,
        unconfirmedPrivateTransfer = 30,
        unconfirmedTextMessage = 31,
        timeSynchronization = 32,
        who_Has = 33,
        who_Is = 34,
        readRange = 35,
        utcTimeSynchronization = 36,
        lifeSafetyOperation = 37,
        subscribeCOVProperty = 38,
        getEventInformation = 39
    }
}
