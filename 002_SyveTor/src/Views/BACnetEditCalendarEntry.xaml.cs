/*
 * Code-behind for a dialog that edits one calendar entry as a single date, a date range or a
 * week-and-day pattern, with the constructor's controller as data context. The month and day lists
 * are filled from dictionaries keyed by numeric codes, where 255 shows as *. Every selection or
 * text change re-runs the validity check for whichever kind the controller reports, and OK is
 * enabled only when all fields of that kind are acceptable. OK sets Result, lets the controller
 * save and closes; Cancel clears Result and closes.
 */
#region Using Directives

using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using SyveTor.StringTables;
using System.Windows.Input;
using System.Text.RegularExpressions;
using SyveTor.Tools;
using System.Globalization;
using System;
using SyveTor.Factory.Controller.BACnet;


#endregion
namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditCalendarEntry.xaml
    /// </summary>      
    /// 
    #region documentation
    /*
        This class is a WPF (XAML based) View class for the class described in the same namespace as 
        DetailViewControllerBACnetEditCalendarEntry.
    */
    #endregion
    public partial class BACnetEditCalendarEntry
    {
        #region constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the named lists filled below.
        /// Assigning DataSource also sets DataContext through the change callback. Each list gets
        /// its own dictionary from a fresh call.
        /// </summary>
        public BACnetEditCalendarEntry(DetailViewControllerBACnetEditCalendarEntry vm)
        {
            InitializeComponent();

            DataSource = vm;

            /* month is the same in all BACnetDate or BACnetDateRange objects. i have no idea to implement this better in arhitecture, means the code structure */
            startMonth.ItemsSource = GetMonthValues();
            endMonth.ItemsSource = GetMonthValues();
            wndMonth.ItemsSource = GetMonthValues();

            /* day is the same in BACnteDte and BACnetDateRange objects, like year i have no idea to implement this in the code structure better */
            startDay.ItemsSource = GetDayValues();
            endDay.ItemsSource = GetDayValues();
        }
        #endregion

        #region dependencies properties
        /// <summary>
        /// The change callback keeps DataContext in step with DataSource whenever the property is
        /// assigned, including in the constructor.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetEditCalendarEntry), typeof(BACnetEditCalendarEntry),
            new PropertyMetadata(null, OnDataSourceChanged));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uc = o as BACnetEditCalendarEntry;
            if (uc != null)
                uc.SetDataSource();
        }

        #endregion

        #region properties
        /// <summary>
        /// Lets the opener tell after Close whether OK or Cancel was used. It stays false until a
        /// button handler sets it.
        /// </summary>
        public bool Result { get; set; }

        public DetailViewControllerBACnetEditCalendarEntry DataSource
        {
            get
            {
                return (DetailViewControllerBACnetEditCalendarEntry)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        #endregion


        #region additional methods 

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }


        /// <summary>
        /// Key 255 is the wildcard, 1 to 12 are the months, and 13 and 14 are the odd and even
        /// entries. HelpFunctions.CheckIfMonthIsValid accepts exactly these keys.
        /// </summary>
        private Dictionary<int, string> GetMonthValues()
        {
            Dictionary<int, string> ret = new Dictionary<int, string>() {
                                                                { 255, "*" },
                                                                { 1, StringTables.Resources.STR_JANUAR },
                                                                { 2, StringTables.Resources.STR_FEBRUAR },
                                                                { 3, StringTables.Resources.STR_MARCH },
                                                                { 4, StringTables.Resources.STR_APRIL },
                                                                { 5, StringTables.Resources.STR_MAI },
                                                                { 6, StringTables.Resources.STR_JUNI },
                                                                { 7, StringTables.Resources.STR_JULI },
                                                                { 8, StringTables.Resources.STR_AUGUST },
                                                                { 9, StringTables.Resources.STR_SEPTEMBER },
                                                                { 10, StringTables.Resources.STR_OKTOBER },
                                                                { 11, StringTables.Resources.STR_NOVEMBER },
                                                                { 12, StringTables.Resources.STR_DEZEMBER },
                                                                { 13, StringTables.Resources.STR_ODD },
                                                                { 14, StringTables.Resources.STR_EVEN }
                                                        };


            return ret;
        }

        /// <summary>
        /// all possible day values
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, string> GetDayValues()
        {
            // Builds 35 entries: 255 for *, days 1 to 31 as invariant-culture numbers, then 32 to
            // 34 for last, odd and even. This is the set HelpFunctions.CheckIfDayIsValid accepts.
            Dictionary<int, string> ret = new Dictionary<int, string>();

            ret.Add(255, "*");
            for (int i = 1; i <= 31; i++)
            {
                ret.Add(i, i.ToString(CultureInfo.InvariantCulture));
            }
            ret.Add(32, StringTables.Resources.STR_LASTDAY);
            ret.Add(33, StringTables.Resources.STR_ODD);
            ret.Add(34, StringTables.Resources.STR_EVEN);

            return ret;
        }

        /// <summary>
        /// Maps the sending TextBox to "day" or "month" by comparing its Name with the named lists.
        /// Any other sender, including one that is not a TextBox, passes an empty string to the
        /// controller.
        /// </summary>
        private void ChangeNotesCaption(object sender, RoutedEventArgs e)
        {
            var senderObject = sender as TextBox;
            string type = string.Empty;

            if (senderObject != null)
            {
                if (senderObject.Name == startDay.Name || senderObject.Name == endDay.Name)
                {
                    type = "day";
                }
                else if (senderObject.Name == startMonth.Name || senderObject.Name == endMonth.Name ||
                            senderObject.Name == wndMonth.Name)
                {
                    type = "month";
                }
            }

            DataSource.ChangeNotesCaption(type);
        }

        /// <summary>
        /// The pattern is not anchored, so input passes when any one of its characters is a digit
        /// or *. Rejected input is marked handled so it never reaches the control.
        /// </summary>
        private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[0-9\\*]");
            if (!regex.IsMatch(e.Text))
                e.Handled = true;
        }

        /// <summary>
        /// Same unanchored test, allowing letters and *.
        /// </summary>
        private void PreviewTextInputForTextEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[a-zA-Z\\*]");
            if (!regex.IsMatch(e.Text))
                e.Handled = true;
        }

        /// <summary>
        /// Allows letters, digits, *, dot and minus, again matching on any single character of the
        /// input.
        /// </summary>
        private void PreviewTextInputForWeekEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[a-zA-Z0-9\\*\\.\\-]");
            if (!regex.IsMatch(e.Text))
                e.Handled = true;
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }

        /// <summary>
        /// Result is set before the controller saves, and the dialog closes only after SaveData
        /// returns.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            Result = true;
            DataSource.SaveData();

            Close();
        }

        /// <summary>
        /// check which edit (BACnetDate, BACnetDateRange or BACnetWeekNDay) is enabled. based on this
        /// status we will decide when ok button has to be enabled.
        /// </summary>
        private void EnableOkButton()
        {
            // The range check takes precedence over the date check, which takes precedence over
            // week-and-day. If the controller reports none of the three, OK stays disabled.
            bool okEnabled = false;

            if (DataSource.IsDateRange)
            {
                okEnabled = CheckIfDateRangeIsValid();
            }
            else if (DataSource.IsDate)
            {
                okEnabled = CheckIfDateIsValid();
            }
            else if (DataSource.IsWeekNDay)
            {
                okEnabled = CheckIfWeeknDayIsValid();
            }

            //set the ok button state
            btnOk.IsEnabled = okEnabled;
        }

        /// <summary>
        /// Anchored with +, so the entire composed text must consist of digits or *.
        /// </summary>
        private void TextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("^[0-9*]+$");
            if (!regex.IsMatch(e.Text))
                e.Handled = true;
        }

        /// <summary>
        /// Requires selections in the start day, month and weekday lists and a year that converts
        /// to a valid value. For example, * gives -1 and passes, while 12a gives -99 and fails.
        /// </summary>
        private bool CheckIfDateIsValid()
        {
            bool ret = false;
            int testYear = ConvertYearToInteger(startYear.Text);

            if (startDay.SelectedIndex != -1 && startMonth.SelectedIndex != -1 && 
                HelpFunctions.CheckIfYearIsValid(testYear) && startDoW.SelectedIndex != -1)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Applies the single-date test to both the start and end fields. The two dates are checked
        /// independently, not against each other.
        /// </summary>
        private bool CheckIfDateRangeIsValid()
        {
            bool ret = false;

            int testStartYear = ConvertYearToInteger(startYear.Text);
            int testEndYear = ConvertYearToInteger(endYear.Text);

            if (startDay.SelectedIndex != -1 && startMonth.SelectedIndex != -1 && HelpFunctions.CheckIfYearIsValid(testStartYear) && startDoW.SelectedIndex != -1 &&
                endDay.SelectedIndex != -1 && endMonth.SelectedIndex != -1 && HelpFunctions.CheckIfYearIsValid(testEndYear) && endDoW.SelectedIndex != -1)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Needs only selections in the three week-and-day lists; no text is parsed.
        /// </summary>
        private bool CheckIfWeeknDayIsValid()
        {
            bool ret = (wndMonth.SelectedIndex != -1 && wndDow.SelectedIndex != -1 && wndWeekOfMonth.SelectedIndex != -1);

            return ret;
        }

        /// <summary>
        /// Parsed numbers pass through unchanged. * becomes -1, which the year check accepts as a
        /// wildcard. Any other unparseable text, including empty text, becomes -99, which the year
        /// check rejects.
        /// </summary>
        private int ConvertYearToInteger(string yearEntry)
        {
            int year;
            if (!Int32.TryParse(yearEntry, out year))
            {
                year = (yearEntry == "*" ? -1 : -99);
            }
            return year;
        }
        #endregion

        /// <summary>
        /// Both change handlers re-run the whole check, so the OK state follows every edit.
        /// </summary>
        private void SelectionChangedEventHandler(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            EnableOkButton();
        }

        private void TextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            EnableOkButton();
        }
    }
}
