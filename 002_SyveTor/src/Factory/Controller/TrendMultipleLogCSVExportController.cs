/*
 * Exports BACnet log-multiple records to a semicolon-separated file. The caller takes the save
 * dialog from GetSaveFileDialog, sets ListBACNetLogMultipleRecord and ExtensionColumnCntr, and
 * then calls WriteTrendlogBufferFile with the chosen path. The header has eight fixed columns plus
 * ExtensionColumnCntr numbered data columns. Each record is wrapped in
 * LogMultipleRecordExportProperties and becomes one row, formatted under the en-US culture.
 * Argument and IO errors while writing are shown in message boxes rather than rethrown.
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
    public class TrendMultipleLogCSVExportController
    {
        /// <summary>
        /// Must be assigned before export. An empty list produces a file with only the header line.
        /// </summary>
        public List<BACnetLogMultipleRecord> ListBACNetLogMultipleRecord { get; set; }

        /// <summary>
        /// Sets how many Logdatum columns the header gets. Rows still write every LogDataList
        /// entry, so a record with more entries than this has trailing cells with no header. Zero
        /// or a negative value adds no extra columns.
        /// </summary>
        public int ExtensionColumnCntr { get; set; }

        public Forms.SaveFileDialog GetSaveFileDialog()
        {
            var dialog = new Forms.SaveFileDialog
            {
                Title = DialogsText.TREND_MULTIPLE_LOG_CSVExport_WriteEdeFileToDisk_CSV,
                Filter = DialogsText.TREND_MULTIPLE_LOG_CSVExport_StartImport_CSV_Dateien
            };
            return dialog;
        }

        public void WriteTrendlogBufferFile(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            CultureInfo originalCultureInfo = null;
            // Null when opening the file failed and the error was already shown; nothing is
            // written in that case.
            StreamWriter sw = OpenStremWriter(fileName);

            if(sw != null)
            {
                try
                {
                    // The header goes first, in the current culture. Only the record rows are
                    // formatted under en-US, and the old culture is restored in finally.
                    sw.WriteLine(GetHeaderLine());                    
                    var newCultureInfo = new CultureInfo("en-US");
                    originalCultureInfo = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = newCultureInfo;
                    foreach (var logRecord in ListBACNetLogMultipleRecord)
                    {
                        var testEPICsProperties = new LogMultipleRecordExportProperties(logRecord);
                        string row = GetBACNetLogMultipleRecordLine(testEPICsProperties);
                        sw.WriteLine(row);
                    }
                    MessageBox.Show(DialogsText.TREND_MULTIPLE_LOG_CSVExport_WriteEdeFile, Resources.ProductName, MessageBoxButton.OK,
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
                    // Restored only if the switch took place; an exception while writing the
                    // header leaves originalCultureInfo null.
                    if (originalCultureInfo != null)
                    {
                        Thread.CurrentThread.CurrentCulture = originalCultureInfo;
                    }
                    // Closing flushes the rows to disk on every path out of the try block.
                    CloseStreamWriter(ref sw);                    
                }
            }
        }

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
        /// Not static, because the column count comes from ExtensionColumnCntr. For example, with
        /// ExtensionColumnCntr set to 2 the header ends with ;TimeChange;Logdatum-1;Logdatum-2.
        /// </summary>
        private string GetHeaderLine()
        {
            var sb = new StringBuilder();
            sb.Append("RecordType");
            sb.Append(";");
            sb.Append("Date");
            sb.Append(";");
            sb.Append("DayOfWeek");
            sb.Append(";");
            sb.Append("Time");
            sb.Append(";");
            sb.Append("LogDisabled");
            sb.Append(";");
            sb.Append("LogBufferPurgedDisabled");
            sb.Append(";");
            sb.Append("LogInterrupted");
            sb.Append(";");
            sb.Append("TimeChange");
            // The loop starts at 1, so the data column names are 1-based.
            for(int i = 1; i <= ExtensionColumnCntr; i++)
            {
                sb.Append(";");
                sb.Append("Logdatum-" + i);                
            }
            return sb.ToString();
        }
        
        // row <-- logstring
        private static string GetBACNetLogMultipleRecordLine(LogMultipleRecordExportProperties logRecord)
        {
            // Fields are joined with semicolons in the same order as the header columns.
            var sb = new StringBuilder();
            sb.Append(logRecord.RecordType);
            sb.Append(";");
            sb.Append(logRecord.DateStamp);
            sb.Append(";");
            sb.Append(logRecord.WeekDay);
            sb.Append(";");
            sb.Append(logRecord.TimeStamp);
            sb.Append(";");

            string s;            

            // Flag cells hold TRUE when the flag is set, FALSE when it is clear on a LogData
            // record, and an empty string when it is clear on any other record type. For example,
            // a non-LogData record with LogDisabled false gets an empty cell, while a LogData
            // record gets FALSE.
            s = logRecord.LogDisabled ? "TRUE" :
                logRecord.RecordType == eBACnetLogMultipleRecordType.LogData ? "FALSE" : string.Empty;
            sb.Append(s);            
            sb.Append(";");

            s = logRecord.LogBufferPurgedDisabled ? "TRUE" :
                logRecord.RecordType == eBACnetLogMultipleRecordType.LogData ? "FALSE" : string.Empty;
            sb.Append(s);            
            sb.Append(";");

            s = logRecord.LogInterrupted ? "TRUE" :
                logRecord.RecordType == eBACnetLogMultipleRecordType.LogData ? "FALSE" : string.Empty;
            sb.Append(s);
            sb.Append(";");

            // TimeChange is appended as it is, without the TRUE/FALSE mapping used for the flags.
            sb.Append(logRecord.TimeChange);
            // Writes one cell per log datum. The count comes from the record itself, not from
            // ExtensionColumnCntr.
            foreach(var s1 in logRecord.LogDataList)
            {
                sb.Append(";");
                sb.Append(s1);
            }

            return sb.ToString();
        }
    }
}
