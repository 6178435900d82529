/*
 * Models a BACnet Program object on the shared BACnetObject base, holding seven program-specific
 * property wrappers alongside the base ones. InitExistingPropertiesDictionary registers those
 * seven ids in ExistingProperties. HandlePropCall routes each received BACnetProperty to the
 * matching wrapper, stores its converted value and raises a change notification named after the
 * public property. Both overrides call the base first, so the common properties are handled before
 * the program-specific ones.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
	public class BACnetObjectProgram : BACnetObject
	{
		/// <summary>
		/// Each wrapper is created once with its label and kept for the object's lifetime;
		/// HandlePropCall updates it in place rather than replacing it.
		/// </summary>
		private readonly BACnetPropertyObjectString _descriptionOfHalt = new BACnetPropertyObjectString( PropertyLabel.Description_Of_Halt );
		private readonly BACnetPropertyObjectString _instanceOf = new BACnetPropertyObjectString( PropertyLabel.Instance_Of );
		private readonly BACnetPropertyObjectString _programLocation = new BACnetPropertyObjectString( PropertyLabel.Program_Location );
		private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool( PropertyLabel.Out_Of_Service );
		private readonly BACnetPropertyObjectInt _programState = new BACnetPropertyObjectInt( PropertyLabel.Program_State );
		private readonly BACnetPropertyObjectInt _programChange = new BACnetPropertyObjectInt( PropertyLabel.Program_Change );
		private readonly BACnetPropertyObjectUInt _reasonForHalt = new BACnetPropertyObjectUInt( PropertyLabel.Reason_For_Halt );

		public BACnetObjectProgram(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
			: base( baseObject, currentProject, deviceSupportsReadPropMultiple )
		{
		}

		/// <summary>
		/// The seven program-specific ids. A new list is built on each read, and its entries must
		/// stay in step with the cases in HandlePropCall.
		/// </summary>
		private IEnumerable<eBACnetPropertyId> PropertyIds
		{
			get
			{
				return new List<eBACnetPropertyId>
				{
					eBACnetPropertyId.ReasonForHalt,
					eBACnetPropertyId.DescriptionOfHalt,
					eBACnetPropertyId.ProgramLocation,
					eBACnetPropertyId.InstanceOf,
					eBACnetPropertyId.OutOfService,
					eBACnetPropertyId.ProgramState,
					eBACnetPropertyId.ProgramChange
				};
			}
		}

		public BACnetPropertyObjectString DescriptionOfHalt
		{
			get { return _descriptionOfHalt; }
		}

		public BACnetPropertyObjectString InstanceOf
		{
			get { return _instanceOf; }
		}

		public BACnetPropertyObjectString ProgramLocation
		{
			get { return _programLocation; }
		}

		public BACnetPropertyObjectBool OutOfService
		{
			get { return _outOfService; }
		}

		public BACnetPropertyObjectInt ProgramState
		{
			get { return _programState; }
		}

		public BACnetPropertyObjectInt ProgramChange
		{
			get { return _programChange; }
		}

		public BACnetPropertyObjectUInt ReasonForHalt
		{
			get { return _reasonForHalt; }
		}

		public override void InitExistingPropertiesDictionary()
		{
			base.InitExistingPropertiesDictionary();

			foreach(var pId in PropertyIds)
			{
				ExistingProperties.Add( pId, true );
			}

			// Raised once after the loop, so listeners see one notification with all seven entries
			// already added rather than one per entry.
			NotifyPropertyChanged( "ExistingProperties" );
		}

		public override void HandlePropCall(BACnetProperty prop)
		{
			base.HandlePropCall( prop );

			var propertyID = prop.PropertyId;
			// Ids other than these seven match no case and are left to the base call above.
			switch(propertyID.EnumValue)
			{
				case eBACnetPropertyId.ReasonForHalt:
					// Each case follows the same order: SetProperties is given the received
					// property, its label and Obj, then Value takes the payload converted to the
					// wrapper's type, and the notification comes last so bindings read the new
					// value.
					ReasonForHalt.SetProperties( prop, PropertyLabel.Reason_For_Halt, Obj );
					ReasonForHalt.Value = prop.DataToUint;
					NotifyPropertyChanged( "ReasonForHalt" );
					break;
				case eBACnetPropertyId.DescriptionOfHalt:
					DescriptionOfHalt.SetProperties( prop, PropertyLabel.Description_Of_Halt, Obj );
					DescriptionOfHalt.Value = prop.DataToString;
					NotifyPropertyChanged( "DescriptionOfHalt" );
					break;
				case eBACnetPropertyId.ProgramLocation:
					ProgramLocation.SetProperties( prop, PropertyLabel.Program_Location, Obj );
					ProgramLocation.Value = prop.DataToString;
					NotifyPropertyChanged( "ProgramLocation" );
					break;
				case eBACnetPropertyId.InstanceOf:
					InstanceOf.SetProperties( prop, PropertyLabel.Instance_Of, Obj );
					InstanceOf.Value = prop.DataToString;
					NotifyPropertyChanged( "InstanceOf" );
					break;
				case eBACnetPropertyId.OutOfService:
					OutOfService.SetProperties( prop, PropertyLabel.Out_Of_Service, Obj );
					OutOfService.Value = prop.DataToBoolean;
					NotifyPropertyChanged( "OutOfService" );
					break;
				case eBACnetPropertyId.ProgramState:
					// The enumerated value is shown as a drop-down with two read-only columns,
					// each entry's Key as the id and its Value as the description; the items come
					// from GetAllProgramStates.
					ProgramState.ItemsSourceColumns = new List<DataGridColumInfo>
					{
						new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
					};
					ProgramState.SetProperties( prop, PropertyLabel.Program_State, Obj, eListType.DropDownBox, GetAllProgramStates() );
					ProgramState.Value = prop.DataToInt;
					// ProgramState is flagged read-only after SetProperties runs, while
					// ProgramChange below keeps whatever setting it has.
					ProgramState.IsReadOnly = true;
					NotifyPropertyChanged( "ProgramState" );
					break;
				case eBACnetPropertyId.ProgramChange:
					ProgramChange.ItemsSourceColumns = new List<DataGridColumInfo>
					{
						new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
					};
					// Same two-column drop-down as ProgramState, filled from
					// GetAllProgramRequests, and not marked read-only here.
					ProgramChange.SetProperties( prop, PropertyLabel.Program_Change, Obj, eListType.DropDownBox, GetAllProgramRequests() );
					ProgramChange.Value = prop.DataToInt;
					NotifyPropertyChanged( "ProgramChange" );
					break;
			}
		}
	}
}
