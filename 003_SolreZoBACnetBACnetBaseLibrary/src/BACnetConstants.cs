using System;
using System.IO;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// BACnet constants. Some constants are determinated during runtime by calling Init method.
    /// </summary>
    public static class BACnetConstants
    {
        /// <summary>
        /// These defaults hold until Init replaces them.
        /// </summary>
        private static UInt32 _BACNET_MAX_MAC_ADDRESS = 8;

        /// <summary>
        /// The value of Bacnet max mac address.
        /// </summary>
        public static UInt32 BACnet_MAX_MAC_ADDRESS
        {
            get { return BACnetConstants._BACNET_MAX_MAC_ADDRESS; }
        }

        private static UInt32 _MAX_MAC_IP = 6;
        
        /// <summary>
        /// The value of BACnet max mac ip.
        /// </summary>
        public static UInt32 BACnet_MAX_MAC_IP
        {
            get { return BACnetConstants._MAX_MAC_IP; }
        }

        private static UInt32 _MAX_MAC_ETHER = 6;
        
        /// <summary>
        /// The value of BACnet max mac ether.
        /// </summary>
        public static UInt32 BACnet_MAX_MAC_ETHER
        {
            get { return BACnetConstants._MAX_MAC_ETHER; }
        }

        private static UInt32 _MAX_MAC_PTP = 1;
        
        /// <summary>
        /// The value of BACnet max mac ptp.
        /// </summary>
        public static UInt32 BACnet_MAX_MAC_PTP
        {
            get { return BACnetConstants._MAX_MAC_PTP; }
        }

        /// <summary>
        /// 4194303 is 0x3FFFFF, the largest value that fits in 22 bits, the width of a BACnet
        /// object instance number.
        /// </summary>
        private static UInt32 _MAX_DEVICE_INST = 4194303;

        /// <summary>
        /// The value of BACnet max device inst.
        /// </summary>
        public static UInt32 BACnet_MAX_DEVICE_INST
        {
            get { return BACnetConstants._MAX_DEVICE_INST; }
        }

        private static UInt32 _MIN_DEVICE_INST = 0;

        /// <summary>
        /// The value of BACnet min device number.
        /// </summary>
        public static UInt32 BACnet_MIN_DEVICE_INST
        {
            get { return BACnetConstants._MIN_DEVICE_INST; }
        }

        /// <summary>
        /// Defaults to -1 before Init; every int value below has no initializer and stays 0 until
        /// Init sets it.
        /// </summary>
        private static int _arrayVoidIndex = -1;
        
        /// <summary>
        /// The value of BACnet array void index.
        /// </summary> 
        public static int ArrayVoidIndex
        {
            get { return BACnetConstants._arrayVoidIndex; }
        }

        private static int _arrayCount;

        /// <summary>
        /// The value of BACnet array count.
        /// </summary>
        public static int ArrayCount
        {
            get { return BACnetConstants._arrayCount; }
        }

        private static int _entireArray;

        /// <summary>
        /// The value of BACnet entire array.
        /// </summary>
        public static int EntireArray
        {
            get { return BACnetConstants._entireArray; }
        }

        private static int _unspecifiedYear;

        /// <summary>
        /// The unspecified year.
        /// </summary>
        public static int UnspecifiedYear
        {
            get { return BACnetConstants._unspecifiedYear; }
        }

        private static int _unspecifiedDayOfMonth;

        /// <summary>
        /// The value of unspecified day of month.
        /// </summary>
        public static int UnspecifiedDayOfMonth
        {
            get { return BACnetConstants._unspecifiedDayOfMonth; }
        }

        private static int _lastDayOfMonth;

        /// <summary>
        /// The value of last day of month.
        /// </summary>
        public static int LastDayOfMonth
        {
            get { return BACnetConstants._lastDayOfMonth; }
        }

        private static int _oddDayOfMonth;

        /// <summary>
        /// The value of odd day of month.
        /// </summary>
        public static int OddDayOfMonth
        {
            get { return BACnetConstants._oddDayOfMonth; }
        }

        private static int _evenDayOfMonth;

        /// <summary>
        /// The value of even day of month.
        /// </summary>
        public static int EvenDayOfMonth
        {
            get { return BACnetConstants._evenDayOfMonth; }
        }

        private static int _unspecifiedHour;

        /// <summary>
        /// The value of unspecified hour.
        /// </summary>
        public static int UnspecifiedHour
        {
            get { return BACnetConstants._unspecifiedHour; }
        }

        private static int _unspecifiedMinute;

        /// <summary>
        /// The value of unspecified minute.
        /// </summary>
        public static int UnspecifiedMinute
        {
            get { return BACnetConstants._unspecifiedMinute; }
        }

        private static int _unspecifiedSecond;

        /// <summary>
        /// The value of unspecified second.
        /// </summary>
        public static int UnspecifiedSecond
        {
            get { return BACnetConstants._unspecifiedSecond; }
        }

        private static int _unspecifiedHundredths;

        /// <summary>
        /// The value of unspecified hundredths.
        /// </summary>
        public static int UnspecifiedHundredths
        {
            get { return BACnetConstants._unspecifiedHundredths; }
        }

        /// <summary>
        /// Built with CRLF line endings; udp_port 47808 is 0xBAC0, the standard BACnet/IP UDP port.
        /// </summary>
        private static string _standardIni = "\r\n" +
            
            "[general]\r\n"+
            "cnt_data_link = 1\r\n"+
            "max_msg_req = 100\r\n"+
            "\r\n"+
            "[data_link 1]\r\n"+
            "port_id     = 1\r\n"+
            "type        = ip\r\n"+
            "lan_name    = 0.0.0.0\r\n"+
            "net_number  = 1112\r\n"+
            "udp_port    = 47808\r\n"+
            "max_msg_req = 50\r\n";

        /// <summary>
        /// The configuration file.
        /// </summary>
        public static string StandardIni
        {
            get { return BACnetConstants._standardIni; }
        }

        /// <summary>
        /// Create a temp file and fill with a default values.
        /// </summary>
        /// <returns></returns>
        public static string GetStandardIniFile()
        {
            string fileName = null;
            try
            {
                // GetTempFileName creates an empty file with a unique name, and AppendAllText
                // writes into that same file. The file is not deleted here; the caller owns it.
                fileName = Path.GetTempFileName();
                File.AppendAllText(fileName, BACnetConstants.StandardIni);
            }
            catch (UnauthorizedAccessException)
            {
                // These exceptions reach the caller unchanged, as does any other.
                throw;
            }
            catch (System.Security.SecurityException)
            {
                throw;
            }
            catch (System.IO.IOException)
            {
                throw;
            }
            return fileName;
        }


        /// <summary>
        /// Initialize constant that are needed run time determinated.
        /// </summary>
        /// <param name="maxMacAddress"></param>
        /// <param name="maxMacIp"></param>
        /// <param name="maxMacEther"></param>
        /// <param name="maxMacPtp"></param>
        /// <param name="maxDeviceInst"></param>
        /// <param name="minDeviceInst"></param>
        /// <param name="arrayVoidIndex"></param>
        /// <param name="arrayCount"></param>
        /// <param name="entireArray"></param>
        /// <param name="unspecYear"></param>
        /// <param name="unspecDayOfMonth"></param>
        /// <param name="lastDayOfMonth"></param>
        /// <param name="oddDayOfMonth"></param>
        /// <param name="evenDayOfMonth"></param>
        /// <param name="unspecHour"></param>
        /// <param name="unspecMinute"></param>
        /// <param name="unspecSecond"></param>
        /// <param name="unspecHundredths"></param>
        public static void Init( UInt32 maxMacAddress, UInt32 maxMacIp, UInt32 maxMacEther, UInt32 maxMacPtp, UInt32 maxDeviceInst, UInt32 minDeviceInst, int arrayVoidIndex, int arrayCount, int entireArray, int unspecYear, int unspecDayOfMonth, int lastDayOfMonth, int oddDayOfMonth, int evenDayOfMonth, int unspecHour, int unspecMinute, int unspecSecond, int unspecHundredths )
        {
            // Every value is replaced in one call and none is checked, so a minimum above the
            // maximum, for example, is stored as given.
            _BACNET_MAX_MAC_ADDRESS = maxMacAddress;
            _MAX_MAC_IP = maxMacIp;
            _MAX_MAC_ETHER = maxMacEther;
            _MAX_MAC_PTP = maxMacPtp;
            _MAX_DEVICE_INST = maxDeviceInst;
            _MIN_DEVICE_INST = minDeviceInst;
            _arrayVoidIndex = arrayVoidIndex;
            _arrayCount = arrayCount;
            _entireArray = entireArray;
            _unspecifiedYear = unspecYear;
            _unspecifiedDayOfMonth = unspecDayOfMonth;
            _lastDayOfMonth = lastDayOfMonth;
            _oddDayOfMonth=oddDayOfMonth;
            _evenDayOfMonth=evenDayOfMonth;
            _unspecifiedHour=unspecHour;
            _unspecifiedMinute=unspecMinute;
            _unspecifiedSecond=unspecSecond;
            _unspecifiedHundredths=unspecHundredths;
        }
        
    }
}
