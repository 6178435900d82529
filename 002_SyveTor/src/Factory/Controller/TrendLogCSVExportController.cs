/*
 * Exports a list of BACnet log records as a semicolon-separated text file, with one header line
 * followed by one line per record, and builds the save dialog used to pick the target path. The
 * caller sets ListBACNetLogRecord and then calls WriteTrendlogBufferFile with a file name. That
 * method opens a StreamWriter and writes the header. It then switches the thread culture to en-US
 * while it formats the record lines. Finally it restores the culture and closes the writer.
 * Failures while opening, and argument and I/O errors while writing, are shown in message boxes
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using SyveTor.Model;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace SyveTor.Factory.Controller
{
    /// <summary>
    ///   Export von TrendLog-Bufferdateien in csv-Format
    /// </summary>
    public class TrendLogCSVExportController
    {
        /// <summary>
        /// Records exported by WriteTrendlogBufferFile, which must be set before that call; an
        /// empty list produces a file containing only the header line.
        /// </summary>
        public List<BACnetLogRecord> ListBACNetLogRecord { get; set; }

        /// <summary>
        ///   Save-File-Dialog konfigurieren
        /// </summary>
        public SaveFileDialog GetSaveFileDialog()
        {
            // The dialog is returned unshown, with only its title and filter set from the string
            // tables; every other option keeps its WinForms default.
            var saveFile = new SaveFileDialog
                               {
                                   Title = DialogsText.TRENDLOG_CSVExport_WriteEdeFileToDisk_CSV,
                                   Filter = DialogsText.TRENDLOG_CSVExport_StartImport_CSV_Dateien
                               };
            return saveFile;
        }

        /// <summary>
        ///   Datei-Export mit csv-Dateikonventionen
        /// </summary>
        /// <param name="fileName"> Name der Datei </param>
        public void WriteTrendlogBufferFile(string fileName)
        {
            // A null name throws before any file is touched; an empty or invalid path is instead
            // reported by OpenStremWriter as a message box.
            if (fileName == null) throw new ArgumentNullException("fileName");

            // Stays null until the culture is actually swapped, so the finally block restores a
            // culture only if one was replaced.
            CultureInfo savedCulture = null;
            var sw = OpenStremWriter(fileName);
            // A null writer means opening failed and the user has already been told, so nothing is
            // written.
            if (sw != null)
            {
                try
                {
                    // The header is fixed text, so it does not matter that it is written before
                    // the culture switch.
                    sw.WriteLine(GetHeaderLine());
                    var epic = new CultureInfo("en-US");
                    // use "English" to output floats, because in Germany a float is formatted like this:5,00
                    savedCulture = Thread.CurrentThread.CurrentCulture;
                    // With en-US, a culture-dependent number is formatted as 5.00 rather than
                    // 5,00, and the decimal mark cannot be mistaken for a field separator.
                    Thread.CurrentThread.CurrentCulture = epic;
                    foreach (var logRecord in ListBACNetLogRecord)
                    {
                        // Each record is wrapped in LogRecordExportProperties, whose members
                        // supply the column values in header order.
                        var line = GetBACNetLogRecordLine(new LogRecordExportProperties(logRecord));
                        sw.WriteLine(line);
                    }
                    // The writer is still open at this point; Close in the finally block flushes
                    // any buffered lines only after this modal box is dismissed.
                    MessageBox.Show(DialogsText.TRENDLOG_CSVExport_WriteEdeFile, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                }
                catch (ArgumentException e)
                {
                     // The error is shown and swallowed, and any lines already written stay in the
                     // file.
                     MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }
                catch (IOException e)
                {
                     MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }
                finally
                {
                    // The culture is restored before closing, so the thread gets its culture back
                    // even if Close throws.
                    if (savedCulture != null) Thread.CurrentThread.CurrentCulture = savedCulture;
                    CloseStreamWriter(ref sw);
                }
            }
        }

        /// <summary>
        ///   Open StreamWriter
        /// </summary>
        /// <param name="fileName"> Name der Datei </param>
        /// <returns> StreamWriter </returns>
        private StreamWriter OpenStremWriter(string fileName)
        {
            StreamWriter sw = null;
            try
            {
                // This constructor creates the file or overwrites an existing one, using UTF-8
                // encoding.
                sw = new StreamWriter(fileName);
            }
            catch (Exception e)
            {
                 // Any exception, such as a missing directory, denied access or an invalid path,
                 // is reported here and turned into a null return.
                 MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
            }
            return sw;
        }

        /// <summary>
        ///   Close StreamWriter
        /// </summary>
        /// <param name="sw"> StreamWriter </param>
        private void CloseStreamWriter(ref StreamWriter sw)
        {
            // Close flushes the buffered lines to disk; an I/O error it raises is not caught here.
            if (sw != null)
            {
                sw.Close();
            }
        }

        /// <summary>
        ///   Header-Info von csv-Datei
        /// </summary>
        /// <returns> Header-String </returns>
        private static string GetHeaderLine()
        {
            // The column order here must match the append order in GetBACNetLogRecordLine: 12
            // columns joined by 11 semicolons, with no trailing separator.
            var line = new StringBuilder();
            line.Append("RecordType");
            line.Append(";");
            line.Append("Date");
            line.Append(";");
            line.Append("DayOfWeek");
            line.Append(";");
            line.Append("Time");
            line.Append(";");

            line.Append("InAlarm");
            line.Append(";");
            line.Append("Fault");
            line.Append(";");
            line.Append("Overridden");
            line.Append(";");
            line.Append("OutOfService");
            line.Append(";");
            line.Append("LogDisabled");
            line.Append(";");

            line.Append("LogBufferPurgedDisabled");
            line.Append(";");
            line.Append("LogInterrupted");
            line.Append(";");
            line.Append("LogDatum");
            return line.ToString();
        }

        /// <summary>
        ///   erzeugt ein LogRecord-Line-Eintrag im Format der csv-Datei
        /// </summary>
        /// <param name="logRecord"> LogRecordExportProperties </param>
        /// <returns> string </returns>
        private static string GetBACNetLogRecordLine(LogRecordExportProperties logRecord)
        {
            // Append formats values with the current thread culture, which WriteTrendlogBufferFile
            // has set to en-US by the time this runs.
            var line = new StringBuilder();
            line.Append(logRecord.RecordType);
            line.Append(";");
            line.Append(logRecord.DateStamp);
            line.Append(";");
            line.Append(logRecord.WeekDay);
            line.Append(";");
            line.Append(logRecord.TimeStamp);
            line.Append(";");

            // A nullable flag with a value becomes the upper-cased bool text, and no value gives
            // an empty field; for example, InAlarm true gives "TRUE" and null gives "".
            var temp = logRecord.InAlarm.HasValue ? logRecord.InAlarm.ToString().ToUpper() : String.Empty;
            line.Append(temp);

            line.Append(";");
            temp = logRecord.Fault.HasValue ? logRecord.Fault.ToString().ToUpper() : String.Empty;

            line.Append(temp);
            line.Append(";");
            temp = logRecord.Overridden.HasValue ? logRecord.Overridden.ToString().ToUpper() : String.Empty;
            line.Append(temp);

            line.Append(";");
            temp = logRecord.OutOfService.HasValue ? logRecord.OutOfService.ToString().ToUpper() : String.Empty;
            line.Append(temp);

            line.Append(";");
            // These three flags are plain bools. True always prints TRUE, while false prints FALSE
            // only for Status records and an empty field for any other record type; for example,
            // LogDisabled false on a non-Status record gives "".
            temp = logRecord.LogDisabled ? "TRUE" : logRecord.RecordType == eBACnetLogRecordType.Status ? "FALSE" : String.Empty;
            line.Append(temp);
            line.Append(";");
            temp = logRecord.LogBufferPurgedDisabled ? "TRUE" : logRecord.RecordType == eBACnetLogRecordType.Status ? "FALSE" : String.Empty;
            line.Append(temp);
            line.Append(";");
            temp = logRecord.LogInterrupted ? "TRUE" : logRecord.RecordType == eBACnetLogRecordType.Status ? "FALSE" : String.Empty;
            line.Append(temp);

            line.Append(";");
            // The final column carries no trailing semicolon, matching the header.
            line.Append(logRecord.LogDatum);
            return line.ToString();
        }

        /// <summary>
        ///   Zeile zeilenweise in Datei schreiben
        /// </summary>
        /// <param name="sw"> StreamWriter </param>
        /// <param name="row"> Zeile </param>
        private void WriteToFile(ref StreamWriter sw, string row)
        {
            // Errors are caught per line here and reported with the Hand icon, so a failing line
            // does not stop the caller from writing further lines.
            try
            {
                sw.WriteLine(row);
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                               MessageBoxImage.Hand);
            }
            catch (UnauthorizedAccessException e)
            {
                MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                               MessageBoxImage.Hand);
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message, Resources.ProductName, MessageBoxButton.OK,
                               MessageBoxImage.Hand);
            }
        }
    }
}
