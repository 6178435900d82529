/*
 * Models an averaging object from the device's object model as eleven typed property holders, each
 * created with its display label and exposed through a getter. InitExistingPropertiesDictionary
 * lets the base class register its own entries, then marks all eleven averaging property ids as
 * present. HandlePropCall gets each property read from the device and passes it to the base class
 * first. It then matches the property by id to a holder, copies the label and source object into
 * it, converts the raw data to the holder's type, and raises a change notification named after the
 * property.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet {
	/// <summary>
	/// Adds averaging-specific properties on top of the shared BACnetObject behaviour; ids outside
	/// the eleven handled here get only the base handling.
	/// </summary>
	public class BACnetObjectAveraging : BACnetObject {
		/// <summary>
		/// Holders are readonly and built once per instance, so HandlePropCall updates them in
		/// place and bound views keep the same holder objects.
		/// </summary>
		private readonly BACnetPropertyObjectUInt _attemptedSamples =
			new BACnetPropertyObjectUInt(PropertyLabel.Attempted_Samples);

		private readonly BACnetPropertyObjectReal _averageValue =
			new BACnetPropertyObjectReal(PropertyLabel.Average_Value);

		private readonly BACnetPropertyObjectReal _maximumValue =
			new BACnetPropertyObjectReal(PropertyLabel.Maximum_Value);

		private readonly BACnetPropertyObjectBACnetDateTime _maximumValueTimestamp =
			new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Maximum_Value_Timestamp);

		private readonly BACnetPropertyObjectReal _minimumValue =
			new BACnetPropertyObjectReal(PropertyLabel.Minimum_Value);

		private readonly BACnetPropertyObjectBACnetDateTime _minimumValueTimestamp =
			new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Minimum_Value_Timestamp);

		private readonly BACnetPropertyObjectString _objectPropertyReference =
			new BACnetPropertyObjectString(PropertyLabel.Object_Property_Reference);

		private readonly BACnetPropertyObjectUInt _validSamples =
			new BACnetPropertyObjectUInt(PropertyLabel.Valid_Samples);

		private readonly BACnetPropertyObjectReal _varianceValue =
			new BACnetPropertyObjectReal(PropertyLabel.Variance_Value);

		private readonly BACnetPropertyObjectUInt _windowInterval =
			new BACnetPropertyObjectUInt(PropertyLabel.Window_Interval);

		private readonly BACnetPropertyObjectUInt _windowSamples =
			new BACnetPropertyObjectUInt(PropertyLabel.Window_Samples);

		/// <summary>
		/// All set-up is left to the base constructor; C# runs the field initializers above before
		/// it, so the holders already exist if the base calls an override.
		/// </summary>
		public BACnetObjectAveraging(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) {}
		/// <summary>
		/// Builds a new list on each access; it lists the same eleven ids the switch in
		/// HandlePropCall handles.
		/// </summary>
		private IEnumerable<eBACnetPropertyId> PropertyIds {
			get {
				return new List<eBACnetPropertyId> {
					eBACnetPropertyId.AttemptedSamples,
					eBACnetPropertyId.AverageValue,
					eBACnetPropertyId.MaximumValue,
					eBACnetPropertyId.MaximumValueTimestamp,
					eBACnetPropertyId.MinimumValue,
					eBACnetPropertyId.MinimumValueTimestamp,
					eBACnetPropertyId.ObjectPropertyReference,
					eBACnetPropertyId.ValidSamples,
					eBACnetPropertyId.VarianceValue,
					eBACnetPropertyId.WindowInterval,
					eBACnetPropertyId.WindowSamples
				};
			}
		}

		public BACnetPropertyObjectUInt AttemptedSamples {
			get { return _attemptedSamples; }
		}

		public BACnetPropertyObjectReal AverageValue {
			get { return _averageValue; }
		}

		public BACnetPropertyObjectReal MaximumValue {
			get { return _maximumValue; }
		}

		public BACnetPropertyObjectBACnetDateTime MaximumValueTimestamp {
			get { return _maximumValueTimestamp; }
		}

		public BACnetPropertyObjectReal MinimumValue {
			get { return _minimumValue; }
		}

		public BACnetPropertyObjectBACnetDateTime MinimumValueTimestamp {
			get { return _minimumValueTimestamp; }
		}

		public BACnetPropertyObjectString ObjectPropertyReference {
			get { return _objectPropertyReference; }
		}

		public BACnetPropertyObjectUInt ValidSamples {
			get { return _validSamples; }
		}

		public BACnetPropertyObjectReal VarianceValue {
			get { return _varianceValue; }
		}

		public BACnetPropertyObjectUInt WindowInterval {
			get { return _windowInterval; }
		}

		public BACnetPropertyObjectUInt WindowSamples {
			get { return _windowSamples; }
		}

		public override void InitExistingPropertiesDictionary() {
			// The base entries are registered before the averaging ids are added.
			base.InitExistingPropertiesDictionary();
			foreach (var id in PropertyIds) {
				// Each averaging id is marked true, meaning the property exists on this object
				// type.
				ExistingProperties.Add(id, true);
			}
			// Raised once after the loop, not once per id.
			NotifyPropertyChanged("ExistingProperties");
		}

		public override void HandlePropCall(BACnetProperty prop) {
			// The base class sees every property before the averaging-specific switch runs,
			// including ids the switch ignores.
			base.HandlePropCall(prop);
			switch (prop.PropertyId.EnumValue) {
				case eBACnetPropertyId.AttemptedSamples:
					AttemptedSamples.SetProperties(prop, PropertyLabel.Attempted_Samples, Obj);
					// Counts use the unsigned integer conversion; the average, extremes and
					// variance use DataToFloat instead.
					AttemptedSamples.Value = prop.DataToUint;
					NotifyPropertyChanged("AttemptedSamples");
					break;
				case eBACnetPropertyId.AverageValue:
					AverageValue.SetProperties(prop, PropertyLabel.Average_Value, Obj);
					AverageValue.Value = prop.DataToFloat;
					NotifyPropertyChanged("AverageValue");
					break;

				case eBACnetPropertyId.MaximumValue:
					MaximumValue.SetProperties(prop, PropertyLabel.Maximum_Value, Obj);
					MaximumValue.Value = prop.DataToFloat;
					NotifyPropertyChanged("MaximumValue");
					break;

				case eBACnetPropertyId.MaximumValueTimestamp:
					MaximumValueTimestamp.SetProperties(prop, PropertyLabel.Maximum_Value_Timestamp, Obj);
					// Both timestamp holders take the value in its BACnet date-time form through
					// DataToBACnetDateTime.
					MaximumValueTimestamp.Value = prop.DataToBACnetDateTime;
					NotifyPropertyChanged("MaximumValueTimestamp");
					break;

				case eBACnetPropertyId.MinimumValue:
					MinimumValue.SetProperties(prop, PropertyLabel.Minimum_Value, Obj);
					MinimumValue.Value = prop.DataToFloat;
					NotifyPropertyChanged("MinimumValue");
					break;

				case eBACnetPropertyId.MinimumValueTimestamp:
					MinimumValueTimestamp.SetProperties(prop, PropertyLabel.Minimum_Value_Timestamp, Obj);
					MinimumValueTimestamp.Value = prop.DataToBACnetDateTime;
					NotifyPropertyChanged("MinimumValueTimestamp");
					break;

				case eBACnetPropertyId.ObjectPropertyReference:
					ObjectPropertyReference.SetProperties(prop, PropertyLabel.Object_Property_Reference, Obj);
					// This is the only case that builds the EPICS string from the object id before
					// reading it. Value is read from prop.EpicsString on the next line, so this
					// call must come first.
					Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
					ObjectPropertyReference.Value = prop.EpicsString;
					// Only this holder is flagged to write its EPICS string.
					ObjectPropertyReference.WriteEpicsString = true;
					NotifyPropertyChanged("ObjectPropertyReference");
					break;

				case eBACnetPropertyId.ValidSamples:
					ValidSamples.SetProperties(prop, PropertyLabel.Valid_Samples, Obj);
					ValidSamples.Value = prop.DataToUint;
					// ValidSamples is the only holder this method marks read-only; the other
					// holders keep whatever read-only state SetProperties gives them.
					ValidSamples.IsReadOnly = true;
					NotifyPropertyChanged("ValidSamples");
					break;

				case eBACnetPropertyId.VarianceValue:
					VarianceValue.SetProperties(prop, PropertyLabel.Variance_Value, Obj);
					VarianceValue.Value = prop.DataToFloat;
					NotifyPropertyChanged("VarianceValue");
					break;

				case eBACnetPropertyId.WindowInterval:
					WindowInterval.SetProperties(prop, PropertyLabel.Window_Interval, Obj);
					WindowInterval.Value = prop.DataToUint;
					NotifyPropertyChanged("WindowInterval");
					break;

				case eBACnetPropertyId.WindowSamples:
					WindowSamples.SetProperties(prop, PropertyLabel.Window_Samples, Obj);
					// The window sample count uses the same unsigned conversion as the other
					// counters.
					WindowSamples.Value = prop.DataToUint;
					NotifyPropertyChanged("WindowSamples");
					break;
			}
		}
	}
}
