/*
 * Presents a BACnet time-value object to a detail view. Getters and guarded setters show staged
 * edits in place of the object's values. It also tracks the priority at which the present value is
 * written. SelectedPrio defaults to the project's write priority and restamps, or stages, the
 * present value whenever it changes. RefreshData suppresses that staging while it resets the
 * priority.
 */
using System;
using System.Collections.Generic;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Factory.Controller;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Factory.Controller.BACnet
{
	public class DetailViewControllerBACnetTimeValue : DetailViewControllerBACnet
	{
		/// <summary>
		/// Copied once from the object at construction and readonly afterwards.
		/// </summary>
		private readonly bool _deviceSupportsReadPropMultiple;

		public DetailViewControllerBACnetTimeValue(BACnetObjectTimeValue bacObj, BACnetDeviceInstance deviceInstance)
			: base(bacObj, deviceInstance)
		{
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
		}

		private BACnetObjectTimeValue TypedInstance { get { return Instance as BACnetObjectTimeValue; } }

		/// <summary>
		/// Read-only here: a staged time is preferred, then the object's value cast to BACnetTime;
		/// the result is null when neither yields a time.
		/// </summary>
		public BACnetTime PresentValue
		{
			get
			{
				BACnetTime value = null;
				if (!TryGetChangedValueBACnetTime(PropertyPresentValue, out value) && PropertyPresentValue != null)
				{
					if(PropertyPresentValue.Value != null)
					{
						value = PropertyPresentValue.Value as BACnetTime;
					}
				}

				return value;
			}
		}
		public BACnetPropertyObjectBACnetTime PropertyPresentValue 
		{ 
            get
			{
				return TypedInstance.PresentValue;
			}	
		} 
					
      	
		/// <summary>
		/// Uses the same lookup order as PresentValue; a null object value is not copied, so null
		/// can come back.
		/// </summary>
		public BACnetTime RelinquishDefault
		{
			get
			{
				BACnetTime value = null;
				if (!TryGetChangedValueBACnetTime(PropertyRelinquishDefault, out value) && PropertyRelinquishDefault != null)
				{
					if (PropertyRelinquishDefault.Value != null)
					{
						value = PropertyRelinquishDefault.Value;
					}
				}
				return value;
			}
			set { NotifyPropertyChanged("RelinquishDefault"); }
		}
		public BACnetPropertyObjectBACnetTime PropertyRelinquishDefault 
		{ 
            get
			{
				return TypedInstance.RelinquishDefault;
			}	
		} 
					
      	
		public bool OutOfService
		{
			get
			{
				bool value;
				if (TryGetChangedValueBool(PropertyOutOfService, out value)) return value;
				return (PropertyOutOfService != null && PropertyOutOfService.Value);
			}
			set
			{
				if (Instance != null && PropertyOutOfService != null && PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
				{
					AddChangedValue(PropertyOutOfService, value);
					NotifyPropertyChanged("OutOfService");
				}
			}
		}
		public BACnetPropertyObjectBool PropertyOutOfService 
		{ 
            get
			{
				return TypedInstance.OutOfService;
			}	
		} 
					
      	
		public int EventState
		{
			get
			{
				int value;
				if (TryGetChangedValueInt(PropertyEventState, out value)) return value;
				if (PropertyEventState != null) return PropertyEventState.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyEventState != null && PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
				{
					AddChangedValue(PropertyEventState, value);
					NotifyPropertyChanged("EventState");
				}
			}
		}
		public BACnetPropertyObjectInt PropertyEventState 
		{ 
            get
			{
				return TypedInstance.EventState;
			}	
		} 
					
      	
		public List<object> PriorityArray
		{
			get
			{
			    List<object> value;
			    if (TryGetChangedValueListObject(PropertyPriorityArray, out value)) return value;
			    if (PropertyPriorityArray != null && PropertyPriorityArray.Value != null) return PropertyPriorityArray.Value;
			    // A fresh empty list is returned in place of null, so CheckAndSetHigherPrio can
			    // take its Count without a null test on this path.
			    return new List<object>();
			}
			set
			{
				if (Instance != null && PropertyPriorityArray != null && PropertyPriorityArray.PropertyId.HasValue && !PropertyPriorityArray.IsReadOnly)
				{
					AddChangedValue(PropertyPriorityArray, value);
					NotifyPropertyChanged("PriorityArray");
				}
			}
		}
		public BACnetPropertyObjectListObject PropertyPriorityArray 
		{ 
            get
			{
				return TypedInstance.PriorityArray;
			}	
		} 


		public override void NotifyAll()
		{
			base.NotifyAll();

			NotifyPropertyChanged("PresentValue");
		    NotifyPropertyChanged("RelinquishDefault");
		    NotifyPropertyChanged("ShowPVTextBox");
		    NotifyPropertyChanged("HidePVTextBox");
		    NotifyPropertyChanged("OutOfService");
		    NotifyPropertyChanged("EventState");
		    NotifyPropertyChanged("PriorityArray");
        }

		public bool ExistsPrioArray
		{
			get { return PropertyPriorityArray.Exists; }
		}
		/// <summary>
		/// Stamps the selected priority on the present-value property before staging null, so the
		/// null is tied to that priority.
		/// </summary>
		public void SetPVNull()
		{
			if (Instance != null && PropertyPresentValue != null && PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
			{
				PropertyPresentValue.Priority = SelectedPrio;
				AddChangedValue(PropertyPresentValue, null);
				NotifyPropertyChanged("PresentValue");
			}
		}

		public void CheckAndSetHigherPrio(int prioToCheck)
		{
			// The indicator is reset first, so it ends Hidden unless a filled higher-priority slot
			// is found.
			VisHigherPrio = Visibility.Hidden;

			var aList = PriorityArray;
			// Slots are indexed as if prioToCheck were a 1-based position. When prioToCheck is
			// larger than the list, nothing is scanned.
			if (aList != null && prioToCheck <= aList.Count)
			{
				// Only the slots before prioToCheck are scanned. For example, with prioToCheck 8
				// and slot index 3 filled, the indicator becomes Visible; with prioToCheck 1, the
				// loop never runs.
				for (int i = 0; i < prioToCheck - 1; i++)
				{
					if (aList[i] != null)
					{
						VisHigherPrio = Visibility.Visible; 
						return;
					}
				}
			}
		}

		/// <summary>
		/// -1 marks "not yet chosen"; the getter then loads the project's write priority, so
		/// assigning -1 also reverts to the project default.
		/// </summary>
		private int _selectedPrio = -1;
		public int SelectedPrio
		{
			get
			{
				if (_selectedPrio == (-1))
				{
					_selectedPrio = (int) CurrentProject.WritePropertyPriority;
				}
				return _selectedPrio;
			}
			set
			{
				_selectedPrio = value;

				// During RefreshData this block is skipped, so resetting the priority does not
				// stage a present-value write.
				if (!IsRefreshing)
				{
					// If a present-value edit is already staged, only its priority is updated. The
					// loop finds the property by reference and sets the same Priority on
					// PropertyPresentValue.
					if (ChangedValues.ContainsKey(PropertyPresentValue))
					{
						foreach (BACnetPropertyObject aProp in ChangedValues.Keys)
						{
							if ((object)aProp == (object)PropertyPresentValue)
							{
								PropertyPresentValue.Priority = value;
							}
						}
					}
					else
					{
						// With no pending edit, the current present value is staged at the new
						// priority, so changing the priority alone produces a pending write.
						PropertyPresentValue.Priority = SelectedPrio;
						AddChangedValue(PropertyPresentValue, PresentValue);
					}
					NotifyPropertyChanged("PresentValue");
				}

				NotifyPropertyChanged("SelectedPrio");
			}
		}

		private Visibility _visHigherPrio = Visibility.Hidden;
		public Visibility VisHigherPrio
		{
			get
			{
				return _visHigherPrio;
			}
			set
			{
				_visHigherPrio = value;
				NotifyPropertyChanged("VisHigherPrio");
			}
		}

		/// <summary>
		/// Set only around the priority reset in RefreshData, where it keeps the SelectedPrio
		/// setter from staging a write.
		/// </summary>
		bool IsRefreshing { get; set; }

		public override void RefreshData()
		{
			// The flag must be raised before SelectedPrio is assigned and lowered before
			// base.RefreshData runs; otherwise the reset would stage the present value as an edit.
			IsRefreshing = true;
			SelectedPrio = (int) CurrentProject.WritePropertyPriority;
			IsRefreshing = false;
			base.RefreshData();
		}
	}
}
