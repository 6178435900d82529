/*
 * Code-behind for a modal dongle-check dialog that shows why the check failed. The demo button
 * closes it with false. The program button re-runs the check against the licence's dongle ID and
 * closes with true on success; otherwise it updates the message and stays open.
 */
using System.Windows;
using SyveTor.StringTables;
using SyveTor.Tools;


namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DonglePopup.xaml
    /// </summary>
    public partial class DonglePopup
    {
        #region Constructor

        public DonglePopup(CheckDongleResult result)
        {
            InitializeComponent();
            SetMessageForDialog(result);
        }

        #endregion

        #region Setter

        /// <summary>
        /// Only NoDongleFound and NumberMismatch set a text; any other result leaves the current
        /// message.
        /// </summary>
        private void SetMessageForDialog(CheckDongleResult result)
        {
            if (result == CheckDongleResult.NoDongleFound)
            {
                checkMessage.Text = DialogsText.STR_ERR_NO_DONGLE;
                return;
            }

            if (result == CheckDongleResult.NumberMismatch)
            {
                checkMessage.Text = DialogsText.STR_ERR_DONGLENUMBER_MISMATCH;
            }
        }

        #endregion

        #region ButtonClickHandler

        private void btnAsDemo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnToProgramClickEventHandler(object sender, RoutedEventArgs e)
        {
            var checkResult = Dongle.CheckDongle(Licensing.CurrentLicense.DongleId);
            if (checkResult == CheckDongleResult.OK)
            {
                DialogResult = true;
                return;
            }
            SetMessageForDialog(checkResult);
        }

        #endregion
    }
}
