/*
 * A WPF dialog for editing a special event, bound to a DetailViewControllerBACnetEditSpecialEvent
 * passed in by the caller. The constructor fills the month and day combo boxes from lookup
 * dictionaries and sets the controller as the DataSource, which in turn becomes the DataContext
 * for the XAML bindings. Preview-input handlers filter what may be typed into the text boxes.
 * Every selection or text change re-runs a validation that matches the controller's current event
 * kind and enables or disables the OK button. OK asks the controller to save and returns its
 * HasChanged flag as the dialog result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.StringTables;
using SyveTor.Tools;
using Utilities = System.Windows.Input;

namespace SyveTor.Views {
    /// <summary>
    /// Interaction logic for BACnetEditSpecialEvent.xaml
    /// </summary>
    public partial class BACnetEditSpecialEvent : Window {
        #region Constructor
        /// <summary>
        /// The editMode flag only matters for new events; the controller must be non-null because
        /// it is read later by the OK and validation handlers.
        /// </summary>
        public BACnetEditSpecialEvent(Factory.Controller.BACnet.DetailViewControllerBACnetEditSpecialEvent vm, bool editMode) {
            InitializeComponent();
            // Assigning the dependency property fires OnDataSourceChanged, which copies the
            // controller into DataContext so the XAML bindings resolve.
            DataSource = vm;

            // Each call builds a new dictionary, so the three month combos do not share one
            // collection instance.
            startMonth.ItemsSource = GetMonthValues();
            endMonth.ItemsSource = GetMonthValues();
            wndMonth.ItemsSource = GetMonthValues();
            startDay.ItemsSource = GetDayValues();
            endDay.ItemsSource = GetDayValues();

            // Because BtnOkClick uses HasChanged as the dialog result, forcing it true here makes
            // OK on a new event return true even if nothing was edited.
            if (editMode == false) {
                DataSource.HasChanged = true; // Editing has to be enabled in new Mode
            }
        }
        #endregion

        #region DependencyProperty

        /// <summary>
        /// The registered change callback keeps DataContext in step with DataSource whenever the
        /// property is set, whether from code or from a binding.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
               DependencyProperty.Register("DataSource", typeof(Factory.Controller.BACnet.DetailViewControllerBACnetEditSpecialEvent), typeof(BACnetEditSpecialEvent),
               new PropertyMetadata(null, OnDataSourceChanged));

        #endregion

        #region DependencyProperty Methods

        /// <summary>
        /// The cast is checked so the callback does nothing if the property is ever set on another
        /// object type.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            var bacnetEditSpecialEvent = o as BACnetEditSpecialEvent;
            if (bacnetEditSpecialEvent != null) {
                bacnetEditSpecialEvent.SetDataSource();
            }
        }

        public Factory.Controller.BACnet.DetailViewControllerBACnetEditSpecialEvent DataSource {
            get { return (Factory.Controller.BACnet.DetailViewControllerBACnetEditSpecialEvent)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource() {
            DataContext = DataSource;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Key 255 is shown as "*", keys 1 to 12 are the month names, and 13 and 14 are the odd and
        /// even entries, giving 15 entries in all.
        /// </summary>
        Dictionary<Int32, String> GetMonthValues() {
            return new Dictionary<Int32, String>() {
                {  255, "*" },
                { 1, SyveTor.StringTables.Resources.STR_JANUAR},
                { 2, SyveTor.StringTables.Resources.STR_FEBRUAR},
                { 3, SyveTor.StringTables.Resources.STR_MARCH},
                { 4, SyveTor.StringTables.Resources.STR_APRIL},
                { 5, SyveTor.StringTables.Resources.STR_MAI},
                { 6, SyveTor.StringTables.Resources.STR_JUNI},
                { 7, SyveTor.StringTables.Resources.STR_JULI},
                { 8, SyveTor.StringTables.Resources.STR_AUGUST},
                { 9, SyveTor.StringTables.Resources.STR_SEPTEMBER},
                { 10, SyveTor.StringTables.Resources.STR_OKTOBER},
                { 11, SyveTor.StringTables.Resources.STR_NOVEMBER},
                { 12, SyveTor.StringTables.Resources.STR_DEZEMBER},
                { 13, SyveTor.StringTables.Resources.STR_ODD},
                { 14, SyveTor.StringTables.Resources.STR_EVEN}
            };
        }

        /// <summary>
        /// Get all day values filled as list in a dictionary.
        /// </summary>
        /// <returns>Values for month day in dictionary</returns>
        Dictionary<int, string> GetDayValues() {
            // The result has 35 entries: 255 shown as "*", 1 to 31 as plain numbers, then 32 for
            // last day, 33 for odd and 34 for even.
            Dictionary<Int32, String> dictionaryDays = new Dictionary<Int32, String>();
            dictionaryDays.Add(255, "*");
            for (int i = 1; i <= 31; i++) {
                // The invariant culture makes the day labels plain ASCII digits in any UI culture.
                dictionaryDays.Add(i, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            dictionaryDays.Add(32, SyveTor.StringTables.Resources.STR_LASTDAY);
            dictionaryDays.Add(33, SyveTor.StringTables.Resources.STR_ODD);
            dictionaryDays.Add(34, SyveTor.StringTables.Resources.STR_EVEN);
            return dictionaryDays;
        }

        /// <summary>
        /// Only Value are allowed
        ///  0-9 and *
        /// </summary>
        private void PreviewTextInputForNumbersEventHandler(object sender, Utilities.TextCompositionEventArgs e) {
            // The pattern is not anchored, so the input is blocked only when the composed text
            // contains no digit and no '*'.
            Regex regex = new Regex("[0-9\\*]");
            if (regex.IsMatch(e.Text) == false) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only Value are allowed
        ///  a-zA-Z and * to enable wildcards
        /// </summary>
        private void PreviewTextInputForTextEventHandler(object sender, Utilities.TextCompositionEventArgs e) {
            // The input is blocked when the text contains no ASCII letter and no '*'; digits typed
            // alone are rejected.
            Regex regex = new Regex("[a-zA-Z\\*]");
            if (regex.IsMatch(e.Text) == false) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only Value are allowed
        ///  a-zA-Z0-9 and * to enable wildcards and . and - for empty spaces.
        /// </summary>
        private void PreviewTextInputForWeekEventHandler(object sender, Utilities.TextCompositionEventArgs e) {
            // A single '.', '-', letter, digit or '*' passes; spaces and other punctuation are
            // blocked.
            Regex regex = new Regex(@"[a-zA-Z0-9\*\.\-]");
            if (regex.IsMatch(e.Text) == false) {
                e.Handled = true;
            }
        }

        void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        void CboTypeSelectionChanged(object sender, SelectionChangedEventArgs e) {
        }

        void ChangeNotesCaption(object sender, RoutedEventArgs e) {
        }

        void BtnCancelClick(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        void BtnOkClick(object sender, RoutedEventArgs e) {
            DataSource.SaveData();
            // SaveData runs before the result is read, so the flag reflects the state after
            // saving; setting DialogResult closes a window opened with ShowDialog.
            DialogResult = DataSource.HasChanged;
        }
        #endregion

        #region TextBox No-Field Methods

        /// <summary>
        /// Preview input
        /// </summary>
        void TextBoxPreviewTextInput(object sender, Utilities.TextCompositionEventArgs e) {
            // Anchored with '+', so every character of the composed text must be a digit or '*';
            // for example "1*" passes and "1a" is blocked.
            Regex regex = new Regex(@"^[0-9*]+$");
            if (!regex.IsMatch(e.Text)) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Preview input prio
        /// </summary>
        void PrioPreviewTextInput(object sender, Utilities.TextCompositionEventArgs e) {
            // Only digits pass here, so '*' cannot be typed into the priority field.
            Regex regex = new Regex(@"^[0-9]+$");
            if (!regex.IsMatch(e.Text)) {
                e.Handled = true;
            }
        }
        #endregion

        #region validation of the controls

        /// <summary>
        /// Check if the date fields are filled with valid text
        /// </summary>
        /// <returns>true when data are okay</returns>
        private Boolean CheckIfDateIsValid() {
            Boolean okButtonEnabled = false;
            // ConvertYearToInteger turns "*" into 65535 and unparsable text into -99 before the
            // year check.
            int year = ConvertYearToInteger(startYear.Text);
            // SelectedIndex is -1 while a combo has no selection, so all three combos and a year
            // accepted by HelpFunctions.CheckIfYearIsValid are needed.
            if (startDay.SelectedIndex != -1 && startMonth.SelectedIndex != -1 && HelpFunctions.CheckIfYearIsValid(year) && startDoW.SelectedIndex != -1) {
                okButtonEnabled = true;
            }
            return okButtonEnabled;
        }

        /// <summary>
        /// Check if the date range fileds are filled with valid text
        /// </summary>
        /// <returns>true when data are okay</returns>
        private Boolean CheckIfDateRangeIsValid() {
            Boolean okButtonEnabled = false;
            int yearStart = ConvertYearToInteger(startYear.Text);
            int yearEnd = ConvertYearToInteger(endYear.Text);

            // Applies the single-date checks to both the start and the end fields; one failure
            // disables OK.
            if (startDay.SelectedIndex != -1 && startMonth.SelectedIndex != -1 &&
                 HelpFunctions.CheckIfYearIsValid(yearStart) && startDoW.SelectedIndex != -1
                 && endDay.SelectedIndex != -1 && endMonth.SelectedIndex != -1 &&
                 HelpFunctions.CheckIfYearIsValid(yearEnd) && endDoW.SelectedIndex != -1) {
                okButtonEnabled = true;
            }
            return okButtonEnabled;
        }

        /// <summary>
        /// Check if the week and day selection are chose properly
        /// </summary>
        /// <returns>true when data are okay</returns>
        private Boolean CheckIfWeeknDayIsValid() {
            Boolean okButtonEnabled = false;
            // None of the three week-and-day combos may be left unselected.
            if (wndMonth.SelectedIndex != -1 && wndDow.SelectedIndex != -1 && wndWeekOfMonth.SelectedIndex != -1) {
                okButtonEnabled = true;
            }
            return okButtonEnabled;
        }

        /// <summary>
        /// make general year mean * from normal year number
        /// * -> 65535
        /// </summary>
        /// <param name="yearEntry">string delivertz from control</param>
        /// <returns>conversion from "*" to 65535</returns>
        private int ConvertYearToInteger(String yearEntry) {
            int intYearEntry;
            // For example "2024" gives 2024, "*" gives 65535, and "" or "abc" give -99.
            if (Int32.TryParse(yearEntry, out intYearEntry) == false) {
                if (yearEntry == "*") {
                    intYearEntry = 65535; //Any Value
                } else {
                    intYearEntry = -99; //Not a valid field
                }
            }
            return intYearEntry;
        }

        /// <summary>
        /// Event for changing the selection of a combobox.
        /// </summary>
        private void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e) {
            // Combo and text box changes share EnableOkButton, so the OK state follows every edit.
            EnableOkButton();
        }

        /// <summary>
        /// Event for changing the text inside a textbox.
        /// </summary>
        private void TextChangedEventHandler(object sender, TextChangedEventArgs e) {
            EnableOkButton();
        }

        /// <summary>
        /// check which ok button should be enabled
        /// </summary>
        private void EnableOkButton() {
            bool okButtonEnabled = false;
            // The checks run in this order, so if several kind flags were true the date range
            // check would win over date and week-and-day.
            if (DataSource.IsDateRange) {
                okButtonEnabled = CheckIfDateRangeIsValid();
            } else if (DataSource.IsDate) {
                okButtonEnabled = CheckIfDateIsValid();
            } else if (DataSource.IsWeekNDay) {
                okButtonEnabled = CheckIfWeeknDayIsValid();
            } else {
                // Event kinds other than the three checked here need no field validation, so OK
                // stays enabled.
                okButtonEnabled = true;
            }
            // Control the button Ok
            btnOk.IsEnabled = okButtonEnabled;
        }

        #endregion
    }
}
