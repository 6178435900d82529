/*
 * A ListBox that hosts MonthCalendarItem containers and builds its context menu anew each time it
 * opens. If the right-click lands on a TextBlock whose text parses as an integer day, three menu
 * items are added, and each stores that day in its Tag. Their clicks are passed on through three
 * public events. Any other target cancels the opening, so no menu appears.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls.MonthCalendar
{
    /// <summary>
    /// Container für MonatsKalender
    /// </summary>
    public class MonthCalendarContainer : ListBox 
    {
        /// <summary>
        /// eingebauter KontextMenuStrip
        /// </summary>
        private readonly ContextMenu _ctxMen;
        /// <summary>
        /// Konstruktor
        /// </summary>
        public MonthCalendarContainer() {
            // One menu instance is created here and assigned once; only its items change, and they
            // are rebuilt at every opening.
            _ctxMen = new ContextMenu();
            ContextMenu = _ctxMen;
            ContextMenuOpening += MonthCalendarContainerContextMenuOpening;
        }
        /// <summary>
        /// Gibt true zurück, wenn das Item ein MonthCalendarItem und damit sein eigener Container ist.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item) {
            // Items that are already MonthCalendarItem objects are used directly; any other item
            // gets a new container from GetContainerForItemOverride.
            return item is MonthCalendarItem;
        }
        /// <summary>
        /// erzeugt den Item-Container
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride() {
            return new MonthCalendarItem();
        }
        /// <summary>
        /// Kontextmenu aufgelder
        /// </summary>
        private void MonthCalendarContainerContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e) {
            // Clearing first keeps items from the previous opening from piling up.
            _ctxMen.Items.Clear();
            var tb = e.OriginalSource as TextBlock;
            if (tb != null) {
                int day;
                // Only numeric text counts: a day cell showing "17" gives day 17, while
                // non-numeric text fails to parse and the menu is suppressed.
                if (int.TryParse(tb.Text, out day)) {
                    // Tag holds the parsed day so a handler can tell which day the menu was opened
                    // on.
                    var mi = new MenuItem {Name="ctxSingleDate", Header = "New " + StringTables.Resources.BACnetEditCalendarEntry_InitControls_Datum, Tag = day};
                    mi.Click += MenItSingleDateClick;
                    _ctxMen.Items.Add(mi);
                    mi = new MenuItem {Name = "ctxDateRange", Header = "New " + StringTables.Resources.BACnetEditCalendarEntry_InitControls_Datumsbereich};
                    mi.Click += MenItDateRangeClick;
                    mi.Tag = day;
                    _ctxMen.Items.Add(mi);
                    mi = new MenuItem {Name = "ctxAutomatik", Header = "Auto"};
                    mi.Click += MenItAutomatikClick;
                    mi.Tag = day;
                    _ctxMen.Items.Add(mi);
                }
                else {
                    // Setting Handled cancels the opening, so an empty menu never shows.
                    e.Handled = true;
                }
            }
            else {
                // A right-click that does not land on a TextBlock likewise opens no menu.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Event weitergeleiten
        /// </summary>
        private void MenItSingleDateClick(object sender, RoutedEventArgs e) {
            if (ContextMenuSingleDate != null) {
                // The container is passed as sender instead of the menu item, and the click's
                // event arguments are passed on unchanged.
                ContextMenuSingleDate(this, e);
            }
        }
        /// <summary>
        /// Event weitergeleiten
        /// </summary>
        private void MenItDateRangeClick(object sender, RoutedEventArgs e) {
            if (ContextMenuDateRange != null) {
                ContextMenuDateRange(this, e);
            }
        }
        /// <summary>
        /// Event weitergeleiten
        /// </summary>
        private void MenItAutomatikClick(object sender, RoutedEventArgs e) {
            if (ContextMenuAutomatik != null) {
                ContextMenuAutomatik(this, e);
            }
        }
        /// <summary>
        /// EventHandler für Datum
        /// </summary>
        public event RoutedEventHandler ContextMenuSingleDate;
        /// <summary>
        /// EventHandler für DatumsRange
        /// </summary>
        public event RoutedEventHandler ContextMenuDateRange;
        /// <summary>
        /// EventHandler für Past/Future
        /// </summary>
        public event RoutedEventHandler ContextMenuAutomatik;
    }
}
