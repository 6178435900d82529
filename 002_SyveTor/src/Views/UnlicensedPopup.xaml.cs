/*
 * Shows a popup for unlicensed use that cannot be closed for ten seconds. A one-second
 * DispatcherTimer counts a label down and, at zero, enables the close button, which OnClosing uses
 * as the gate. A successful licensing run closes the popup with DialogResult true; the close
 * button closes it with false.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SyveTor.StringTables;
using BacEye.DynamicResources;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for UnlicensedPopup.xaml
    /// </summary>
    public partial class UnlicensedPopup
    {
        DispatcherTimer CountDownTimer { get; set; }
        /// <summary>
        /// Seconds left before the popup may be closed.
        /// </summary>
        int _countDown = 10;

        public UnlicensedPopup()
        {
            InitializeComponent();

            image1.Source = ResourceProvider.Resources.AboutLogo;

            Copyright.Text = ResourceProvider.Resources.CopyrightCompanyNameYearLocationInDialogs;

            Version.Text = @"Version " + Assembly.GetExecutingAssembly().GetName().Version;

            BtnClose.IsEnabled = false;
            // Invariant culture keeps the number's formatting the same in every locale.
            LblCount.Content = _countDown.ToString(CultureInfo.InvariantCulture);
        }

        void Image1MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Tools.HelpFunctions.TryOpenUrl(StringTables.Resources.ManufacturerURL);
        }

        void OnButtonBuyLicenseClick(object sender, RoutedEventArgs e)
        {
            Tools.HelpFunctions.TryOpenUrl("http://www.license-shop.example");
        }
        
        void OnButtonLicensingClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set only when licensing reports success; otherwise the popup stays
            // open.
            if (MainWindow.DoLicensing(this))
            {
                DialogResult = true;
            }
        }

        void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // The disabled close button doubles as the lock: every close attempt, including
            // setting DialogResult, is cancelled until the countdown has finished.
            if (!BtnClose.IsEnabled)
            {
                e.Cancel = true;
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A DispatcherTimer ticks on the UI thread, so the handler can update controls
            // directly; creating it on Loaded starts the countdown once the popup is shown.
            CountDownTimer = new DispatcherTimer(DispatcherPriority.Normal);
            CountDownTimer.Tick += OnCountDownTimer;

            CountDownTimer.Interval = new TimeSpan(0, 0, 1);
            CountDownTimer.Start();


        }

        void OnCountDownTimer(object sender, EventArgs e)
        {
            _countDown--;
            LblCount.Content = _countDown.ToString(CultureInfo.InvariantCulture);
            // After ten one-second ticks the count reaches 0; the timer stops and unhooks itself,
            // so the count never goes below zero.
            if (_countDown == 0)
            {
                CountDownTimer.Stop();
                CountDownTimer.Tick -= OnCountDownTimer;

                BtnClose.IsEnabled = true;
                LblCount.Visibility = Visibility.Hidden;
            }

        }
	}
}
