/*
 * A WPF search box control that shows either a clear glyph or a search glyph depending on whether
 * text is present, and pushes each text change to whichever view the host assigned as
 * ReferenceControl. The text-changed handler first raises PropertyChanged for both visibility
 * properties so bound elements re-read them. It then tests ReferenceControl against a fixed chain
 * of view types and either calls that view's own filter method or hands the view's DetailGrid and
 * the text to Tools.SearchClass.SearchText. The mouse-down handler empties the text box, which
 * raises TextChanged again. ReferenceControl has to be assigned before typing for any filtering to
 * happen.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls
{
	/// <summary>
	/// Interaction logic for SearchTextBox.xaml
	/// </summary>
	public partial class SearchTextBox : UserControl, INotifyPropertyChanged
	{
		#region --- public members ---
		/// <summary>
		/// Constructor
		/// </summary>
		public SearchTextBox()
		{
			// This call is required by the designer.
			this.InitializeComponent();

			// Making the control its own DataContext lets bindings inside it resolve paths such as
			// ClearVisibility and SearchVisibility against this instance, instead of against
			// whatever context would be inherited from the parent window.
			this.DataContext = this;
		}

		/// <summary>
		/// This shows where the search textbox is located
		/// </summary>
		public UserControl ReferenceControl
		{
			// Plain auto property with no change notification; while it stays null, typing only
			// updates the two glyph visibilities and filters nothing.
			get;
			set;
		}

		/// <summary>
		/// Sets the width of the search textbox
		/// </summary>
		public int TextBoxWidth
		{
			// Write-only, so nothing can read the width back; the border is kept 19 units wider
			// than the text box, e.g. a value of 200 gives a text box of 200 and a border of 219.
			set
			{
				this.txtSearch.Width = value;
				this.brdMain.Width = (value + 19);
			}
		}
		#endregion

		#region --- private event handler ---
		/// <summary>
		/// Searchtextbox TextChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			// Both getters compute their result from the current text and store nothing, so
			// raising these two names on every change is what keeps the glyphs in step with the
			// text.
			this.NotifyPropertyChanged("ClearVisibility");
			this.NotifyPropertyChanged("SearchVisibility");

			// The text is forwarded only when a target view exists; an unset target makes the rest
			// of the handler a no-op.
			if (this.ReferenceControl != null)
			{
				// Each branch uses `as`, so a control deriving from a listed type also matches
				// that type's branch; the first match in this order wins, and a control of a type
				// not in the chain gets no search at all. The first three targets filter through
				// their own methods, and every later branch goes through SearchClass instead.
				if (this.ReferenceControl as Views.ObjectsListBACnet != null)
				{
					((Views.ObjectsListBACnet)this.ReferenceControl).ChangeSearchText(this.txtSearch.Text);
				}
				else if (this.ReferenceControl as Views.DevicesTreeBACnet != null)
				{
					((Views.DevicesTreeBACnet)this.ReferenceControl).SetFilter(this.txtSearch.Text);
				}
				else if (this.ReferenceControl as Views.NetworkList != null)
				{
					((Views.NetworkList)this.ReferenceControl).SetFilter(this.txtSearch.Text);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetSchedule != null)
				{
					// From here on, each detail view shares one path: its DetailGrid and the raw
					// text, which can be the empty string after clearing, are passed to
					// SearchClass.SearchText.
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetSchedule)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetPositiveIntegerValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetPositiveIntegerValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetNotificationClass != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetNotificationClass)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetNetworkSecurity != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetNetworkSecurity)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetTrendlog != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetTrendlog)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetGroup != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetGroup)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetIntegerValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetIntegerValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetTimeValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetTimeValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetLargeAnalogValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetLargeAnalogValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetLifeSafetyPoint != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetLifeSafetyPoint)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetLifeSafetyZone != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetLifeSafetyZone)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetLoop != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetLoop)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetEventLog != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetEventLog)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetFile != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetFile)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetDevice != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetDevice)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetEventEnrollment != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetEventEnrollment)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetDateValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetDateValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetDateTimeValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetDateTimeValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetDateTimePatternValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetDateTimePatternValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetDatePatternValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetDatePatternValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetCredentialDataInput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetCredentialDataInput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccumulator != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccumulator)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessCredential != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessCredential)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAnalogInput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAnalogInput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAnalogOutput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAnalogOutput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAnalogValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAnalogValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAveraging != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAveraging)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetBinaryInput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetBinaryInput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetBinaryOutput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetBinaryOutput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetBinaryValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetBinaryValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessDoor != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessDoor)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessPoint != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessPoint)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessRights != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessRights)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessUser != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessUser)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetAccessZone != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetAccessZone)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetBitStringValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetBitStringValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetCalendar != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetCalendar)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetCharacterStringValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetCharacterStringValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetCommand != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetCommand)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnet != null)
				{
					// This general detail view type is tested only after all the more specific
					// detail types above it, so it is reached only when none of those matched.
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnet)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetLoadControl != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetLoadControl)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetGlobalGroup != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetGlobalGroup)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetMultistateInput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetMultistateInput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetMultistateOutput != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetMultistateOutput)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetMultistateValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetMultistateValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetOctetStringValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetOctetStringValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetTimePatternValue != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetTimePatternValue)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetStructuredView != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetStructuredView)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetTrendlogMultiple != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetTrendlogMultiple)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetPulseConverter != null)
				{
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetPulseConverter)this.ReferenceControl).DetailGrid);
				}
				else if (this.ReferenceControl as Views.DetailViewBACnetProgram != null)
				{
					// Last branch of the chain; when nothing matches, the text change still
					// updates the glyphs but no view is searched.
					Tools.SearchClass.SearchText(txtSearch.Text, ((Views.DetailViewBACnetProgram)this.ReferenceControl).DetailGrid);
				}
			}
		}

		/// <summary>
		/// Show Clear button when there's text in it
		/// </summary>
		public System.Windows.Visibility ClearVisibility
		{
			get
			{
				// IsNullOrEmpty treats whitespace as text, so a box holding a single space shows
				// the clear glyph, e.g. " " gives Visible here and Collapsed for SearchVisibility.
				if (!string.IsNullOrEmpty(this.txtSearch.Text))
				{
					return System.Windows.Visibility.Visible;
				}

				// Collapsed rather than Hidden, so the absent glyph also gives up its layout
				// space.
				return System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Show Search button when there's no text in it
		/// </summary>
		public System.Windows.Visibility SearchVisibility
		{
			get
			{
				// Exact mirror of ClearVisibility, so for any text exactly one of the two glyphs
				// is visible.
				if (!string.IsNullOrEmpty(this.txtSearch.Text))
				{
					return System.Windows.Visibility.Collapsed;
				}

				// Null or empty text, the state right after construction or after clearing, shows
				// the search glyph.
				return System.Windows.Visibility.Visible;
			}
		}
		#endregion

		#region --- INotifyPropertyChanged ---
		/// <summary>
		/// Available events
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Tell other controls that something has changed
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// The event is null while nothing has subscribed, for example before any binding has
			// attached, so raising it is skipped rather than invoking a null delegate.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void CanvasMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// On an empty box a click changes nothing; otherwise setting Text to empty raises the
			// text box's TextChanged event, so any handler on it sees the empty string and resets
			// the glyphs and any target filter.
			if (!string.IsNullOrEmpty(this.txtSearch.Text))
			{
				this.txtSearch.Text = string.Empty;
			}
		}
		#endregion
	}
}
