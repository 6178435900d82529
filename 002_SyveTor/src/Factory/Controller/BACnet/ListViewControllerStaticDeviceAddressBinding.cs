/*
 * Keeps the list of static BACnet device address bindings shown in a data grid, and converts that
 * list to and from XML and into device instances with raw addresses. The constructor stores the
 * project and builds the six grid column definitions. The private StaticDeviceAddressBindings view
 * casts the base class's items to BacNetStaticDeviceAddressBinding and is the source for saving,
 * for the instance-number list and for address conversion. Loading parses XML child elements and
 * adds each valid one through AddListViewItem. Removal works on the visible rows under the base
 * class's LockRefresh lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.Model;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Xml.Linq;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Globalization;
using System.Xml.XPath;

namespace SyveTor.Factory.Controller.BACnet
{
    public class ListViewControllerStaticDeviceAddressBinding : ListViewController
    {

        /// <summary>
        /// These names key the ColumnDefinitions entries. InstNumber, NetNumber and Comment also
        /// serve as grid binding paths. NetNumber and Comment are also the XML attribute names used
        /// when saving and loading, so renaming them changes the file format.
        /// </summary>
        private const string ColumnNameIsSelected = "IsSelected";
        private const string ColumnNameInstNumber = "InstNumber";
        private const string ColumnNameIpAddr = "IpAddr";
        private const string ColumnNameMacAddr = "MacAddr";
        private const string ColumnNameNet = "NetNumber";
        private const string ColumnNameComment = "Comment";

        /// <summary>
        /// Columns are defined once, here. The grid layout is fixed for the life of the controller.
        /// </summary>
        public ListViewControllerStaticDeviceAddressBinding(Project currentProject)
        {
            CurrentProject = currentProject;
            InitColumnDefinitions();
        }

        /// <summary>
        /// Instance numbers are returned in the current item order, duplicates included, as a new
        /// list on each call.
        /// </summary>
        public List<uint> InstNumbers
        {
            get { return StaticDeviceAddressBindings.Select(item => item.InstNumber).ToList(); }
        }

        /// <summary>
        /// The ToList call takes a snapshot. Callers that loop over it are not walking the base
        /// collection itself. Any item that is not a BacNetStaticDeviceAddressBinding makes the
        /// Cast throw InvalidCastException when the sequence is read.
        /// </summary>
        private IEnumerable<BacNetStaticDeviceAddressBinding> StaticDeviceAddressBindings
        {
            get { return ListViewItems.Cast<BacNetStaticDeviceAddressBinding>().ToList();}
        }

        /// <summary>
        /// The wrapper element and each child share the name StaticDeviceAddressBinding.
        /// LoadStaticDeviceAddressBindingListEntries selects children by that same name, so this
        /// output reads back directly.
        /// </summary>
        public XElement SaveStaticDeviceAddressBindingListEntries()
        {
            var element = new XElement("StaticDeviceAddressBinding");
            foreach (var item in StaticDeviceAddressBindings)
                if(item!=null)
                    element.Add(new XElement("StaticDeviceAddressBinding", 
                        new XAttribute("InstanceNumber", item.InstNumber),
                        new XAttribute("IpAddress", item.IpAddress),
                        new XAttribute("MacAddress", item.MacAddress),
                        new XAttribute(ColumnNameNet, item.NetNumber),
                        new XAttribute(ColumnNameComment, item.Comment)));
            return element;
        }

        /// <summary>
        /// Each binding's MAC text is treated as consecutive hex byte pairs. For example,
        /// "C0A8010ABAC0" gives bytes C0 A8 01 0A BA C0 with len 6, in a 12-byte buffer whose
        /// unused tail stays zero.
        /// </summary>
        public List<BACnetDeviceInstance> StaticallyBoundDevices()
        {
            var result = new List<BACnetDeviceInstance>();

            foreach(var d in StaticDeviceAddressBindings)
            {
                // Mac verarbeiten
                var macAddress = d.MacAddress.Trim();
                // Integer division by two drops an odd trailing digit. "ABC" becomes one byte,
                // 0xAB, with len 1.
                var cntMac = macAddress.Length;
                var mac = new byte[12];
                for (var i = 0; i < cntMac / 2; i++)
                    mac[i] = byte.Parse(macAddress.Substring(i * 2, 2), NumberStyles.HexNumber);
                // len holds the number of parsed bytes rather than the buffer size, so readers of
                // adr should only use the first len bytes.
                BACnetAddress addr = new BACnetAddress()
                {
                    adr = mac,
                    len = (byte)(cntMac/2),
                    net = d.NetNumber
                };
                var item = new BACnetDeviceInstance() { 
                    InstNumber = d.InstNumber, 
                    Addr = addr
                };
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Bad entries are dropped silently, with no error reported. An element is skipped when any
        /// of the five attributes is missing, when InstanceNumber is not a uint, or when NetNumber
        /// is not a ushort (for example 70000 fails).
        /// </summary>
        public void LoadStaticDeviceAddressBindingListEntries(XElement xListNode )
        {
            // The XPath is relative, so xListNode must be the wrapper element produced by
            // SaveStaticDeviceAddressBindingListEntries and not the document root.
            IEnumerable<XElement> elements = xListNode.XPathSelectElements("StaticDeviceAddressBinding");
            foreach (var element in elements)
            {
                var xInstanceNumber = element.Attribute("InstanceNumber");
                var xIpAddress = element.Attribute("IpAddress");
                var xMacAddress = element.Attribute("MacAddress");
                var xNet = element.Attribute(ColumnNameNet);
                var xComment = element.Attribute("Comment");
                
                if (xInstanceNumber != null && uint.TryParse(xInstanceNumber.Value, out var instNumber) &&
                    xIpAddress  != null &&
                    xMacAddress != null &&
                    xNet!= null && ushort.TryParse(xNet.Value, out var net) &&
                    xComment != null 
                    )
                {
                    // The IP, MAC and comment strings are taken as they are, with no format check.
                    // A MAC that is not hex only fails later, in StaticallyBoundDevices.
                    var ipAddress = xIpAddress.Value;
                    var macAddress = xMacAddress.Value;
                    var comment = xComment.Value;
                    var item = new BacNetStaticDeviceAddressBinding(instNumber, net, macAddress, ipAddress, comment);
                    AddListViewItem(item, true);
                }
            }
        }

        /// <summary>
        /// DisplayIndex runs 0 to 5 in the order the columns are added: selection, BACnet ID,
        /// network, MAC, IP, comment. Only the selection column is editable. Only the network, MAC,
        /// IP and comment columns can be sorted and act as search keys.
        /// </summary>
        private void InitColumnDefinitions()
        {
            var index = 0;
            // The selection column has no BindingPath. It is a template column whose filter works
            // as a checkbox.
            var column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameIsSelected,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Width = 20,
                CanUserResize = false,
                DisplayIndex = index++,
                CanUserReorder = false,
                IsReadOnly = false, // um Ansicht zu ändern muss es doch aktiv sein
                CanUserSort = false,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

            column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameInstNumber,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.BACnet_ID,
                Width = 75,
                CanUserResize = false,
                DisplayIndex = index++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = false,
                IsActiveFilter = true,
                BindingPath = ColumnNameInstNumber,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

            column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameNet,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NetNumber,
                Width = 90,
                CanUserResize = true,
                DisplayIndex = index++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameNet,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

            // The MAC and IP columns bind to the item properties MacAddress and IpAddress, which
            // differ from their column names.
            column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameMacAddr,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.Mac_Address,
                Width = 120,
                CanUserResize = true,
                DisplayIndex = index++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = "MacAddress",
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

            column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameIpAddr,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.IpAddressCaption,
                Width = 120,
                CanUserResize = true,
                DisplayIndex = index++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = "IpAddress",
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

            // The last column uses index without incrementing it, which gives it DisplayIndex 5.
            column = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameComment,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.Comment,
                Width = 300,
                CanUserResize = true,
                DisplayIndex = index,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameComment,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            ColumnDefinitions.Add(column.ColumnName, column);

        }

        /// <summary>
        /// The project is set only in the constructor.
        /// </summary>
        public Project CurrentProject { get; private set; }

        protected bool IsLoaded { get; set; }

        /// <summary>
        /// Only visible rows are checked. Rows hidden by a filter stay in the list even if they are
        /// marked selected.
        /// </summary>
        public void RemoveSelectedItems()
        {
            lock (LockRefresh)
            {
                // Removal runs over a separate snapshot list, so calling RemoveListViewItem inside
                // the loop does not change the sequence being iterated.
                var rows = VisibleListViewItems.Cast<BacNetStaticDeviceAddressBinding>().ToList();
                for (var i = rows.Count - 1; i >= 0; i--)
                {
                    var row = rows[i];
                    if (row.IsSelected)
                        RemoveListViewItem(row);
                }
            }
        }
    }

}
