/*
 * Exposes the present value, out-of-service flag, update time, supported formats and supported
 * format classes of a credential data input object. InitExistingPropertiesDictionary registers
 * these five IDs after the base entries, and HandlePropCall hands each incoming property to the
 * base before filling the matching field. Only the out-of-service flag is decoded directly, as a
 * boolean. The other four take the string read from prop.EpicsString after Obj.CreateEpicString
 * has been called for the object, and each of them has WriteEpicsString set.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Derives directly from BACnetObject rather than from the analog base used for analog values.
    /// </summary>
    public class BACnetObjectCredentialDataInput : BACnetObject
    {
        /// <summary>
        /// Present value, update time and both format properties are string-typed because they hold
        /// generated text, not decoded values.
        /// </summary>
        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);

        /// <summary>
        /// Like the other fields, these are filled in place by HandlePropCall, and their getters
        /// always return the same instances.
        /// </summary>
        private readonly BACnetPropertyObjectString _updateTime = new BACnetPropertyObjectString(PropertyLabel.Update_Time);
        private readonly BACnetPropertyObjectString _supportedFormats = new BACnetPropertyObjectString(PropertyLabel.Supported_Formats);
        private readonly BACnetPropertyObjectString _supportedFormatClasses = new BACnetPropertyObjectString(PropertyLabel.Supported_Format_Classes);

        public BACnetObjectCredentialDataInput(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        { }

        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                // Every ID listed here has a matching case in HandlePropCall and is registered by
                // InitExistingPropertiesDictionary.
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue, eBACnetPropertyId.OutOfService,
                               eBACnetPropertyId.UpdateTime, eBACnetPropertyId.SupportedFormatClasses,
                               eBACnetPropertyId.SupportedFormats
                           };
            }
        }

        public BACnetPropertyObjectString PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectBool OutOfService
        {
            get { return _outOfService; }
        }
       
        public BACnetPropertyObjectString UpdateTime
        {
            get { return _updateTime; }
        }
        public BACnetPropertyObjectString SupportedFormats
        {
            get { return _supportedFormats; }
        }
        public BACnetPropertyObjectString SupportedFormatClasses
        {
            get { return _supportedFormatClasses; }
        }

        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var propertyId in PropertyIds)
            {
                // Each ID is marked as existing with true, after the entries added by the base
                // call.
                ExistingProperties.Add(propertyId, true);
            }

            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop)
        {
            base.HandlePropCall(prop);
            // The switch runs on the enum value; any other ID gets only the base handling above.
            var propertyId = prop.PropertyId.EnumValue;
            switch (propertyId)
            {
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
                    // The only property here decoded straight from the data rather than taken as
                    // generated text.
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    // CreateEpicString is called with the object's ID and this property before the
                    // property's EpicsString is read; each string case below keeps this order.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    PresentValue.Value = prop.EpicsString;
                    // WriteEpicsString is set on all four text properties filled this way, but
                    // never on OutOfService.
                    PresentValue.WriteEpicsString = true;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.UpdateTime:
                    UpdateTime.SetProperties(prop, PropertyLabel.Update_Time, Obj);
                    // This follows the same sequence as PresentValue: set the label, build the
                    // string, copy it into the field, then set the flag.
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    UpdateTime.Value = prop.EpicsString;
                    UpdateTime.WriteEpicsString = true;
                    NotifyPropertyChanged("UpdateTime");
                    break;
                case eBACnetPropertyId.SupportedFormatClasses:
                    SupportedFormatClasses.SetProperties(prop, PropertyLabel.Supported_Format_Classes, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    SupportedFormatClasses.Value = prop.EpicsString;
                    SupportedFormatClasses.WriteEpicsString = true;
                    NotifyPropertyChanged("SupportedFormatClasses");
                    break;
                case eBACnetPropertyId.SupportedFormats:
                    SupportedFormats.SetProperties(prop, PropertyLabel.Supported_Formats, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    SupportedFormats.Value = prop.EpicsString;
                    SupportedFormats.WriteEpicsString = true;
                    // The notification names the changed property, just as in every other case.
                    NotifyPropertyChanged("SupportedFormats");
                    break;
            }
        }
    }
}
