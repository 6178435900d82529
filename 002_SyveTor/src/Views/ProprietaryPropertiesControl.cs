/*
 * Lists a controller's proprietary properties in a grid and opens an editor for the selected one
 * on a button click or double click. It also lets the user type a comma-separated list of property
 * ids to read. A click on send parses the ids, attaches this control's handlers to the send
 * button's worker events and sets the list as the worker argument. The work handler runs the
 * controller's read with those ids. The completion handler detaches both handlers and clears the
 * argument, so each send starts from a clean button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Factory.Controller;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for ProprietaryPropertiesControl.xaml
    /// </summary>
    public partial class ProprietaryPropertiesControl
    {
        private readonly DetailViewController _controller;

        public ProprietaryPropertiesControl(DetailViewController controller)
        {
            InitializeComponent();
            _controller = controller;

            gridProp.ItemsSource = _controller.ProprietaryProperties;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no selection the "as" cast gives null, which EditProperty ignores.
            var prop = gridProp.SelectedItem as Model.BACnet.ProprietaryPropertyItem;
            EditProperty(prop);
        }

        private void gridProp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (gridProp.SelectedItem != null)
            {
                var prop = gridProp.SelectedItem as Model.BACnet.ProprietaryPropertyItem;
                EditProperty(prop);
            }
        }


        private void EditProperty(Model.BACnet.ProprietaryPropertyItem property)
        {
            if (property == null)
                return;

            var editor = new EpicsEditor(property.PropertyValue, true, property.BaseProperty);
            editor.ShowDialog();
        }

        private void OnTxtPropertiesForSendingPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marks the typed text handled, which discards it, unless it contains a digit or a
            // comma.
            var objectRegex = new Regex("[0-9,]");
            if (!objectRegex.IsMatch(e.Text))
                e.Handled = true;
        }

        private void OnTxtPropertiesForSendingTextChanged(object sender, TextChangedEventArgs e)
        {
            // Send stays enabled only while the text box holds some text.
            btnSend.IsEnabled = !string.IsNullOrEmpty(txtPropertiesForSending.Text);
        }

        private void OnBtnSendClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtPropertiesForSending.Text))
                return;

            // Fetch the property-ids to send.
            var idsToSend = new List<int>();
            // Example: "3,12,,4" splits into "3", "12", "" and "4"; the empty entry fails TryParse
            // and is skipped, giving [3, 12, 4].
            string[] values = txtPropertiesForSending.Text.Split(',');
            int id;
            foreach (var value in values)
            {
                if (Int32.TryParse(value, out id))
                {
                    idsToSend.Add(id);
                }
            }

            // Handlers are attached per click and removed on completion, so repeated sends do not
            // stack duplicate handlers.
            btnSend.DoWork += OnBackgroudReadProprietaryProperties;
            btnSend.RunWorkerCompleted += BackgroudReadProprietaryPropertiesCompleted;
            btnSend.BgWorkerArgument = idsToSend;
        }

        private void BackgroudReadProprietaryPropertiesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Detaching here keeps the next click from adding a second copy of each handler.
            btnSend.DoWork -= OnBackgroudReadProprietaryProperties;
            btnSend.RunWorkerCompleted -= BackgroudReadProprietaryPropertiesCompleted;
            btnSend.BgWorkerArgument = null;
        }

        private void OnBackgroudReadProprietaryProperties(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (_controller == null)
                return;

            List<int> idsToSend = doWorkEventArgs.Argument as List<int>;
            // A missing or empty list ends the work quietly, and the completion handler still
            // runs.
            if (idsToSend == null || idsToSend.Count == 0)
            {
                return;
            }

            // Runs on the worker thread; the worker itself is handed to the controller along with
            // the ids.
            _controller.ReadProprietaryProperties(idsToSend, sender as BackgroundWorker);
        }
    }
}
