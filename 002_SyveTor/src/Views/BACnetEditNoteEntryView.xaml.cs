/*
 * A WPF control for editing a note as rich text in rtbNote. Built with a NoteEntry, it shows the
 * note's caption and time in a header and copies the note's document into the editor. Toolbar
 * handlers recolour the selected text, stamp the current time, and open a mail draft with the
 * plain text. On unload, a caption taken from the first text line and a range over the editor's
 * document are written back to the note. The parameterless constructor leaves _note null, so
 * nothing is written back.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Color = System.Drawing.Color;
using ColorDialog = System.Windows.Forms.ColorDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Process = System.Diagnostics.Process;
using UserControl = System.Windows.Controls.UserControl;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditNoteEntryView.xaml
    /// </summary>
    public partial class BACnetEditNoteEntryView : UserControl
    {
        /// <summary>
        /// Set only by the NoteEntry constructor; unload and mail code check it for null.
        /// </summary>
        private readonly NoteEntry _note;

        public BACnetEditNoteEntryView()
        {
            InitializeComponent();
        }

        public BACnetEditNoteEntryView(NoteEntry note)
        {
            InitializeComponent();

            InitialData.Text = note.NoteCaption + " " + note.NoteTime;

            if ( note.Document != null )
            {
                // Saving the source range to a XamlPackage stream and loading it into the editor's
                // range copies the content, including formatting, into this control's document.
                // The stream must be rewound first, or loading would start at its end.
                var tr = new TextRange(rtbNote.Document.ContentStart, rtbNote.Document.ContentEnd);
                TextRange source = note.Document;
                var ms = new System.IO.MemoryStream();
                source.Save(ms, DataFormats.XamlPackage);
                ms.Position = 0;
                tr.Load(ms, DataFormats.XamlPackage);
            }
            _note = note;
        }

        private Brush ChangeColorOfBrush(Brush oldBrush)
        {
            // If the dialog is cancelled, the caller gets back the brush it passed in, so
            // reapplying it leaves the text as it was.
            Brush returnBrush = oldBrush;
            var dlg = new ColorDialog { FullOpen = true };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Color color = dlg.Color;
                var mediacolor = new System.Windows.Media.Color
                                     {
                                         A = color.A,
                                         R = dlg.Color.R,
                                         G = dlg.Color.G,
                                         B = dlg.Color.B
                                     };
                returnBrush = new SolidColorBrush(mediacolor);
            }
            return returnBrush;
        }

        private void ColorWheelClick(object sender, RoutedEventArgs e)
        {
            var rng = new TextRange(rtbNote.Selection.Start, rtbNote.Selection.End);
            var pv =
                rng.GetPropertyValue(TextElement.ForegroundProperty) as Brush;
            // A selection with mixed foregrounds gives no single Brush, so `as` yields null and no
            // dialog is shown.
            if (pv != null)
            {
                Brush newBrush = ChangeColorOfBrush(pv);
                rng.ApplyPropertyValue(TextElement.ForegroundProperty, newBrush);
            }
        }

        public string Caption
        {
            get
            {
                string returnvalue = "New Note";
                var tr = new TextRange(rtbNote.Document.ContentStart, rtbNote.Document.ContentEnd);
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries skips blank lines. For
                // example, "\r\nShopping list for Saturday" gives the 20-character caption
                // "Shopping list for Sa". With no text at all, the caption stays "New Note".
                string[] lines = tr.Text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 0)
                {
                    returnvalue = (lines[0].Length > 20) ? lines[0].Substring(0, 20) : lines[0];
                }
                return returnvalue;
            }
        }

        public TextRange Document
        {
            get { return new TextRange(rtbNote.Document.ContentStart, rtbNote.Document.ContentEnd); }
        }

        private void UserControlUnloaded(object sender, RoutedEventArgs e)
        {
            if (_note != null)
            {
                _note.NoteCaption = Caption;
                // Stores a live range over this editor's document, not a copy.
                _note.Document = new TextRange(rtbNote.Document.ContentStart, rtbNote.Document.ContentEnd);
            }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            string subject = _note == null || _note.NoteCaption == null ? "Note" : "Note: " + _note.NoteCaption;
            try
            {
                // Both parts are escaped so spaces and '&' cannot break the mailto query. Line
                // breaks become '\n' before escaping. Process.Start hands the URI to the system's
                // mail handler.
                string mail = "mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(Document.Text.Replace("\r\n", "\n"));
                Process.Start(mail);
            }
            catch (Exception ex)
            {
                // Any failure, such as no mail handler being registered, is reported instead of
                // crashing the view.
                MessageBox.Show(ex.Message, StringTables.Resources.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnTimeClick(object sender, RoutedEventArgs e)
        {
            var rng = new TextRange(rtbNote.Selection.Start, rtbNote.Selection.End);

            // Replaces the selected text, or inserts at the caret when nothing is selected, with
            // the local time in day-month-year form.
            rng.Text = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }
    }
}
