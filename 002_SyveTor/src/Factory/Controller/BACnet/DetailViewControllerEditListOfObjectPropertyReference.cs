/*
 * A view model for editing one device/object/property reference held by a grid display object. The
 * constructor copies the wrapped reference into editable fields, keeping the object type and
 * property as text. Every setter sets HasChanged and raises PropertyChanged. Save parses the texts
 * back into enums, builds a new BACnetDevObjPropReference and assigns it to DevObjPropRef. It
 * picks one of four constructors, depending on whether an array index and a device text are
 * present.
 */
using System;
using System.ComponentModel;
using SyveTor.Model;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
	public class DetailViewControllerEditListOfObjectPropertyReference : INotifyPropertyChanged
	{
		/// <summary>
		/// Tells the caller of Save which text failed to parse; None covers both success and
		/// "nothing changed".
		/// </summary>
		public enum eInvaldFields
		{
			None,
			PropertyId,
			ObjectType,
		}

		private string _device;
		private uint _objectId;
		private string _propertyId;
		private int? _arrayIndex;
		private string _objectType;

		public DetailViewControllerEditListOfObjectPropertyReference(BACnetDevObjPropRefGridDisplay devObjPropRef)
		{
			if (devObjPropRef != null)
			{
				DevObjPropRef		= devObjPropRef;
				// The "" + value concatenation turns each value into text for editing. Save parses
				// the property and object type back by enum name.
				_device				= "" + devObjPropRef.DeviceId.instNumber;
				_objectId			= devObjPropRef.ObjectId.instNumber;
				_propertyId			= "" + devObjPropRef.PropertyId;
				_arrayIndex			= devObjPropRef.ArrayIndex;
				_objectType			= "" + devObjPropRef.ObjectId.type;
			}
		}

		public BACnetDevObjPropRefGridDisplay DevObjPropRef
		{
			set;
			get;
		}

		public string DeviceId
		{
			get{return _device;}
			set{_device=value; HasChanged=true; NotifyPropertyChanged("DeviceId");}
		}

		public uint ObjectId
		{
			get{return _objectId;}
			set{_objectId=value; HasChanged=true; NotifyPropertyChanged("ObjectId");}
		}

		public string ObjectType
		{
			get { return _objectType; }
			set { _objectType = value; HasChanged = true; NotifyPropertyChanged("ObjectType"); }
		}

		public string PropertyId
		{
			get{return _propertyId;}
			set{_propertyId=value; HasChanged=true; NotifyPropertyChanged("PropertyId");}
		}
		
		public int? ArrayIndex
		{
			get{return _arrayIndex;}
			set{_arrayIndex=value; HasChanged=true; NotifyPropertyChanged("ArrayIndex");}
		}

		public bool HasChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Returns false if the property or object type is not valid. If this is the case
		/// the output parameter invalidField is set to the erroneous field.
		/// </summary>
		/// <param name="invalidField"></param>
		/// <returns>true, if the object has changed and was saved, otherwise false</returns>
		public bool Save(out eInvaldFields invalidField)
		{
			invalidField = eInvaldFields.None;
			if (HasChanged)
			{
				eBACnetPropertyId parsedPropertyId;
				// Parsing ignores case, and it runs before the object type check. So when both
				// texts are bad, only PropertyId is reported.
				if (!Enum.TryParse(PropertyId, true, out parsedPropertyId))
				{
					invalidField = eInvaldFields.PropertyId;
					return false;
				}

				eBACnetObjectType parsedObjectType;
				if (!Enum.TryParse(ObjectType, true, out parsedObjectType))
				{
					invalidField = eInvaldFields.ObjectType;
					return false;
				}

				// The parsed enum reaches BACnetObjectType through its underlying number, so the
				// two enums' values must line up.
				BACnetObjectId objId				= new BACnetObjectId((BACnetObjectType)parsedObjectType, ObjectId);
				UInt32 propertyID					= (UInt32) parsedPropertyId;

				// A negative index counts as no index, so -1 builds a reference without an array
				// index.
				if (ArrayIndex == null || ArrayIndex < 0)
				{
					if (!string.IsNullOrEmpty(DeviceId))
					{
						UInt32 deviceVal;
						// The parse result is ignored. Device text that isn't a number, such as
						// "abc", gives device instance 0.
						UInt32.TryParse(DeviceId, out deviceVal);
						var devId	= new BACnetObjectId((BACnetObjectType)eBACnetObjectType.Device, deviceVal);
						DevObjPropRef.DevObjPropRef = new BACnetDevObjPropReference(devId, objId, (BACnetPropertyId)propertyID);
					}
					else
					{
						DevObjPropRef.DevObjPropRef = new BACnetDevObjPropReference(objId, (BACnetPropertyId)propertyID);
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(DeviceId))
					{
						UInt32 deviceVal;
						UInt32.TryParse(DeviceId, out deviceVal);
						var devId	= new BACnetObjectId((BACnetObjectType)eBACnetObjectType.Device, deviceVal);
						DevObjPropRef.DevObjPropRef = new BACnetDevObjPropReference(devId, objId, (BACnetPropertyId)propertyID, ArrayIndex.Value, true);
					}
					else
					{
						DevObjPropRef.DevObjPropRef = new BACnetDevObjPropReference(objId, (BACnetPropertyId) propertyID, ArrayIndex.Value);
					}
				}
				// Runs only after a new reference is stored, so listeners on the display object
				// see the saved values.
				DevObjPropRef.NotifyAll();
				return true;
			}
			// With no edits, Save returns false and invalidField stays None. Callers tell this
			// apart from a parse failure by checking invalidField.
			return false;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
