/*
 * Turns typed "a.b.c.d:port" text into a BACnet address, builds a device model aimed at it, and
 * starts reading its properties. Callers must call ProcessIpInput first and get true back, since
 * it sets BacNetDevice, which the three checks afterwards read. A failure never throws out of
 * ProcessIpInput: the message callback gets a dialog text and the method returns false.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;
using System.Collections.Generic;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Factory.Controller
{
    public class DetailViewControllerEditSearchByIpAddress
    {
        public DeviceList DeviceList { get; set; }
        public Project CurrentProject { get; set; }
        public Model.BACnet.BACnetDevice BacNetDevice;

        public DetailViewControllerEditSearchByIpAddress(DeviceList deviceList, Project currentProject)
        {
            this.DeviceList = deviceList;           
            this.CurrentProject = currentProject;
        }

        public bool ProcessIpInput(string ipAddress, System.Action onDidFinishedReadingPropertiesAction, System.Action<string> message)
        {
            if (!BACnetObjectFactory.IsConnected)
            {
                message(DialogsText.EditSearchByIpAddress_UpdateDeviceList);
                return false;
            }

            // Only the first six bytes get values (four address octets, then two port bytes), and
            // the address length below is 6.
            byte[] macAddress = new byte[12];

            #region [getting and parsing mac address]

            string[] addr;
            string[] ip;
            string port;
            int tmp;
            try
            {
                addr = ipAddress.Split(':');
                if (addr.Length != 2) { message(DialogsText.EditSearchByIpAddress_WrongInputIp); return false; }

                ip = addr[0].Split('.');
                if (ip.Length != 4) { message(DialogsText.EditSearchByIpAddress_WrongInputIp); return false; }

                port = addr[1];

                // Convert.ToByte rejects octets outside 0 to 255, e.g. "300", which ends in the
                // catch below.
                for (int i = 0; i < 4; i++)
                {
                    macAddress[i] = Convert.ToByte(ip[i]);
                }

                int.TryParse(port, out tmp);
                // Port goes high byte first: for 47808, 47808 / 256 = 186 and 47808 - 186 * 256 =
                // 192, giving bytes 186, 192.
                macAddress[4] = Convert.ToByte(tmp / 256);
                macAddress[5] = Convert.ToByte(tmp - (tmp / 256) * 256);
            }
            catch
            {
                // Reached when Convert.ToByte fails, such as a non-numeric octet or a port above
                // 65535.
                message(DialogsText.EditSearchByIpAddress_WrongInputIp);
                return false;
            }
            #endregion
            //The Mac-address behind stays longer than 6 bytes. rest is just zeros
            BACnetAddress bacaddr = new BACnetAddress() { adr = macAddress, len = 6, net = 0 };
            var deviceInstance = new BACnetDeviceInstance() { InstNumber = 4194303, Addr = bacaddr };
            this.BacNetDevice = new Model.BACnet.BACnetDevice(deviceInstance, this.CurrentProject);
                        
            this.BacNetDevice.ReadPropertiesForDeviceList();
            // The handler added here is what tells the caller the read has finished, so
            // DeviceFound and the list checks should wait until then.
            this.BacNetDevice.DidFinishedReadingPropertiesAction += onDidFinishedReadingPropertiesAction;

            return true;
        }

        public bool DeviceFound()
        {
            // A DeviceName value that is still null after the read means no device answered at
            // that address.
            return this.BacNetDevice.DeviceName.Value != null;
        }

        public bool AlreadyInDeviceList()
        {
            if (this.DeviceList != null)
            {
                // Matches on instance number alone, so the same device at another address still
                // counts as present.
                return this.DeviceList.Select(dd => dd.InstNumber).Contains(this.BacNetDevice.InstNumber);
            }
            else
            {
                return false;
            }
        }

        public bool AlreadyInStaticList()
        {
            return CurrentProject.StaticDeviceAddressBindingController.InstNumbers.Contains((uint)this.BacNetDevice.InstNumber);           
        }
    }
}
