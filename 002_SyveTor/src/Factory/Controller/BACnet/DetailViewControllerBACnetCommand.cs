/*
 * Wraps a BACnet command object for a detail view and exposes five of its properties: present
 * value, in-process flag, all-writes-successful flag, action and action text. Each getter first
 * returns a changed value that the base holds for that property object. If there is none, it reads
 * the property object's own value, falling back to 0, false, an empty string or an empty list when
 * the object or value is null. Each setter records the new value through AddChangedValue and
 * raises a change notification. NotifyAll re-raises all five notifications after the base ones.
 */
namespace SyveTor.Factory.Controller.BACnet {


public class DetailViewControllerBACnetCommand : DetailViewControllerBACnet {
/// <summary>
/// Copied from the command object once at construction.
/// </summary>
private readonly bool _deviceSupportsReadPropMultiple;

public DetailViewControllerBACnetCommand(SyveTor.Model.BACnet.BACnetObjectCommand bacObj, SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance deviceInstance)
: base(bacObj, deviceInstance) {
_deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
}

/// <summary>
/// Uses an as-cast, so this yields null instead of throwing when Instance is not a
/// BACnetObjectCommand.
/// </summary>
private SyveTor.Model.BACnet.BACnetObjectCommand TypedInstance {
get {
return Instance as SyveTor.Model.BACnet.BACnetObjectCommand;
}
}

public uint PresentValue {
get {
uint val1;

// A pending edit takes priority over the stored value. For example, after PresentValue = 5 the
// getter returns 5 even while the property object still holds 3.
if(TryGetChangedValueUInt(PropertyPresentValue, out val1)) {
return val1;
}
else {
if(PropertyPresentValue == null)
return 0;
return PropertyPresentValue.Value;
}
}
set {
// An edit is recorded only when there is an instance and a property object that has a PropertyId
// and is writable. Otherwise the assignment is dropped without any notification.
if(Instance != null && PropertyPresentValue != null) {
if(PropertyPresentValue.PropertyId != null) {
if(PropertyPresentValue.IsReadOnly == false) {
AddChangedValue(PropertyPresentValue, value);
NotifyPropertyChanged("PresentValue");
}
}
}
}
}

public SyveTor.Model.BACnet.BACnetPropertyObjectUInt PropertyPresentValue {
get {
return TypedInstance.PresentValue;
}
}


public bool InProcess {
get {
bool val1;

if(TryGetChangedValueBool(PropertyInProcess, out val1)) {
return val1;
}
else {
return PropertyInProcess == null ? false : PropertyInProcess.Value;
}
}
set {
if(Instance != null && PropertyInProcess != null) {
if(PropertyInProcess.PropertyId != null) {
if(PropertyInProcess.IsReadOnly == false) {
AddChangedValue(PropertyInProcess, value);
NotifyPropertyChanged("InProcess");
}
}
}
}
}

public SyveTor.Model.BACnet.BACnetPropertyObjectBool PropertyInProcess {
get {
return TypedInstance.InProcess;
}
}


public bool AllWritesSuccessful {
get {
bool val1;

if(TryGetChangedValueBool(PropertyAllWritesSuccessful, out val1)) {
return val1;
}
else {
return PropertyAllWritesSuccessful == null ? false : PropertyAllWritesSuccessful.Value;
}
}
set {
if(Instance != null && PropertyAllWritesSuccessful != null) {
if(PropertyAllWritesSuccessful.PropertyId != null) {
if(PropertyAllWritesSuccessful.IsReadOnly == false) {
AddChangedValue(PropertyAllWritesSuccessful, value);
NotifyPropertyChanged("AllWritesSuccessful");
}
}
}
}
}

public SyveTor.Model.BACnet.BACnetPropertyObjectBool PropertyAllWritesSuccessful {
get {
return TypedInstance.AllWritesSuccessful;
}
}


public string Action {
get {
string val1;

if(TryGetChangedValueString(PropertyAction, out val1)) {
return val1;
}
else {
// A null action value is returned as an empty string, so callers never receive null from this
// getter.
return PropertyAction != null && PropertyAction.Value != null ? PropertyAction.Value : string.Empty;
}
}
set {
if(Instance != null && PropertyAction != null) {
if(PropertyAction.PropertyId != null) {
if(PropertyAction.IsReadOnly == false) {
AddChangedValue(PropertyAction, value);
NotifyPropertyChanged("Action");
}
}
}
}
}

public SyveTor.Model.BACnet.BACnetPropertyObjectString PropertyAction {
get {
return TypedInstance.Action;
}
}


public System.Collections.Generic.List<string> ActionText {
get {
System.Collections.Generic.List<string> val1;

if(TryGetChangedValueListString(PropertyActionText, out val1)) {
return val1;
}
else {
// When no edit is pending and the property or its value is null, a new empty list is created on
// every read.
return PropertyActionText != null && PropertyActionText.Value != null ? PropertyActionText.Value : new System.Collections.Generic.List<string>();
}
}
set {
if(Instance != null && PropertyActionText != null) {
if(PropertyActionText.PropertyId != null) {
if(PropertyActionText.IsReadOnly == false) {
AddChangedValue(PropertyActionText, value);
NotifyPropertyChanged("ActionText");
}
}
}
}
}

public SyveTor.Model.BACnet.BACnetPropertyObjectListString PropertyActionText {
get {
return TypedInstance.ActionText;
}
}

/// <summary>
/// Raises the base notifications first, then one notification for each property this class adds.
/// </summary>
public override void NotifyAll() {
base.NotifyAll();
NotifyPropertyChanged("PresentValue");
NotifyPropertyChanged("InProcess");
NotifyPropertyChanged("AllWritesSuccessful");
NotifyPropertyChanged("Action");
NotifyPropertyChanged("ActionText");
}
}
} // SyveTor.Factory.Controller.BACnet //
