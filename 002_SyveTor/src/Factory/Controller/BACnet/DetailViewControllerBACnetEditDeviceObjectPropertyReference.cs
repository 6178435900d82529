/*
 * Holds the editable state for a BACnet device/object/property reference. The constructor breaks
 * the reference into selection indices: the object's position in the supplied object list, its
 * type among 1024 enum values, and its property id among 511 values. The device id falls back to
 * the current device's id when the reference's device id is not of Device type. Bound properties
 * change these indices, and DeviceId switches between the current device and a foreign one.
 * SaveData turns the indices back into keys by counting dictionary entries and writes the device,
 * object, property and array index into the same reference object.
 */
namespace SyveTor.Factory.Controller.BACnet {
public class DetailViewControllerBACnetEditDeviceObjectPropertyReference : DetailViewControllerBACnet {
private readonly SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance _currentDevice;

public DetailViewControllerBACnetEditDeviceObjectPropertyReference(SolreZo.BACnet.BACnetBaseLibrary.BACnetDevObjPropReference reference, SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance currentDevice, System.Collections.Generic.IEnumerable<SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId> objectList) {
BACnetDevObjPropReferenceInstance = reference;
// A device id whose type is not Device is replaced by the current device's id.
_deviceId = reference.DeviceId.type != SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Device ? currentDevice.DeviceObjectId : reference.DeviceId;

ObjectList = new System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId, string>();
int i = 0;
// SelectedObject is the position of the matching id in enumeration order, and it stays 0 when
// nothing matches. A duplicate id in objectList makes Dictionary.Add throw.
foreach(SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId bacnetObjectIdName in objectList) {
ObjectList.Add(bacnetObjectIdName, bacnetObjectIdName.type.EnumValue + ", " + bacnetObjectIdName.instNumber);
if(reference.ObjectId == bacnetObjectIdName) {
SelectedObject = i;
}
i++;
}
_currentDevice = currentDevice;
// This flag decides how SaveData builds the object id: from the list for the current device, or
// from a type and instance number for a foreign one.
IsCurrentDeviceSelected = _deviceId == currentDevice.DeviceObjectId;
ObjectTypes = new System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType, string>();
// Every value from 0 to 1023 is cast, including values with no named member, whose ToString is
// just the number. Because position equals value, SelectedObjectType equals the numeric object
// type.
for(int i1 = 0; i1 < 1024; i1++) {
SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType t = (SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType)i1;
ObjectTypes.Add(t, t.ToString());
if(reference.ObjectId.type == t) {
SelectedObjectType = i1;
}
}
ObjectId = reference.ObjectId.instNumber;

PropertyIds = new System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId, string>();
// Covers property ids 0 to 0x1FE (510). A reference property of 511 or higher leaves
// SelectedProperty at 0.
for(int i2 = 0; i2 < 0x1FF; i2++) {
SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId t = (SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId)i2;
PropertyIds.Add(t, t.ToString());
if(reference.PropertyId.Value == (uint)i2) {
SelectedProperty = i2;
}
}
ArrayIndex = reference.ArrayIndex;
}

//For WPF-Designer Use only
public DetailViewControllerBACnetEditDeviceObjectPropertyReference()
{
}

public uint DeviceId {
get {
return _deviceId.instNumber;
}
set {
// Always builds a Device-type id. It also notifies IsForeignDeviceSelected, because that value is
// derived from IsCurrentDeviceSelected.
SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId bacnetObjectId = new SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId {instNumber = value, type = SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType.Device};
_deviceId = bacnetObjectId;
IsCurrentDeviceSelected = (bacnetObjectId == _currentDevice.DeviceObjectId);
NotifyPropertyChanged("DeviceId");
NotifyPropertyChanged("IsCurrentDeviceSelected");
NotifyPropertyChanged("IsForeignDeviceSelected");
}
}

/// <summary>
/// Setting this directly raises no notification; only the DeviceId setter announces changes.
/// </summary>
public bool IsCurrentDeviceSelected {get;set;}
public bool IsForeignDeviceSelected {
get {
return !IsCurrentDeviceSelected;
}
}

public System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId, string> ObjectList {get;set;}

public int SelectedObject {get;set;}

public System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType, string> ObjectTypes {get;set;}

public int SelectedObjectType {get;set;}

public uint ObjectId {get;set;}

public System.Collections.Generic.Dictionary<SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId, string> PropertyIds {get;set;}

public int SelectedProperty {get;set;}

public int ArrayIndex {get;set;}

/// <summary>
/// Each selected index is mapped back to a key by walking a dictionary and counting entries. This
/// relies on enumeration order matching the insertion order used in the constructor.
/// </summary>
public void SaveData()
{
BACnetDevObjPropReferenceInstance.DeviceId = _deviceId;
BACnetDevObjPropReferenceInstance.ArrayIndex = ArrayIndex;
SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId bacnetObjectId = new SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId();
int i = 0;
// For a foreign device, the object id combines the typed ObjectId with the type at position
// SelectedObjectType. If no position matches, the type keeps the value a new BACnetObjectId starts
// with.
if(IsForeignDeviceSelected) {
bacnetObjectId.instNumber = ObjectId;
foreach(System.Collections.Generic.KeyValuePair<SolreZo.BACnet.BACnetBaseLibrary.eBACnetObjectType, string> bacnetObjectType in ObjectTypes) {
if(i == SelectedObjectType) {
bacnetObjectId.type = bacnetObjectType.Key;
break;
}
i++;
}
}
else {
i = 0;
// For the current device, the whole id is taken from ObjectList. An index past the end leaves the
// freshly constructed id.
foreach(System.Collections.Generic.KeyValuePair<SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId, string> kvp in ObjectList) {
if(i == SelectedObject) {
bacnetObjectId = kvp.Key;
break;
}
i++;
}
}
BACnetDevObjPropReferenceInstance.ObjectId = bacnetObjectId;
// Property id 0 is written when SelectedProperty matches no position.
SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId bacnetPropertyId = (SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId)0;
i = 0;
foreach(System.Collections.Generic.KeyValuePair<SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId, string> kvp in PropertyIds) {
if(i == SelectedProperty) {
bacnetPropertyId = kvp.Key;
break;
}
i++;
}
BACnetDevObjPropReferenceInstance.PropertyId = bacnetPropertyId;
}

/// <summary>
/// The reference passed to the constructor. SaveData changes this same object in place.
/// </summary>
public SolreZo.BACnet.BACnetBaseLibrary.BACnetDevObjPropReference BACnetDevObjPropReferenceInstance;

/// <summary>
/// Set to the reference's device id or the current device's id in the constructor. After any
/// DeviceId assignment it is a Device-type id.
/// </summary>
private SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectId _deviceId;
}
} // SyveTor.Factory.Controller.BACnet //
