/*
 * Exports a list of BACnet event log records to a text file, one record per line. A caller gets a
 * save dialog from GetSaveFileDialog, assigns ListBACNetEventLogRecord, and then calls
 * WriteTrendlogBufferFile with the chosen path. That method opens the file and writes one header
 * line. It then formats each record through EventLogExportProperties under the en-US culture and
 * reports success, or argument and IO errors, in message boxes instead of throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Model;
using SyveTor.StringTables;
using System.Windows;
using System.IO;
using System;
using System.Text;
using System.Threading;
using Forms = System.Windows.Forms;

namespace SyveTor.Factory.Controller
{
    public class EventLogCSVExportController
    {
        /// <summary>
        /// Must be assigned before WriteTrendlogBufferFile is called. An empty list yields a file
        /// that contains only the header line.
        /// </summary>
        public List<BACnetEventLogRecord> ListBACNetEventLogRecord { get; set; }

        /// <summary>
        /// The dialog is not displayed here. The caller shows it and passes the selected path to
        /// WriteTrendlogBufferFile.
        /// </summary>
        public Forms.SaveFileDialog GetSaveFileDialog()
        {
            var dialog = new Forms.SaveFileDialog
            {
                Title = DialogsText.EVENT_LOG_CSVExport_WriteEdeFileToDisk_CSV,
                Filter = DialogsText.EVENT_LOG_CSVExport_StartImport_CSV_Dateien
            };
            return dialog;
        }

        public void WriteTrendlogBufferFile(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            CultureInfo originalCultureInfo = null;
            // Returns null after showing its own error box. In that case nothing is written and no
            // success message appears.
            StreamWriter sw = OpenStremWriter(fileName);

            if(sw != null)
            {
                try
                {
                    // The header is written before the culture switch; it is fixed text, so
                    // culture does not affect it.
                    sw.WriteLine(GetHeaderLine());                    
                    // Record formatting runs under en-US so culture-sensitive values come out the
                    // same whatever the user's locale. The previous culture is saved first so that
                    // finally can restore it.
                    var newCultureInfo = new CultureInfo("en-US");
                    originalCultureInfo = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = newCultureInfo;
                    foreach (var logRecord in ListBACNetEventLogRecord)
                    {
                        var testEPICsProperties = new EventLogExportProperties(logRecord);
                        string row = GetBACNetEventLogRecordLine(testEPICsProperties);
                        sw.WriteLine(row);
                    }
                    MessageBox.Show(DialogsText.EVENT_LOG_CSVExport_WriteEdeFile, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                }
                catch (ArgumentException exception)
                {
                    MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }
                catch (System.IO.IOException exception)
                {
                    MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }
                finally
                {
                    // originalCultureInfo stays null if an exception occurs before the switch, for
                    // example while writing the header. The culture is restored only when it was
                    // actually changed.
                    if (originalCultureInfo != null)
                    {
                        Thread.CurrentThread.CurrentCulture = originalCultureInfo;
                    }
                    // Closing flushes the buffered rows. This runs after success and after any
                    // exception, caught or not.
                    CloseStreamWriter(ref sw);                    
                }
            }
        }

        /// <summary>
        /// Any exception from creating the writer is shown to the user and swallowed. The
        /// StreamWriter(string) constructor creates the file, or overwrites it if it already
        /// exists.
        /// </summary>
        private StreamWriter OpenStremWriter(string fileName)
        {
            StreamWriter sw = null;           

            try
            {
                sw = new StreamWriter(fileName);
            }
            catch(Exception exception)
            {
                MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
            }
            return sw;
        }

        private void CloseStreamWriter(ref StreamWriter sw)
        {
            if(sw != null)
            {
                sw.Close();
            }
        }

        /// <summary>
        /// A single-column header that matches the one value written per row.
        /// </summary>
        private static string GetHeaderLine()
        {
            var sb = new StringBuilder();
            sb.Append("EPICs-String");            
            return sb.ToString();           
        }

        // row <-- logstring
        private static string GetBACNetEventLogRecordLine(EventLogExportProperties logRecord)
        {
            // Each row is just the record's EPICS string, with no separator added.
            var sb = new StringBuilder();
            sb.Append(logRecord.EPICsString);
            return sb.ToString();            
        }

        /// <summary>
        /// Writes one row and reports argument, access or IO errors in a message box, so these
        /// exceptions do not propagate to the caller.
        /// </summary>
        private void WriteToFile(ref StreamWriter sw, string row)
        {
            try
            {
                sw.WriteLine(row);
            }
            catch (ArgumentException exception)
            {
                MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }
            catch (UnauthorizedAccessException exception)
            {
                MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }
            catch (IOException exception)
            {
                MessageBox.Show(exception.Message, Resources.ProductName, MessageBoxButton.OK,
                                MessageBoxImage.Hand);
            }
        }
    }
}
