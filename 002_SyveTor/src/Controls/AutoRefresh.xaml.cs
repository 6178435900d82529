namespace SyveTor.Controls
{
    /// <summary>
    /// Interaction logic for AutoRefresh.xaml
    /// </summary>
    public partial class AutoRefresh : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        private Factory.Controller.BACnet.DetailViewControllerBACnet _referenceController;
        private Factory.Controller.BACnet.DeviceViewControllerBACnet _referenceDevice;



        public AutoRefresh()
        {
            InitializeComponent();
            

        }

        public Factory.Controller.BACnet.DetailViewControllerBACnet ReferenceController
        {
            get { return _referenceController; }
            set
            {
                _referenceController = value;

                // The Binding of DataContext to ReferenceController does not work up to now, therefore we explicitly set it here.
                DataContext = value;

                // Raised on every set, even when the same value is assigned again, so listeners
                // re-read the interval and the enabled state from the new source.
                NotifyPropertyChanged("TimerIntervalSecondsForUserDisplay");
                NotifyPropertyChanged("RefreshTimerEnabled");
            }
        }

        /// <summary>
        /// Shares DataContext with ReferenceController, so whichever of the two was set last is the
        /// data source, while the other field keeps its old value. Assigning null clears
        /// DataContext.
        /// </summary>
        public Factory.Controller.BACnet.DeviceViewControllerBACnet ReferenceDevice
        {
            get { return _referenceDevice; }
            set
            {
                _referenceDevice = value;
                // The Binding of DataContext to ReferenceDevice does not work up to now, therefore we explicitly set it here.
                DataContext = value;
                NotifyPropertyChanged("TimerIntervalSecondsForUserDisplay");
                NotifyPropertyChanged("RefreshTimerEnabled");
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged handler
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// PropertyChanged handler caller.
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged(string propertyName)
        {
            // The event is null while nobody subscribes, and invoking it then would throw
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
