/*
 * Provides static helpers used across the program: port-conflict checks against the operating
 * system's socket tables, directory creation and removal, opening a web address, and range checks
 * for calendar date fields. The conflict check first compares the given endpoint with
 * CurrentIpAddress and CurrentPort. It queries the active UDP listeners, TCP listeners and TCP
 * connections only when the endpoint differs from those. Each date check accepts a wildcard code
 * or otherwise tests one closed numeric range.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Linq;
using Microsoft.Win32;
using System.Diagnostics;

namespace SyveTor.Tools
{
    #region documentation
    /*
        This class will be used to implement helper functions which are regularly needed across different
        classes and code parts.
     */
    #endregion
    public static class HelpFunctions
    {
        /// <summary>
        /// Endpoint the program itself uses. Until it is assigned it holds 0 and null, so only a
        /// null address with port 0 counts as the program's own.
        /// </summary>
        public static uint CurrentPort { get; set; }
        public static string CurrentIpAddress { get; set; }

        private static bool CheckIfConnectionIsTheCurrentProgramConnection(string ipAddress, uint portNumber)
        {
            bool retVal = (ipAddress == HelpFunctions.CurrentIpAddress && portNumber == HelpFunctions.CurrentPort);

            return retVal;
        }

        /// <summary>
        /// Returns false at once when the endpoint is the program's own, so re-selecting the
        /// current settings is not reported as a clash. Otherwise the result says whether any
        /// listener or open connection occupies the endpoint.
        /// </summary>
        public static bool CheckIfConnectionIsAlreadyUsed(string ipAddress, uint portNumber)
        {
            bool retVal = false;
            bool isTestAgainstOwnApplication = CheckIfConnectionIsTheCurrentProgramConnection(ipAddress, portNumber);

            // test against own application if we are changing port settings not if we are checking device connections.
            // because it is valid to open a device on same port and e.g. ip address.
            if (!isTestAgainstOwnApplication)
            {
                retVal = CheckIfConnectionIsUsedByAnotherProgram(ipAddress, portNumber);
            }

            return retVal;
        }


        private static bool CheckIfConnectionIsUsedByAnotherProgram(string ipAddress, uint portNumber)
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

            bool hasUdpListener = CheckIfThereIsAnActiveUdpListener(ipAddress, portNumber, properties);
            bool hasTcpListener = CheckIfThereIsAnActiveTcpListener(ipAddress, portNumber, properties);

            // hasTcpConnection == open socket
            bool hasTcpConnection = CheckIfThereIsAnActiveTcpConnection(ipAddress, portNumber, properties);

            // A socket can only be opened if
            // - no TCP Listener on that address:port
            // - no UDP Listener on that address:port
            // - no open TCP connection (open socket) on that address:port
            return hasTcpListener || hasUdpListener || hasTcpConnection;
        }

        /// <summary>
        /// A listener matches either by exact address text or, when it is bound to the IPv4 or IPv6
        /// wildcard address, by any parseable address of the same family. For example, a listener
        /// on the IPv4 any-address matches every IPv4 string but no IPv6 one.
        /// </summary>
        private static bool IsListenerAddressMatch(IPAddress listenerAddress, string ipAddress)
        {
            if (string.CompareOrdinal(listenerAddress.ToString(), ipAddress) == 0)
            {
                return true;
            }

            IPAddress parsedAddress;
            return (listenerAddress.Equals(IPAddress.Any) || listenerAddress.Equals(IPAddress.IPv6Any)) &&
                IPAddress.TryParse(ipAddress, out parsedAddress) &&
                parsedAddress.AddressFamily == listenerAddress.AddressFamily;
        }

        private static bool CheckIfThereIsAnActiveUdpListener(string ipAddress, uint portNumber,
            IPGlobalProperties ipGlobalProperties)
        {
            IPEndPoint[] udpListeners = ipGlobalProperties.GetActiveUdpListeners();

            return udpListeners.Any(udpListener =>
                IsListenerAddressMatch(udpListener.Address, ipAddress) &&
                udpListener.Port == portNumber);
        }

        private static bool CheckIfThereIsAnActiveTcpListener(string ipAddress, uint portNumber,
            IPGlobalProperties ipGlobalProperties)
        {
            IPEndPoint[] tcpListeners = ipGlobalProperties.GetActiveTcpListeners();

            return tcpListeners.Any(tcpListener =>
                IsListenerAddressMatch(tcpListener.Address, ipAddress) &&
                tcpListener.Port == portNumber);
        }

        /// <summary>
        /// Unlike the listener checks, connections match only by the exact text of the local
        /// address, with no wildcard handling. The string must therefore have the form
        /// IPAddress.ToString produces.
        /// </summary>
        private static bool CheckIfThereIsAnActiveTcpConnection(string ipAddress, uint portNumber, 
            IPGlobalProperties ipGlobalProperties)
        {
            TcpConnectionInformation[] tcpConnections = ipGlobalProperties.GetActiveTcpConnections();

            return tcpConnections.Any(tcpConnection =>
                string.CompareOrdinal(tcpConnection.LocalEndPoint.Address.ToString(), ipAddress) == 0 &&
                tcpConnection.LocalEndPoint.Port == portNumber);
        }

        /// <summary>
        /// Returns true when the directory already exists or was created. On any exception it shows
        /// the error text in a message box and returns false.
        /// </summary>
        public static bool CreateDirectoryIfNotExist(string directory)
        {
            bool ret = true;
            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(String.Format("Verzeichnis konnte nicht angelegt werden! Fehler: {0}", 
                                                (ex.Message)));
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns false for a null or empty path and for any exception. Returns true when the
        /// directory never existed or was deleted. With recursive false, a directory that still has
        /// contents makes Directory.Delete throw, which also yields false.
        /// </summary>
        public static bool DeleteDirectoryIfExist(string directory, bool recursive = false)
        {
            if (String.IsNullOrEmpty(directory))
            {
                return false;
            }

            bool ret = true;
            try
            {
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, recursive);
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Tries three ways in turn and returns true at the first that starts a process without
        /// throwing. The first is the command registered for http under the current user, with %1
        /// replaced. The second is the address itself. The third is explorer.exe with the address
        /// in quotes. It returns false only if all three fail.
        /// </summary>
        internal static bool TryOpenUrl(string url)
        {
            // Double quotes become %22 so the address cannot close the quoting in the command
            // lines built below. The second attempt uses the unmodified url.
            string quotedSafeUrl = url != null ? url.Replace("\"", "%22") : null;

            try
            {
                var path = Registry
                    .GetValue(
                        @"HKEY_CURRENT_USER\Software\Classes\http\shell\open\command",
                        null, null) as string;
                if (!string.IsNullOrEmpty(path))
                {
                    var browser = path.Replace("%1", quotedSafeUrl);
                    Process.Start(browser);
                    return true;
                }
            }
            catch { }

            try
            {
                Process.Start(url);
                return true;
            }
            catch { }

            try
            {
                var commandLineUrl = "\"" + quotedSafeUrl + "\"";
                Process.Start("explorer.exe", commandLineUrl);
                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Accepts 255, the wildcard shown as * in the calendar editor, and 1 to 34. This matches
        /// the editor's day list: days 1 to 31 plus entries 32 to 34.
        /// </summary>
        public static bool CheckIfDayIsValid(int day)
        {
            bool ret = false;

            if (day == 255)
            {
                ret = true;
            }
            else
            {
                ret = !(day < 1 || day > 34);
            }

            return ret;
        }

        /// <summary>
        /// Follows the day check's pattern: 255 or 1 to 14, matching the editor's month list, where
        /// 13 and 14 follow the twelve months.
        /// </summary>
        public static bool CheckIfMonthIsValid(int month)
        {
            bool ret = false;

            if (month == 255)
            {
                ret = true;
            }
            else
            {
                ret = !(month < 1 || month > 14);
            }

            return ret;
        }

        /// <summary>
        /// Accepts two wildcard codes, 65535 and -1; -1 is what the calendar editor makes of an
        /// entered *. Otherwise years 0 to 9999 pass, so the editor's -99 for unparseable text
        /// fails.
        /// </summary>
        public static bool CheckIfYearIsValid(int year)
        {
            bool ret = false;

            if (year == 65535 || year == -1)
            {
                ret = true;
            }
            else
            {
                ret = !(year < 0 || year > 9999);
            }

            return ret;
        }

        public static bool CheckIfDayOfWeekIsValid(int dayOfWeek)
        {
            bool ret = false;

            if (dayOfWeek == 255)
            {
                ret = true;
            }
            else
            {
                ret = !(dayOfWeek < 1 || dayOfWeek > 7);
            }

            return ret;
        }

        public static bool CheckIfWeekOfMonthIsValid(int weekOfMonth)
        {
            bool ret = false;

            if (weekOfMonth == 255)
            {
                ret = true;
            }
            else
            {
                ret = !(weekOfMonth < 1 || weekOfMonth > 6);
            }

            return ret;
        }
    }
}
