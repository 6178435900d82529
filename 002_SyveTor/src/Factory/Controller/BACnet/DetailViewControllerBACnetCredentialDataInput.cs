/*
 * Exposes the Present_Value, Out_Of_Service, Update_Time, Supported_Format_Classes and
 * Supported_Formats properties of a credential data input object to a bound detail view. Each
 * value getter first returns a pending edit recorded through AddChangedValue, then the value held
 * by the typed instance, then an empty string or false. Each setter records a pending edit and
 * raises a change notification only when the instance and property object exist, the property
 * carries an id and it is not read-only. Otherwise the assignment is dropped silently. NotifyAll
 * raises the base notifications and then all five names.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet {
    /// <summary>
    /// Saved Detail Viwecontroller for the DetailVIew
    /// </summary>
  public class DetailViewControllerBACnetCredentialDataInput :  DetailViewControllerBACnet {
      private readonly bool _deviceSupportsReadPropMultiple;
      public DetailViewControllerBACnetCredentialDataInput(BACnetObjectCredentialDataInput bacObj, BACnetDeviceInstance deviceInstance)
         : base((Model.BACnet.BACnetObject)bacObj, deviceInstance) {
         // Copied once at construction. Being a bool, it does not follow later changes on the
         // object.
         _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
      }

      /// <summary>
      /// Property
    /// Access to the field of the instance
    /// </summary>
      private BACnetObjectCredentialDataInput TypedInstance {
          // The as cast yields null when Instance is not a credential data input, and every
          // Property getter below dereferences the result, so these members need Instance to be of
          // that type.
          get { return Instance as BACnetObjectCredentialDataInput; }
      }
 		


    /// <summary>
    /// Get or Set Present_Value
    /// </summary>    
    public string PresentValue {
         get 
         { 
            string result;
            // A pending edit takes precedence over the device value, so the view shows what will
            // be written rather than what was read.
            if (TryGetChangedValueString(PropertyPresentValue, out result))
                return result;
            // Falls back to an empty string when either the property object or its value is
            // missing, so a binding never receives null.
            return PropertyPresentValue != null && PropertyPresentValue.Value != null ? PropertyPresentValue.Value : string.Empty;
         }
         set 
         { 
         // Because of the nested checks, an assignment to an absent, id-less or read-only property
         // is discarded with no notification, and the view keeps showing the old value.
         if (Instance != null && PropertyPresentValue != null)
            if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
            {
                AddChangedValue(PropertyPresentValue, value);
                // Raised only after the edit is recorded, so a re-read through the getter already
                // returns the new value.
                NotifyPropertyChanged("PresentValue");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Present_Value
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectString PropertyPresentValue {
         get 
         { 
            // Returns the property object itself, which the value property above uses for its
            // null, id and read-only checks and as the key of the pending edit.
            return TypedInstance.PresentValue;
         }
      }


    /// <summary>
    /// Get or Set Out_Of_Service
    /// </summary>    
    public bool OutOfService {
         get 
         { 
            bool result;
            if (TryGetChangedValueBool(PropertyOutOfService, out result))
                return result;
            // A missing property object reads as false. Short-circuit evaluation keeps Value from
            // being touched in that case.
            return PropertyOutOfService != null && PropertyOutOfService.Value;
         }
         set 
         { 
         if (Instance != null && PropertyOutOfService != null)
            if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
            {
                AddChangedValue(PropertyOutOfService, value);
                NotifyPropertyChanged("OutOfService");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Out_Of_Service
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectBool PropertyOutOfService {
         get 
         { 
            return TypedInstance.OutOfService;
         }
      }


    /// <summary>
    /// Get or Set Update_Time
    /// </summary>    
    public string UpdateTime {
         get 
         { 
            string result;
            if (TryGetChangedValueString(PropertyUpdateTime, out result))
                return result;
            return PropertyUpdateTime != null && PropertyUpdateTime.Value != null ? PropertyUpdateTime.Value : string.Empty;
         }
         set 
         { 
         if (Instance != null && PropertyUpdateTime != null)
            if (PropertyUpdateTime.PropertyId.HasValue && !PropertyUpdateTime.IsReadOnly)
            {
                AddChangedValue(PropertyUpdateTime, value);
                NotifyPropertyChanged("UpdateTime");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Update_Time
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectString PropertyUpdateTime {
         get 
         { 
            return TypedInstance.UpdateTime;
         }
      }


    /// <summary>
    /// Get or Set Supported_Format_Classes
    /// </summary>    
    public string SupportedFormatClasses {
         get 
         { 
            string result;
            if (TryGetChangedValueString(PropertySupportedFormatClasses, out result))
                return result;
            return PropertySupportedFormatClasses != null && PropertySupportedFormatClasses.Value != null ? PropertySupportedFormatClasses.Value : string.Empty;
         }
         set 
         { 
         if (Instance != null && PropertySupportedFormatClasses != null)
            if (PropertySupportedFormatClasses.PropertyId.HasValue && !PropertySupportedFormatClasses.IsReadOnly)
            {
                AddChangedValue(PropertySupportedFormatClasses, value);
                NotifyPropertyChanged("SupportedFormatClasses");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Supported_Format_Classes
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectString PropertySupportedFormatClasses {
         get 
         { 
            return TypedInstance.SupportedFormatClasses;
         }
      }


    /// <summary>
    /// Get or Set Supported_Formats
    /// </summary>    
    public string SupportedFormats {
         get 
         { 
            string result;
            if (TryGetChangedValueString(PropertySupportedFormats, out result))
                return result;
            return PropertySupportedFormats != null && PropertySupportedFormats.Value != null ? PropertySupportedFormats.Value : string.Empty;
         }
         set 
         { 
         if (Instance != null && PropertySupportedFormats != null)
            if (PropertySupportedFormats.PropertyId.HasValue && !PropertySupportedFormats.IsReadOnly)
            {
                AddChangedValue(PropertySupportedFormats, value);
                NotifyPropertyChanged("SupportedFormats");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Supported_Formats
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectString PropertySupportedFormats {
         get 
         { 
            return TypedInstance.SupportedFormats;
         }
      }



    /// <summary>
    /// Notify All
    /// </summary>    
    public override void NotifyAll() {
         // The base notifications go first, then one per value property of this class. The
         // Property accessors are not raised again here.
         base.NotifyAll();
            NotifyPropertyChanged("PresentValue");            
            NotifyPropertyChanged("OutOfService");            
            NotifyPropertyChanged("UpdateTime");            
            NotifyPropertyChanged("SupportedFormatClasses");            
            NotifyPropertyChanged("SupportedFormats");
      }

    }
}
