/*
 * Shows one property of a BACnet object in its own window and keeps it live while the window is
 * open. The constructor registers the property as a datapoint and listens for the object's change
 * events, and OnClosed undoes both. While the window is open, it is listed under the main window's
 * "MenuWindow" menu, tagged with itself, next to one shared "AllZooms" entry that brings every
 * watch window forward. DoSettings sizes the window like an existing watch window, activates all
 * of them and adds the menu entries. OnClosed removes this window's entry and drops "AllZooms"
 * once no entry tagged with a WatchValue is left.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views {
    /// <summary>
    /// Interaction logic for WatchValue.xaml
    /// </summary>
    public partial class WatchValue : INotifyPropertyChanged {
        public WatchValue (BACnetObject obj, BACnetPropertyObject propertyObject) {
            PropertyObject = propertyObject;
            Obj = obj;
            InitializeComponent();
            // The window itself is the DataContext, so its own Value property is the binding
            // source.
            DataContext = this;
            Obj.PropertyChanged += OnObjPropertyChanged;

            if (PropertyObject.PropertyId != null) {
                var project = ((App) Application.Current).CurrentProject;
                // The smaller of the two polling intervals is used; for example, 1000 and 250 give
                // 250.
                var pollingInterval = Math.Min((uint) project.PollingInterval, (uint) project.PollingIntervalZoom);

                // When COV is off and the point is already registered, it is unregistered and, if
                // that succeeds, registered again with this window's interval. The registration
                // below still runs in every case.
                if (!project.UseCov) {
                    if (Obj.IsDatapointRegistered((eBACnetPropertyId) PropertyObject.PropertyId)) {
                        if (Obj.UnregisterDatapoint((eBACnetPropertyId) PropertyObject.PropertyId)) {
                            Obj.RegisterDatapoint((eBACnetPropertyId) PropertyObject.PropertyId, !project.UseCov, pollingInterval, (uint) project.ResubscribeInterval);
                        }
                    }
                }
                Obj.RegisterDatapoint((eBACnetPropertyId) PropertyObject.PropertyId, !project.UseCov, pollingInterval, (uint) project.ResubscribeInterval);
            }
        }

        BACnetPropertyObject PropertyObject { get; set; }
        BACnetObject Obj { get; set; }

        /// <summary>
        /// Caption and current text separated by a colon and a newline, e.g. "Present
        /// Value:\n21.5"; SetMenuStuff relies on that colon.
        /// </summary>
        public string Value => string.Format("{0}:\n{1}", PropertyObject.Caption, PropertyObject.ValueAsString);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged (String name) {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        void OnObjPropertyChanged (object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
            string key;
            // Maps the property id to the name used in the object's change events. Units is
            // matched as "Unit", LowLimit as "LowLimit" and any other id as its enum name; a null
            // id falls back to the caption.
            switch (PropertyObject.PropertyId) {
                case eBACnetPropertyId.LowLimit:
                    key = "LowLimit";
                    break;
                case eBACnetPropertyId.Units:
                    key = "Unit";
                    break;
                default:
                    key = PropertyObject.PropertyId != null ? PropertyObject.PropertyId.ToString() : PropertyObject.Caption;
                    break;
            }
            // Only a change to the watched property refreshes Value; other changes on the same
            // object are ignored.
            if (propertyChangedEventArgs.PropertyName == key) {
                NotifyPropertyChanged("Value");
            }
        }

        private void OnClosed (object sender, EventArgs e) {
            // Undoes the subscription and the datapoint registration made in the constructor.
            Obj.PropertyChanged -= OnObjPropertyChanged;
            if (PropertyObject.PropertyId != null) {
                Obj.UnregisterDatapoint((eBACnetPropertyId) PropertyObject.PropertyId);
            }
            
            foreach (Window win in Application.Current.Windows) {
                if (win.GetType() == typeof (MainWindow)) {
                    // Without the menu there is nothing to tidy, so the loop stops.
                    if (!(SearchClass.FindChildMenu(win, "MenuWindow") is MenuItem menuwind)) break;

                    foreach (var item in menuwind.Items) {
                        if (item is MenuItem mitem && mitem.Tag == this) {
                            // The break right after Remove leaves the foreach before the changed
                            // Items collection is enumerated again.
                            menuwind.Items.Remove(mitem);
                            break;
                        }
                    }

                    // If any other watch window still has a menu entry, the shared "AllZooms"
                    // entry is kept.
                    bool found = false;
                    foreach (var item in menuwind.Items) {
                        if (item is MenuItem && (item as MenuItem).Tag != null && (item as MenuItem).Tag.GetType() == typeof(WatchValue)) {
                            found = true;
                            break;
                        }
                    }

                    if (found) break;

                    //remove all zooms / activations
                    foreach (var item in menuwind.Items) {
                        if (item is MenuItem && (item as MenuItem).Tag != null && (item as MenuItem).Tag.ToString() == "AllZooms") {
                            menuwind.Items.Remove(item as MenuItem);
                            break;
                        }
                    }
                    // Only the first main window found is handled.
                    break;
                }
            }
        }

        public void DoSettings () {
            double width = 0, height = 0;
            bool found = false;
            foreach (Window win in Application.Current.Windows) {
                // Copies the size of the first other open watch window so that watch windows
                // match; with none open, the size is left as it is.
                if (win.GetType() == typeof (WatchValue) && win != this) {
                    width = win.Width;
                    height = win.Height;
                    found = true;
                    break;
                }
            }

            if (found) {
                Width = width;
                Height = height;
                WindowState = WindowState.Normal;
            }

            // Activates every watch window, this one included, and adds this window's entries to
            // the main window's menu.
            foreach (Window win in Application.Current.Windows) {
                if (win.GetType() == typeof (WatchValue)) {
                    win.Activate();
                }

                if (win.GetType() == typeof (MainWindow)) {
                    if (!(SearchClass.FindChildMenu(win, "MenuWindow") is MenuItem menuwind)) continue;

                    SetMenuStuff(menuwind);
                }
            }
        }

        void SetMenuStuff (MenuItem menuwind) {
            //check if it has been added allready
            bool found = false;
            foreach (var item in menuwind.Items) {
                if (item is MenuItem && (item as MenuItem).Tag != null && (item as MenuItem).Tag.ToString() == "AllZooms") {
                    found = true;
                    break;
                }
            }

            if (!found) {
                MenuItem zOOm = new MenuItem() {
                    Tag = "AllZooms",
                    Header = StringTables.Resources.ShowAllZooms
                };
                zOOm.Click += menAllItem_Click;
                menuwind.Items.Add(zOOm);
            }

            // Takes the part of Value before the first colon, e.g. "Present Value:\n21.5" gives
            // "Present Value"; with no colon, or a colon at index 0, val stays empty.
            int x = Value.IndexOf(":");
            string val = string.Empty;
            if (x > 0) {
                val = Value.Substring(0, x);
            }

            // Tag = this is how OnClosed finds and removes this entry.
            MenuItem newItem = new MenuItem() {
                Tag = this,
                Header = Title + " " + val
            };
            newItem.Click += Activate;
            menuwind.Items.Add(newItem);
        }

        private void menAllItem_Click (object sender, RoutedEventArgs e) {
            foreach (Window win in Application.Current.Windows) {
                if (win.GetType() == typeof (WatchValue)) {
                    // Minimized watch windows are restored to Normal before they are activated.
                    if (win.WindowState == WindowState.Minimized) {
                        win.WindowState = WindowState.Normal;
                    }
                    win.Activate();
                }
            }
        }

        private void Activate (object sender, RoutedEventArgs e) {
            // Passes the menu item's Click on to Window.Activate().
            Activate();
        }
    }
}
