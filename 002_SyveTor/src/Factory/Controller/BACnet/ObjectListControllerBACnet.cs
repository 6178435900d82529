/*
 * Drives the object list of one selected BACnet device in the main window. It holds the device's
 * objects, derives two filtered views of them, builds the detail view for a chosen object and
 * forwards objects to the quick view. The unfiltered objects live in _objectList. ObjectList
 * applies the grid filters in FilterDict (only while UseFilter is set) plus the detail search
 * words, and ObjectListNavigation runs the navigation search words over that result, so the
 * filters stack. Column order, column widths and filters are read from the project's BACnet
 * protocol settings in the constructor, and later width or order changes are saved back through
 * the project. VerifyObjectSelectionChanging decides whether a new selection may go ahead and
 * swaps the control shown in the details grid, while quick view additions and removals run on
 * BackgroundWorker threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using SyveTor.Tools.ObservableCollectionMt;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;


namespace SyveTor.Factory.Controller.BACnet
{

    /// <summary>
    /// Every list refresh in this class works by calling NotifyPropertyChanged with a property
    /// name. The getters of ObjectList and ObjectListNavigation recompute their results on each
    /// read rather than caching them, so announcing their names is what makes bindings reapply the
    /// current filters and search words.
    /// </summary>
    public class ObjectListControllerBACnet : ObjectListController
    {

        #region Private Members

        /// <summary>
        /// Free text from the detail search box. ObjectList splits it on single spaces and requires
        /// every word to match some search-enabled field. It starts as string.Empty and
        /// ResetFilterCriteria sets it back to that.
        /// </summary>
        private string _searchStringDetailView;
        /// <summary>
        /// Free text from the navigation search box. Only ObjectListNavigation reads it, and it
        /// applies the words on top of whatever ObjectList already returns.
        /// </summary>
        private string _searchStringNavigationView;
        /// <summary>
        /// BACnet instance of the selected device, captured once in the constructor. It is passed
        /// to most of the detail view controllers built in VerifyObjectSelectionChanging.
        /// </summary>
        private readonly BACnetDeviceInstance _devInstance;
        /// <summary>
        /// Controller of the device whose objects are listed. It supplies the device detail view,
        /// the object id list for several detail views, the identity data sent with quick view
        /// requests, and the values RefreshValues copies into the Device row.
        /// </summary>
        private readonly DeviceViewControllerBACnet _selectedDevice;
        /// <summary>
        /// Public field copied from the device's InstNumber at construction and never reassigned in
        /// this class, unlike the Device row that RefreshValues updates.
        /// </summary>
        public int DeviceInstanceNumber;
        private ObjectListDisplayValues _selectedObject;
        private readonly Project _currentProject;
        /// <summary>
        /// Grid filters keyed by field name, such as "ObjectName" or "StatusFault". ObjectList
        /// looks up each key it knows, and a key that is absent means that filter is skipped.
        /// </summary>
        private Dictionary<string, GridFilter> _filterDict;
        /// <summary>
        /// Column widths keyed by column name, loaded by InitColumnWidth from settings with the
        /// column-width prefix.
        /// </summary>
        private Dictionary<string, double> _objectGridColumnWidth;
        /// <summary>
        /// Column names keyed by display position, loaded by InitColumnOrder from settings with the
        /// column-order prefix.
        /// </summary>
        private Dictionary<int, string> _objectGridColumnOrder;
        /// <summary>
        /// Complete, unfiltered object list. ObjectList returns this very instance only when no
        /// filter or search applies; otherwise it returns a new filtered collection.
        /// </summary>
        private ObservableCollectionMt<ObjectListDisplayValues> _objectList;


        #endregion
        #region Constructor

        /// <summary>
        /// ObjectList is assigned first, through its setter, so _objectList is not null once the
        /// constructor ends. The three Init calls read only the project's protocol settings and do
        /// not depend on one another, but they all need _currentProject, which is set above them.
        /// </summary>
        public ObjectListControllerBACnet(MainWindow mainWindow, Project currentProject, DeviceViewControllerBACnet selectedDevice)
            : base()
        {
            ObjectList = new ObservableCollectionMt<ObjectListDisplayValues>();
            MainWindow = mainWindow;
            _currentProject = currentProject;
            _selectedDevice = selectedDevice;
            _devInstance = _selectedDevice.Instance;
            _searchStringDetailView = string.Empty;
            _searchStringNavigationView = string.Empty;
            DeviceInstanceNumber = selectedDevice.InstNumber;

            InitColumnOrder();
            InitColumnWidth();
            InitFilters();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Counts ObjectListNavigation, so the number reflects both searches and any active grid
        /// filters. Each read rebuilds the filtered lists from scratch.
        /// </summary>
        public int NumberOfObjects
        {
            get { return ObjectListNavigation.Count; }
        }

        /// <summary>
        /// Clears the detail search text and replaces every filter with an inactive, empty one
        /// under the same key, so the set of keys loaded by InitFilters is kept. The navigation
        /// search text is left as it is. Assigning FilterDict raises its own change event, but no
        /// ObjectList notification is raised here, so the lists are recomputed only on a later
        /// notification.
        /// </summary>
        public void ResetFilterCriteria()
        {
            _searchStringDetailView = string.Empty;
            var newDict = new Dictionary<string, GridFilter>();
            foreach (var filterDictKeyValuePair in FilterDict)
            {
                var gridFilter = new GridFilter { FilterValue = "", IsActive = false };
                newDict.Add(filterDictKeyValuePair.Key, gridFilter);
            }
            FilterDict = newDict;
        }

        /// <summary>
        /// Builds the search tooltip from a resource heading followed by the caption of each
        /// search-enabled field. A setting counts when its key contains ISSEARCHKEY and its value
        /// is TRUE, both compared without case. The part of the key after the last dot is mapped
        /// through GetHeaderCaption. Example: keys ending in ".ObjectName" and ".Description", both
        /// set to true, yield the heading, the name caption, a separator, the description caption
        /// and a trailing separator.
        /// </summary>
        public string SearchControlToolTip
        {
            get
            {
                var message = ProtocolSettings.Where(protSetting => protSetting.Key.ToUpperInvariant().Contains("ISSEARCHKEY"))
                                              .Where(protSetting => protSetting.Value.ToUpperInvariant() == "TRUE")
                                              .Aggregate(Resources.ObjectListControllerBACnet_SearchControlToolTip_Suche_nach_Objekten__bei_denen_der_Suchbegriff_in_einem_der_folgenden_Felder_vorkommt__, (current, protSetting) => current + (GetHeaderCaption(protSetting.Key.Substring(protSetting.Key.LastIndexOf(".", StringComparison.Ordinal) + 1)) + Resources.CommaWhitespace));
                // Removes the separator after the last field. Substring cuts exactly two
                // characters, so this step relies on Resources.CommaWhitespace being two
                // characters long.
                if (message.EndsWith(Resources.CommaWhitespace))
                {
                    message = message.Substring(0, message.Length - 2);
                }
                return message;
            }
        }

        /// <summary>
        /// Looked up again on every read, which includes once per search word and object inside the
        /// search loops of both list getters.
        /// </summary>
        public Dictionary<string, string> ProtocolSettings
        {
            get
            {
                Dictionary<string, string> protocolSettings;
                // Is empty when the project has no BACnet entry, and the search loops iterate
                // this value.
                _currentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out protocolSettings);
                return protocolSettings ?? new Dictionary<string, string>();
            }
        }

        public bool IsSelectedObjectChanging { get; set; }

        /// <summary>
        /// SelectInitialItem and CleanUp assign the selection through this setter so that bindings
        /// are told of the change. The value is stored as given, without checks.
        /// </summary>
        public ObjectListDisplayValues SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                NotifyPropertyChanged("SelectedObject");
            }
        }

        /// <summary>
        /// Releases the current detail view first, which flushes or cleans up its controller, then
        /// clears the selection. The backing list is cleared in place rather than replaced, so any
        /// binding that holds that same instance sees its items removed. The two notifications then
        /// make the filtered views rebuild as empty.
        /// </summary>
        public void CleanUp()
        {
            RemoveOldViewFromDetailsMainGrid();
            SelectedObject = null;
            if (_objectList != null)
            {
                _objectList.Clear();
            }
            NotifyPropertyChanged("ObjectList");
            NotifyPropertyChanged("ObjectListNavigation");
        }

        public Project CurrentProject
        {
            get { return _currentProject; }
        }

        /// <summary>
        ///     Contains all available filters
        /// </summary>
        public Dictionary<string, GridFilter> FilterDict
        {
            get { return _filterDict; }
            // Replacing the dictionary raises FilterDict but does not recompute ObjectList;
            // RefreshFilter does that.
            set
            {
                _filterDict = value;
                NotifyPropertyChanged("FilterDict");
            }
        }

        /// <summary>
        /// Column captions are read from the resource tables. GetHeaderCaption maps field names
        /// onto these properties when it builds the search tooltip.
        /// </summary>
        public string HeaderObjectId
        {
            get { return Resources.BACnet_ID; }
        }

        public string HeaderObjectName
        {
            get { return Resources.ObjectName; }
        }

        public string HeaderObjectType
        {
            get { return Resources.ObjectType; }
        }

        public string HeaderObjectTypeShort
        {
            get { return Resources.ObjectTypeShort; }
        }

        /// <summary>
        /// Unlike the other captions, this one comes from the PropertyLabel table.
        /// </summary>
        public string HeaderDescription
        {
            get { return PropertyLabel.Description; }
        }

        public string HeaderAlarm
        {
            get { return Resources.Alarm; }
        }

        public string HeaderFault
        {
            get { return Resources.Fault; }
        }

        public string HeaderOutOfService
        {
            get { return Resources.OutOfService; }
        }

        public string HeaderOverridden
        {
            get { return Resources.Overridden; }
        }

        public string HeaderPresentValue
        {
            get { return Resources.Present_Value; }
        }

        public string HeaderCovSubscription
        {
            get { return Resources.COVSubscription; }
        }

        /// <summary>
        /// Set by the constructor. It is used for dialogs, the cursor, the title caption and the
        /// grids that detail views are placed in.
        /// </summary>
        public MainWindow MainWindow { get; set; }

        public Dictionary<string, double> ObjectGridColumnWidth
        {
            get { return _objectGridColumnWidth; }
            // A non-empty dictionary is saved to the project and announced. Null or empty is
            // stored but neither saved nor announced, so the empty starting dictionary set by
            // InitColumnWidth does not overwrite saved widths. InitColumnWidth then fills that
            // dictionary with Add, which bypasses this setter, so loading does not save back
            // either.
            set
            {
                _objectGridColumnWidth = value;
                if (value != null && value.Any())
                {
                    _currentProject.SaveObjectListColumnWidth(value);
                    NotifyPropertyChanged("ObjectGridColumnWidth");
                }
            }
        }

        public Dictionary<int, string> ObjectGridColumnOrder
        {
            get { return _objectGridColumnOrder; }
            // Same rule as the width setter: only a non-empty order is saved through the project
            // and announced, and InitColumnOrder fills the dictionary directly without passing
            // through here again.
            set
            {
                _objectGridColumnOrder = value;
                if (value != null && value.Any())
                {
                    _currentProject.SaveObjectListColumnOrder(value);
                    NotifyPropertyChanged("ObjectGridColumnOrder");
                }
            }
        }

        /// <summary>
        /// Turns the FilterDict checks in ObjectList on or off. Setting it raises no change event,
        /// so the list is recomputed only on the next notification, such as the one from
        /// RefreshFilter.
        /// </summary>
        public bool UseFilter { get; set; }

        public ObservableCollectionMt<ObjectListDisplayValues> ObjectListNavigation
        {
            get
            {
                // Blank or whitespace-only navigation text returns ObjectList unchanged, so this
                // list is always ObjectList or a subset of it.
                if (string.IsNullOrEmpty(_searchStringNavigationView) || string.IsNullOrEmpty(_searchStringNavigationView.Trim()))
                    return ObjectList;

                // Words are split on single spaces only. For example, "ai  temp" gives "ai", ""
                // and "temp", and the empty word is found in any searched field that has text, so
                // doubled spaces do not narrow the result.
                var searchString = _searchStringNavigationView.Trim().ToLowerInvariant();
                var searchStrings = searchString.Split(' ');
                var ret = new ObservableCollectionMt<ObjectListDisplayValues>();

                foreach (var value in ObjectList)
                {
                    // Holds one flag per word. A word is satisfied when any search-enabled field
                    // contains it, and the object is kept only when every flag is set, so words
                    // combine with AND and fields with OR. Example: with ObjectName and
                    // ObjectTypeNameShort enabled, "ai temp" keeps an object whose short type
                    // contains "ai" and whose name contains "temp".
                    var searchStringIsContainedInProperty = new bool[searchStrings.Length];
                    for (int i = 0; i < searchStrings.Length; i++)
                    {
                        var currSearchString = searchStrings[i];

                        // If no setting enables any field, no flag is ever set, and a non-blank
                        // search returns an empty list.
                        foreach (var protSetting in ProtocolSettings)
                        {
                            if (protSetting.Key.ToLowerInvariant().Contains("issearchkey") && protSetting.Value.ToLowerInvariant() == "true")
                            {
                                // The field is named by the key text after its last dot, matched
                                // case-sensitively. A suffix that is not listed here leaves the
                                // flag untouched.
                                switch (protSetting.Key.Substring(protSetting.Key.LastIndexOf(".", StringComparison.Ordinal) + 1))
                                {
                                    case "ObjectId":
                                        // The numeric id is searched as its invariant decimal
                                        // text, so "12" finds ids 12, 112 and 1200.
                                        if (!value.ObjectId.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant().Contains(currSearchString))
                                        {
                                            // continue moves on to the next protocol setting and
                                            // leaves the flag as it is. Once a flag is true, no
                                            // later field can clear it.
                                            continue;
                                        }
                                        searchStringIsContainedInProperty[i] = true;
                                        break;

                                    case "ObjectName":
                                        if (string.IsNullOrEmpty(value.ObjectName) || !value.ObjectName.ToLowerInvariant().Contains(currSearchString))
                                        {
                                            continue;
                                        }
                                        searchStringIsContainedInProperty[i] = true;
                                        break;

                                    case "ObjectTypeNameShort":
                                        // The ObjectTypeNameShort key searches both the full and
                                        // the short type name, and a word in either one sets the
                                        // flag. Null or empty names are skipped before
                                        // ToLowerInvariant is called on them.
                                        if ((string.IsNullOrEmpty(value.ObjectTypeName) || !value.ObjectTypeName.ToLowerInvariant().Contains(currSearchString)) &&
                                            (string.IsNullOrEmpty(value.ObjectTypeNameShort) || !value.ObjectTypeNameShort.ToLowerInvariant().Contains(currSearchString)))
                                        {
                                            continue;
                                        }
                                        searchStringIsContainedInProperty[i] = true;
                                        break;

                                    case "Description":
                                        if (string.IsNullOrEmpty(value.Description) || !value.Description.ToLowerInvariant().Contains(currSearchString))
                                        {
                                            continue;
                                        }
                                        searchStringIsContainedInProperty[i] = true;
                                        break;

                                    case "PresentValue":
                                        // Written as a positive test instead of with continue.
                                        // Both forms leave the flag false when the value is
                                        // missing or does not contain the word.
                                        if (!string.IsNullOrEmpty(value.PresentValue) && value.PresentValue.ToLowerInvariant().Contains(currSearchString))
                                        {
                                            searchStringIsContainedInProperty[i] = true;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // Aggregate seeded with true is an all-true test. The array always has at
                    // least one element, because Split returns the whole string when no space
                    // occurs.
                    var searchStringFulfilled = searchStringIsContainedInProperty.Aggregate(
                        true, (current, b) => current && b
                        );
                    if (searchStringFulfilled)
                    {
                        ret.Add(value);
                    }
                }
                return ret;
            }
        }

        public ObservableCollectionMt<ObjectListDisplayValues> ObjectList
        {
            get
            {
                // The unfiltered backing list is returned as is only when filters are off and the
                // detail search is blank. With UseFilter set, the filtered path below runs even
                // when the search text is blank.
                if (!UseFilter)
                {
                    if (string.IsNullOrEmpty(_searchStringDetailView) || string.IsNullOrEmpty(_searchStringDetailView.Trim()))
                        return _objectList;
                }

                // Words are prepared even when the search text is blank, but they are only
                // consulted further down when the text is non-blank. The stored text is trimmed
                // here, so it has to be non-null whenever this path runs.
                var searchString = _searchStringDetailView.Trim().ToLowerInvariant();
                var searchStrings = searchString.Split(' ');
                var ret = new ObservableCollectionMt<ObjectListDisplayValues>();

                foreach (var value in _objectList)
                {
                    // searchStringFulfilled starts false and is set only after every grid filter
                    // passes. An object that fails any filter is therefore dropped without its
                    // words being searched.
                    var searchStringFulfilled = false;
                    var filtersFulfilled = true;
                    GridFilter filter;

                    if (UseFilter)
                    {
                        uint objectId;
                        // Applies only when the filter is active and its text parses as an
                        // unsigned integer; text that does not parse leaves this filter without
                        // effect. A parsed value equal to the id passes. Otherwise the id's text
                        // must contain the filter text, so "12" keeps ids 12 and 112 but drops 7.
                        if (FilterDict.TryGetValue("ObjectId", out filter)
                            && filter.IsActive && uint.TryParse(filter.FilterValue.ToString(), out objectId)
                            && objectId != value.ObjectId && filter.IsActive)
                        {
                            if (!value.ObjectId.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant().Contains(filter.FilterValue.ToString().ToLowerInvariant()))
                                filtersFulfilled = false;
                        }
                        // An object whose name is null passes this filter. Any other name passes
                        // when it equals the filter text or contains it, ignoring case. Each check
                        // starts with filtersFulfilled, so once one filter fails, the rest are
                        // skipped.
                        if (filtersFulfilled
                            && FilterDict.TryGetValue("ObjectName", out filter)
                            && !(value.ObjectName == null)
                            && filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && value.ObjectName != filter.FilterValue.ToString() && filter.IsActive && !value.ObjectName.ToLowerInvariant().Contains(filter.FilterValue.ToString().ToLowerInvariant()))
                            filtersFulfilled = false;
                        // The full type name here and the short type name below require an exact,
                        // case-sensitive match, and a blank filter text leaves them without
                        // effect.
                        if (filtersFulfilled && FilterDict.TryGetValue("ObjectTypeName", out filter)
                            && filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && value.ObjectTypeName != filter.FilterValue.ToString())
                            filtersFulfilled = false;
                        if (filtersFulfilled && FilterDict.TryGetValue("ObjectTypeNameShort", out filter)
                            && !(filter.FilterValue == null)
                            && filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && value.ObjectTypeNameShort != filter.FilterValue.ToString())
                            filtersFulfilled = false;
                        // A null description fails any non-blank active filter. A present
                        // description passes when it equals the filter text or contains it,
                        // ignoring case.
                        if (filtersFulfilled && FilterDict.TryGetValue("Description", out filter))
                        {
                            if (value.Description == null && filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && string.Empty != filter.FilterValue.ToString())
                                filtersFulfilled = false;
                            else if (filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && value.Description != filter.FilterValue.ToString() && filter.IsActive && !value.Description.ToLowerInvariant().Contains(filter.FilterValue.ToString().ToLowerInvariant()))
                                filtersFulfilled = false;
                        }
                        // PresentValue follows the same null and contains rules as Description.
                        if (filtersFulfilled && FilterDict.TryGetValue("PresentValue", out filter))
                        {
                            if (value.PresentValue == null && filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && string.Empty != filter.FilterValue.ToString())
                                filtersFulfilled = false;
                            else if (filter.IsActive && !string.IsNullOrEmpty(filter.FilterValue.ToString()) && value.PresentValue != filter.FilterValue.ToString() && filter.IsActive && !value.PresentValue.ToLowerInvariant().Contains(filter.FilterValue.ToString().ToLowerInvariant()))
                                filtersFulfilled = false;
                        }
                        // The flag filters compare the object's flag with whether the filter text
                        // lowercases to "true". Any other text, including "False" or an empty
                        // string, demands a false flag while the filter is active. Example: "True"
                        // on StatusInAlarm keeps only objects in alarm.
                        if (filtersFulfilled && FilterDict.TryGetValue("StatusInAlarm", out filter) && filter.IsActive && filter.FilterValue != null && value.StatusInAlarm != (filter.FilterValue.ToString().ToLowerInvariant() == "true"))
                            filtersFulfilled = false;
                        if (filtersFulfilled && FilterDict.TryGetValue("StatusFault", out filter) && filter.IsActive && filter.FilterValue != null && value.StatusFault != (filter.FilterValue.ToString().ToLowerInvariant() == "true"))
                            filtersFulfilled = false;
                        if (filtersFulfilled && FilterDict.TryGetValue("IsOutOfService", out filter) && filter.IsActive && filter.FilterValue != null && value.IsOutOfService != (filter.FilterValue.ToString().ToLowerInvariant() == "true"))
                            filtersFulfilled = false;
                        if (filtersFulfilled && FilterDict.TryGetValue("IsOverridden", out filter) && filter.IsActive && filter.FilterValue != null && value.IsOverridden != (filter.FilterValue.ToString().ToLowerInvariant() == "true"))
                            filtersFulfilled = false;
                        if (filtersFulfilled && FilterDict.TryGetValue("COVSubscription", out filter) && filter.IsActive && filter.FilterValue != null && value.CovSubscriptionActive != (filter.FilterValue.ToString().ToLowerInvariant() == "true"))
                            filtersFulfilled = false;
                    }

                    // The search words run only for objects that passed the filters. This block
                    // repeats the word matching of ObjectListNavigation, this time against the
                    // detail search text.
                    if (filtersFulfilled)
                    {
                        var searchStringIsContainedInProperty = new bool[searchStrings.Length];
                        // Blank detail text keeps every object that passed the filters, through
                        // the else branch below.
                        if (!string.IsNullOrEmpty(_searchStringDetailView) && !string.IsNullOrEmpty(_searchStringDetailView.Trim()))
                        {
                            for (var i = 0; i < searchStrings.Length; i++)
                            {
                                var currSearchString = searchStrings[i];

                                foreach (var protSetting in ProtocolSettings)
                                {
                                    if (protSetting.Key.ToLowerInvariant().Contains("issearchkey") && protSetting.Value.ToLowerInvariant() == "true")
                                    {
                                        switch (protSetting.Key.Substring(protSetting.Key.LastIndexOf(".", StringComparison.Ordinal) + 1))
                                        {
                                            case "ObjectId":
                                                if (!value.ObjectId.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant().Contains(currSearchString))
                                                {
                                                    continue;
                                                }
                                                searchStringIsContainedInProperty[i] = true;
                                                break;

                                            case "ObjectName":
                                                if (string.IsNullOrEmpty(value.ObjectName) || !value.ObjectName.ToLowerInvariant().Contains(currSearchString))
                                                {
                                                    continue;
                                                }
                                                searchStringIsContainedInProperty[i] = true;
                                                break;

                                            case "ObjectTypeNameShort":
                                                if ((string.IsNullOrEmpty(value.ObjectTypeName) || !value.ObjectTypeName.ToLowerInvariant().Contains(currSearchString))
                                                    && (string.IsNullOrEmpty(value.ObjectTypeNameShort) || !value.ObjectTypeNameShort.ToLowerInvariant().Contains(
                                             currSearchString)))
                                                {
                                                    continue;
                                                }
                                                searchStringIsContainedInProperty[i] = true;
                                                break;

                                            case "Description":
                                                if (string.IsNullOrEmpty(value.Description) || !value.Description.ToLowerInvariant().Contains(currSearchString))
                                                {
                                                    continue;
                                                }
                                                searchStringIsContainedInProperty[i] = true;
                                                break;

                                            case "PresentValue":
                                                if (!string.IsNullOrEmpty(value.PresentValue) && value.PresentValue.ToLowerInvariant().Contains(currSearchString))
                                                {
                                                    searchStringIsContainedInProperty[i] = true;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }

                            searchStringFulfilled = searchStringIsContainedInProperty.Aggregate(
                                true, (current, b) => current && b
                                );
                        }
                        else
                        {
                            searchStringFulfilled = true;
                        }
                    }

                    if (searchStringFulfilled)
                    {
                        ret.Add(value);
                    }
                }
                // A new collection is returned on this path, so items added to or removed from the
                // result do not reach _objectList.
                return ret;
            }
            set
            {
                // Replacing the backing list raises both names, because ObjectListNavigation is
                // derived from ObjectList.
                _objectList = value;
                NotifyPropertyChanged("ObjectList");
                NotifyPropertyChanged("ObjectListNavigation");
            }
        }

        /// <summary>
        /// Display strings of the objects in the currently filtered ObjectList, in list order.
        /// </summary>
        public List<string> SimplifiedDisplayValues
        {
            get
            {
                return ObjectList.Select(t => t.SimplifiedDisplayString).ToList();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the Device ObjectListDisplayValues record in the navigation list
        /// </summary>
        public void SelectInitialItem()
        {
            // Picks the first navigation row whose type name is exactly "Device". If the searches
            // or filters hide that row, SelectedObject is left unchanged.
            foreach (var objDisplayedValues in ObjectListNavigation)
            {
                if (objDisplayedValues.ObjectTypeName == "Device")
                {
                    SelectedObject = objDisplayedValues;
                    break;
                }
            }
        }

        /// <summary>
        /// Nothing is cached, so raising both names makes bindings re-read the getters and reapply
        /// the current FilterDict, UseFilter and search texts.
        /// </summary>
        public void RefreshFilter()
        {
            NotifyPropertyChanged("ObjectList");
            NotifyPropertyChanged("ObjectListNavigation");
        }

        /// <summary>
        /// Only the navigation list depends on this text, so only its name is announced.
        /// </summary>
        public void SetSearchStringNavigationView(string searchText)
        {
            // save search string
            _searchStringNavigationView = searchText;
            NotifyPropertyChanged("ObjectListNavigation");
        }

        /// <summary>
        /// Both names are raised, because the navigation list is computed from the filtered
        /// ObjectList.
        /// </summary>
        public void SetSearchString(string searchText)
        {
            // save search string
            _searchStringDetailView = searchText;
            NotifyPropertyChanged("ObjectList");
            NotifyPropertyChanged("ObjectListNavigation");
        }

        /// <summary>
        /// Object types for which the quick view context menu can be enabled. A new list is built
        /// on every read.
        /// </summary>
        private List<eBACnetObjectType> QuickViewSupportingObjectTypes
        {
            get
            {

                var types = new List<eBACnetObjectType>
                    {
                        eBACnetObjectType.Accumulator,
                        eBACnetObjectType.AnalogInput,
                        eBACnetObjectType.AnalogOutput,
                        eBACnetObjectType.AnalogValue,
                        eBACnetObjectType.BinaryInput,
                        eBACnetObjectType.BinaryOutput,
                        eBACnetObjectType.BinaryValue,
                        eBACnetObjectType.Calendar,
                        eBACnetObjectType.Command,
                        eBACnetObjectType.Group,
                        eBACnetObjectType.LifeSafetyPoint,
                        eBACnetObjectType.LifeSafetyZone,
                        eBACnetObjectType.Loop,
                        eBACnetObjectType.MultistateInput,
                        eBACnetObjectType.MultistateOutput,
                        eBACnetObjectType.MultistateValue,
                        eBACnetObjectType.Program,
                        eBACnetObjectType.PulseConverter,
                        eBACnetObjectType.Schedule,
                        eBACnetObjectType.Trendlog,
                        eBACnetObjectType.AccessDoor,
                        eBACnetObjectType.Eventlog,
                        eBACnetObjectType.LoadControl,
                        eBACnetObjectType.TrendlogMultiple,
                        eBACnetObjectType.AccessPoint,
                        eBACnetObjectType.AccessZone,
                        eBACnetObjectType.AccessUser,
                        eBACnetObjectType.AccessRights,
                        eBACnetObjectType.AccessCredential,
                        eBACnetObjectType.CredentialDataInput,
                        eBACnetObjectType.CharacterstringValue,
                        eBACnetObjectType.LargeAnalogValue,
                        eBACnetObjectType.DatetimeValue,
                        eBACnetObjectType.BitstringValue,
                        eBACnetObjectType.OctetstringValue,
                        eBACnetObjectType.TimeValue,
                        eBACnetObjectType.IntegerValue,
                        eBACnetObjectType.PositiveIntegerValue,
                        eBACnetObjectType.DateValue,
                        eBACnetObjectType.DatetimePatternValue,
                        eBACnetObjectType.TimePatternValue,
                        eBACnetObjectType.DatePatternValue,
                        eBACnetObjectType.GlobalGroup
                    };
                return types;
            }
        }

        /// <summary>
        /// Returns true only when a row is given, its BaseObject has been loaded, its type is in
        /// QuickViewSupportingObjectTypes and the vendor check passes. Any null along the way
        /// yields false.
        /// </summary>
        public bool EnableQuickViewContextMenu(ObjectListDisplayValues selectedObjectListValue)
        {
            var enableQuickViewContextMenu = false;
            if (selectedObjectListValue != null)
            {
                if (selectedObjectListValue.BaseObject != null)
                {
                    if (QuickViewSupportingObjectTypes.Contains(selectedObjectListValue.ObjectType.EnumValue) && IsVendorIdOfSelectedObjectValid(selectedObjectListValue))
                    {
                        enableQuickViewContextMenu = true;
                    }
                }
            }
            return enableQuickViewContextMenu;
        }

        /// <summary>
        /// An object without a Device passes. Otherwise the device's VendorId, cast to int, is
        /// checked by Licensing.IsVendorIdValid.
        /// </summary>
        private static bool IsVendorIdOfSelectedObjectValid(ObjectListDisplayValues selectedObjectListValue)
        {
            var isVendorIdOfSelectedObjectValid = true;
            if (selectedObjectListValue.BaseObject.Device != null)
            {
                isVendorIdOfSelectedObjectValid = Licensing.IsVendorIdValid((int)selectedObjectListValue.BaseObject.Device.VendorId);
            }
            return isVendorIdOfSelectedObjectValid;
        }

        /// <summary>
        /// Delegates to the main window's device grid double-click handler with a null sender and
        /// null arguments, so nothing about the clicked row is carried in the call.
        /// </summary>
        public void ObjectDoubleClick()
        {
            MainWindow.DevGridDoubleClick(null, null);
        }

        /// <summary>
        /// Opens the quick view window if it is closed, then adds the rows on a BackgroundWorker so
        /// that the UI thread is not blocked. The list is handed over as the worker argument and is
        /// read on the worker thread, so the caller should leave it unchanged while the worker
        /// runs.
        /// </summary>
        public void AddSelectedObjectsToQuickView(List<ObjectListDisplayValues> selectedObjects)
        {
            if (!CurrentProject.QuickViewWindowIsOpen)
            {
                CurrentProject.ShowQuickView();
            }
            // A new worker is created for each call, so several requests can overlap. Each worker
            // detaches its own handlers when it finishes.
            var addSelectedObjectsToqQuickViewBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            addSelectedObjectsToqQuickViewBackgroundWorker.RunWorkerCompleted += OnAddSelectedObjectsToQuickViewCompleted;
            addSelectedObjectsToqQuickViewBackgroundWorker.DoWork += OnAddSelectedObjectsToQuickViewDoWork;
            addSelectedObjectsToqQuickViewBackgroundWorker.RunWorkerAsync(selectedObjects);
        }

        /// <summary>
        /// Runs on a worker thread. The device's instance number, name, description, location and
        /// model name are read from _selectedDevice. A missing worker or an argument that is not a
        /// list ends the work without any message.
        /// </summary>
        private void OnAddSelectedObjectsToQuickViewDoWork(object sender, DoWorkEventArgs e)
        {
            var settingsWorker = sender as BackgroundWorker;
            var selectedObjects = e.Argument as List<ObjectListDisplayValues>;
            if (settingsWorker == null || selectedObjects == null)
                return;
            CurrentProject.AddObjectsToQuickView((uint)_selectedDevice.InstNumber, _selectedDevice.DeviceName, _selectedDevice.Description, _selectedDevice.Location, _selectedDevice.ModelName, selectedObjects, settingsWorker);
        }

        /// <summary>
        /// Unhooks both handlers from the finished worker so it holds no references to this
        /// controller. An exception thrown in DoWork is carried in e.Error, which this handler does
        /// not examine.
        /// </summary>
        private void OnAddSelectedObjectsToQuickViewCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var settingsWorker = sender as BackgroundWorker;
            if (settingsWorker == null)
                return;
            settingsWorker.RunWorkerCompleted -= OnAddSelectedObjectsToQuickViewCompleted;
            settingsWorker.DoWork -= OnAddSelectedObjectsToQuickViewDoWork;
        }

        /// <summary>
        /// Follows the same pattern as AddSelectedObjectsToQuickView, but does not open the quick
        /// view window first.
        /// </summary>
        public void RemoveSelectedObjectsFromQuickView(List<ObjectListDisplayValues> selectedObjects)
        {
            var removeSelectedObjectsFromqQuickViewBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            removeSelectedObjectsFromqQuickViewBackgroundWorker.RunWorkerCompleted += OnRemoveSelectedObjectsFromQuickViewCompleted;
            removeSelectedObjectsFromqQuickViewBackgroundWorker.DoWork += OnRemoveSelectedObjectsFromQuickViewDoWork;
            removeSelectedObjectsFromqQuickViewBackgroundWorker.RunWorkerAsync(selectedObjects);
        }

        /// <summary>
        /// Runs on a worker thread and passes the same device identity as the add path, together
        /// with the rows to remove.
        /// </summary>
        private void OnRemoveSelectedObjectsFromQuickViewDoWork(object sender, DoWorkEventArgs e)
        {
            var settingsWorker = sender as BackgroundWorker;
            var selectedObjects = e.Argument as List<ObjectListDisplayValues>;
            if (settingsWorker == null || selectedObjects == null)
                return;
            CurrentProject.RemoveObjectsFromQuickView((uint)_selectedDevice.InstNumber, _selectedDevice.DeviceName, _selectedDevice.Description, _selectedDevice.Location, _selectedDevice.ModelName, selectedObjects, settingsWorker);
        }

        /// <summary>
        /// Detaches both handlers from the finished removal worker, as the add path does.
        /// </summary>
        private void OnRemoveSelectedObjectsFromQuickViewCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var settingsWorker = sender as BackgroundWorker;
            if (settingsWorker == null)
                return;
            settingsWorker.RunWorkerCompleted -= OnRemoveSelectedObjectsFromQuickViewCompleted;
            settingsWorker.DoWork -= OnRemoveSelectedObjectsFromQuickViewDoWork;
        }

        /// <summary>
        /// Holds an empty entry followed by the names of enum values 0 through 1023, 1025 entries
        /// in all. A number with no named member becomes its decimal text, which is what
        /// Enum.ToString gives for an undefined value.
        /// </summary>
        public List<string> TypeList
        {
            get
            {
                var ret = new List<string>();
                ret.Add(string.Empty);
                for (var i = 0; i < 1024; i++)
                {
                    var type = (eBACnetObjectType)i;
                    var typeName = type.ToString();
                    ret.Add(typeName);
                }
                return ret;
            }
        }

        /// <summary>
        /// Pairs of short caption and enum name. The list starts with an empty pair, then holds
        /// each defined type from 0 to 50 with its short caption from PropertyLabel, then one pair
        /// for each proprietary object in the filtered ObjectList.
        /// </summary>
        public List<Tuple<string, string>> TypeShortList
        {
            get
            {
                var resMan = new System.Resources.ResourceManager(typeof(PropertyLabel));
                var dummyItem = new Tuple<string, string>(string.Empty, string.Empty);
                var ret = new List<Tuple<string, string>>();
                ret.Add(dummyItem);
                for (var i = 0; i < 51; i++)
                {
                    if (Enum.IsDefined(typeof(eBACnetObjectType), i))
                    {
                        var type = (eBACnetObjectType)i;
                        var typeName = type.ToString();
                        const string stringResKey = "eBACnetObjectTypeShort_";
                        var stringResShortkey = stringResKey + typeName;
                        // The resource key is eBACnetObjectTypeShort_ plus the enum name, for
                        // example eBACnetObjectTypeShort_AnalogInput. ResourceManager.GetString
                        // returns null when the key is absent, and that null is stored as the
                        // short caption.
                        var shortName = resMan.GetString(stringResShortkey);
                        dummyItem = new Tuple<string, string>(shortName, typeName);
                        ret.Add(dummyItem);
                    }
                }
                WriteProprietaryObjectTypesToTypeShortList(ret);
                return ret;
            }
        }

        /// <summary>
        /// Adds the short type name as both caption and value for each proprietary object currently
        /// in ObjectList. Several objects of the same proprietary type add several equal entries,
        /// and objects hidden by filters add none.
        /// </summary>
        private void WriteProprietaryObjectTypesToTypeShortList(List<Tuple<string, string>> ret)
        {
            ret.AddRange(ObjectList.Where(objet => objet.ObjectType.IsProprietary).Select(objet => new Tuple<string, string>(objet.ObjectTypeNameShort, objet.ObjectTypeNameShort)));
        }

        /// <summary>
        /// An empty choice, then "False" and "True" as bool.ToString writes them. The flag filters
        /// in ObjectList lowercase these and compare them with "true".
        /// </summary>
        public List<string> TrueFalseComboItems
        {
            get
            {
                var ret = new List<string>();
                ret.Add(string.Empty);
                ret.Add(false.ToString(System.Globalization.CultureInfo.InvariantCulture));
                ret.Add(true.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ret;
            }
        }

        /// <summary>
        /// Load filter configuration for the current project
        /// </summary>
        private void InitFilters()
        {
            // Starts from an empty dictionary, so with no BACnet settings every filter lookup in
            // ObjectList misses and no filter applies.
            FilterDict = new Dictionary<string, GridFilter>();
            Dictionary<string, string> protocolSettings;
            _currentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out protocolSettings);
            var filters = new Dictionary<string, string>();
            var isVisibleSettings = new Dictionary<string, bool>();
            if (protocolSettings != null && protocolSettings.Count > 0)
            {
                foreach (var protocolSetting in protocolSettings)
                {
                    // Prefixes are compared in upper case, but the rest of the key keeps its
                    // stored casing and becomes the filter key. Substring(18) drops the 18
                    // characters of "OBJECTLIST.FILTER.", and Substring(26) drops the 26 of
                    // "OBJECTLIST.FILTERISACTIVE.". The second prefix never matches the first,
                    // because its eighteenth character is I, not a dot.
                    if (protocolSetting.Key.ToUpperInvariant().StartsWith("OBJECTLIST.FILTER."))
                    {
                        filters.Add(protocolSetting.Key.Substring(18), protocolSetting.Value);
                    }
                    else if (protocolSetting.Key.ToUpperInvariant().StartsWith("OBJECTLIST.FILTERISACTIVE."))
                    {
                        isVisibleSettings.Add(protocolSetting.Key.Substring(26), protocolSetting.Value.ToUpperInvariant() == "TRUE");
                    }
                }

                // Filters are loaded only when there are as many active flags as filter values,
                // and at least one of each; otherwise FilterDict stays empty. A filter whose key
                // has no matching flag gets IsActive false, the default that TryGetValue leaves.
                if (isVisibleSettings.Count == filters.Count && isVisibleSettings.Any())
                {
                    foreach (var filtersKeyValuePair in filters)
                    {
                        GridFilter gridFilter = default(GridFilter);
                        bool isVisible;
                        isVisibleSettings.TryGetValue(filtersKeyValuePair.Key, out isVisible);
                        gridFilter.FilterValue = filtersKeyValuePair.Value;
                        gridFilter.IsActive = isVisible;
                        FilterDict.Add(filtersKeyValuePair.Key, gridFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Load column order/width configuration of the ObjectListGrid for the current project
        /// </summary>
        private void InitColumnOrder()
        {
            // Starts empty through the setter, which neither saves nor announces an empty
            // dictionary. The entries are then added directly to it.
            ObjectGridColumnOrder = new Dictionary<int, string>();
            Dictionary<string, string> protocolSettings;
            _currentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out protocolSettings);
            if (protocolSettings != null && protocolSettings.Count > 0)
            {
                int uiOrder;
                // Settings are walked in order of their raw string values, so "10" comes before
                // "2". The parsed number is the key, so the walk order only affects insertion
                // order. Two columns with the same number make Add throw. Substring(23) drops
                // "OBJECTLIST.COLUMNORDER.".
                foreach (var protocolSetting in protocolSettings.OrderBy(p => p.Value))
                {
                    if (protocolSetting.Key.ToUpperInvariant().StartsWith("OBJECTLIST.COLUMNORDER.") && int.TryParse(protocolSetting.Value, out uiOrder))
                        ObjectGridColumnOrder.Add(uiOrder, protocolSetting.Key.Substring(23));
                }
            }
        }

        private void InitColumnWidth()
        {
            ObjectGridColumnWidth = new Dictionary<string, double>();
            Dictionary<string, string> protocolSettings;
            _currentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out protocolSettings);
            if (protocolSettings != null && protocolSettings.Count > 0)
            {
                int width;
                foreach (var protocolSetting in protocolSettings.OrderBy(p => p.Value))
                {
                    // Widths are parsed as whole numbers and stored as double, so a non-numeric or
                    // fractional value is skipped. Substring(23) drops "OBJECTLIST.COLUMNWIDTH.",
                    // which is also 23 characters long.
                    if (protocolSetting.Key.ToUpperInvariant().StartsWith("OBJECTLIST.COLUMNWIDTH.") && int.TryParse(protocolSetting.Value, out width))
                        ObjectGridColumnWidth.Add(protocolSetting.Key.Substring(23), width);
                }
            }
        }

        /// <summary>
        /// Returns true to let a selection change go ahead and false to refuse it. A null target is
        /// always allowed and builds no view. When it returns true after building a view, that view
        /// is already shown in the details grid.
        /// </summary>
        public bool VerifyObjectSelectionChanging(ObjectListDisplayValues newSelectedObject)
        {
            if (newSelectedObject == null)
            {
                return true;
            }
            // If the user declines to discard the changes, the method returns before the cursor or
            // title are touched.
            if (MainWindow.HasDetailViewChanges())
            {
                if (MessageBox.Show(Resources.STR_QUEST_CHANGEDETAILVIEW_FLUSHCHANGES, Resources.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return false;
                }
            }
            // The wait cursor is set before the wait below and restored on every return after this
            // point. The title joins type name and id with no separator, giving for example " >>
            // AnalogInput3".
            MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            MainWindow.TitleCaptionObject.Text = " >> " + newSelectedObject.ObjectTypeName + newSelectedObject.ObjectId;
            var maxWaitTime = 500;
            // The FillObjectList task fills BaseObject in the background; it is waited for in
            // rounds of maxWaitTime, at most 20 (10 s), so a task that never fills it cannot hang
            // the UI thread.
            for (var round = 0; newSelectedObject.BaseObject == null && round < 20; round++)
            {
                System.Threading.Thread.Sleep(maxWaitTime);
            }
            // A BaseObject still null after the wait refuses the change, with the arrow cursor
            // restored.
            if (newSelectedObject.BaseObject == null)
            {
                MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                return false;
            }

            // Row 2 of the objects grid is set to size to its content when that row exists; with
            // two or fewer rows this step is skipped.
            if (MainWindow.objectsListMainGrid.RowDefinitions.Count > 2)
            {
                MainWindow.objectsListMainGrid.RowDefinitions[2].Height = GridLength.Auto;
            }

            var currentObject = newSelectedObject.BaseObject;

            System.Windows.Controls.UserControl view;
            // Each case casts BACnetObject with as to the class for its type, then wraps it in the
            // matching detail controller and view. A BACnetObject of a different class becomes
            // null before it reaches the controller.
            switch (newSelectedObject.ObjectType.EnumValue)
            {
                case eBACnetObjectType.Device:
                // The device row is shown through the device controller itself rather than through
                // its BACnetObject, so this case needs _selectedDevice to be set.
                if (_selectedDevice == null)
                {
                    MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }
                #region Device

                view = new DetailViewBACnetDevice(_selectedDevice);

                #endregion
                break;
                case eBACnetObjectType.AnalogInput:
                #region AnalogInput

                var analogInput = newSelectedObject.BACnetObject as BACnetObjectAnalogInput;
                var analogInputVm = new DetailViewControllerBACnetAnalogInput(analogInput, _devInstance);
                view = new DetailViewBACnetAnalogInput(analogInputVm);
                #endregion
                break;
                case eBACnetObjectType.AnalogOutput:
                #region AnalogOutput

                var analogOutput = newSelectedObject.BACnetObject as BACnetObjectAnalogOutput;
                var analogOutputVm = new DetailViewControllerBACnetAnalogOutput(analogOutput, _devInstance);
                view = new DetailViewBACnetAnalogOutput(analogOutputVm);

                #endregion
                break;
                case eBACnetObjectType.AnalogValue:
                #region AnalogValue

                var analogValue = newSelectedObject.BACnetObject as BACnetObjectAnalogValue;
                var analogValueVm = new DetailViewControllerBACnetAnalogValue(analogValue, _devInstance);
                view = new DetailViewBACnetAnalogValue(analogValueVm);
                #endregion
                break;
                case eBACnetObjectType.BinaryInput:
                #region BinaryInput

                var binaryInput = newSelectedObject.BACnetObject as BACnetObjectBinaryInput;
                var binaryInputVm = new DetailViewControllerBACnetBinaryInput(binaryInput, _devInstance);
                view = new DetailViewBACnetBinaryInput(binaryInputVm);

                #endregion
                break;
                case eBACnetObjectType.BinaryOutput:
                #region BinaryOutput

                var binaryOutput = newSelectedObject.BACnetObject as BACnetObjectBinaryOutput;
                var binaryOutputVm = new DetailViewControllerBACnetBinaryOutput(binaryOutput, _devInstance);
                view = new DetailViewBACnetBinaryOutput(binaryOutputVm);

                #endregion
                break;
                case eBACnetObjectType.BinaryValue:
                #region BinaryValue


                var binaryValue = newSelectedObject.BACnetObject as BACnetObjectBinaryValue;
                var binaryValueVm = new DetailViewControllerBACnetBinaryValue(binaryValue, _devInstance);
                view = new DetailViewBACnetBinaryValue(binaryValueVm);
                #endregion
                break;
                case eBACnetObjectType.MultistateInput:
                #region MultiStateInput

                var multiStateInput = newSelectedObject.BACnetObject as BACnetObjectMultistateInput;
                var multiStateInputVm = new DetailViewControllerBACnetMultistateInput(multiStateInput, _devInstance);
                view = new DetailViewBACnetMultistateInput(multiStateInputVm);

                #endregion
                break;
                case eBACnetObjectType.MultistateOutput:
                #region MultiStateOutput

                var multiStateOutput = newSelectedObject.BACnetObject as BACnetObjectMultistateOutput;
                var multiStateOutputVm = new DetailViewControllerBACnetMultistateOutput(multiStateOutput, _devInstance);
                view = new DetailViewBACnetMultistateOutput(multiStateOutputVm);
                #endregion
                break;
                case eBACnetObjectType.MultistateValue:
                #region MultiStateValue


                var multiStateValue = newSelectedObject.BACnetObject as BACnetObjectMultistateValue;
                var multiStateValueVm = new DetailViewControllerBACnetMultistateValue(multiStateValue, _devInstance);
                view = new DetailViewBACnetMultistateValue(multiStateValueVm);

                #endregion
                break;
                case eBACnetObjectType.Schedule:
                #region Schedule

                var schedule = newSelectedObject.BACnetObject as BACnetObjectSchedule;
                // Schedule, both trend log kinds and the two life safety types also receive the
                // device's object id list.
                var scheduleVm = new DetailViewControllerBACnetSchedule(schedule, _devInstance, _selectedDevice.ObjectIdList);
                view = new DetailViewBACnetSchedule(scheduleVm);

                #endregion
                break;
                case eBACnetObjectType.Command:
                #region Command

                var command = newSelectedObject.BACnetObject as BACnetObjectCommand;
                var commandVm = new DetailViewControllerBACnetCommand(command, _devInstance);
                view = new DetailViewBACnetCommand(commandVm);
                #endregion
                break;
                case eBACnetObjectType.File:
                #region File

                var file = newSelectedObject.BACnetObject as BACnetObjectFile;
                var fileVm = new DetailViewControllerBACnetFile(file, _devInstance);
                view = new DetailViewBACnetFile(fileVm);

                #endregion
                break;
                case eBACnetObjectType.Trendlog:
                #region Trendlog

                var trendlog = newSelectedObject.BACnetObject as BACnetObjectTrendLog;
                var trendlogVm = new DetailViewControllerBACnetTrendLog(trendlog, _devInstance, _selectedDevice.ObjectIdList);
                view = new DetailViewBACnetTrendlog(trendlogVm);

                #endregion
                break;
                case eBACnetObjectType.TrendlogMultiple:
                #region TrendlogMultiple

                var trendlogMultiple = newSelectedObject.BACnetObject as BACnetObjectTrendLogMultiple;
                var trendlogMultipleVm = new DetailViewControllerBACnetTrendLogMultiple(trendlogMultiple, _devInstance, _selectedDevice.ObjectIdList);
                view = new DetailViewBACnetTrendlogMultiple(trendlogMultipleVm);

                #endregion
                break;
                case eBACnetObjectType.Calendar:
                #region Calendar

                var calendar = newSelectedObject.BACnetObject as BACnetObjectCalendarObject;
                var calendarVm = new DetailViewControllerBACnetCalendar(calendar, _devInstance);
                view = new DetailViewBACnetCalendar(calendarVm);

                #endregion
                break;
                case eBACnetObjectType.Loop:
                #region Loop

                var loop = newSelectedObject.BACnetObject as BACnetObjectLoop;
                // The Loop, NotificationClass, OctetStringValue and NetworkSecurity controllers
                // are built without the device instance.
                var loopVm = new DetailViewControllerBACnetLoop(loop);
                view = new DetailViewBACnetLoop(loopVm);

                #endregion
                break;
                case eBACnetObjectType.Event_Enrollment:
                #region EventEnrollment

                var eventEnrollment = newSelectedObject.BACnetObject as BACnetObjectEventEnrollment;
                var eeVm = new DetailViewControllerBACnetEventEnrollment(eventEnrollment, _devInstance);
                view = new DetailViewBACnetEventEnrollment(eeVm);

                #endregion
                break;
                case eBACnetObjectType.NotificationClass:
                #region Notificationclass

                var nClass = newSelectedObject.BACnetObject as BACnetObjectNotificationClass;
                var nClassVm = new DetailViewControllerBACnetNotificationClass(nClass);
                view = new DetailViewBACnetNotificationClass(nClassVm);

                #endregion
                break;
                case eBACnetObjectType.Averaging:
                #region Averaging

                var averaging = newSelectedObject.BACnetObject as BACnetObjectAveraging;
                var averagingVm = new DetailViewControllerBACnetAveraging(averaging, _devInstance);
                view = new DetailViewBACnetAveraging(averagingVm);
                #endregion
                break;
                case eBACnetObjectType.DatePatternValue:
                #region DatePatternValue

                var objectDatePatternValue = newSelectedObject.BACnetObject as BACnetObjectDatePatternValue;
                var datePatternValueVm = new DetailViewControllerBACnetDatePatternValue(objectDatePatternValue, _devInstance);
                view = new DetailViewBACnetDatePatternValue(datePatternValueVm);

                #endregion
                break;
                case eBACnetObjectType.TimePatternValue:
                #region TimePatternValue

                var objectTimePatternValue = newSelectedObject.BACnetObject as BACnetObjectTimePatternValue;
                var timePatternValueVm = new DetailViewControllerBACnetTimePatternValue(objectTimePatternValue, _devInstance);
                view = new DetailViewBACnetTimePatternValue(timePatternValueVm);

                #endregion
                break;
                case eBACnetObjectType.DatetimePatternValue:
                #region DateTimePatternValue

                var objectDateTimePatternValue = newSelectedObject.BACnetObject as BACnetObjectDateTimePatternValue;
                var dateTimePatternValueVm = new DetailViewControllerBACnetDateTimePatternValue(objectDateTimePatternValue, _devInstance);
                view = new DetailViewBACnetDateTimePatternValue(dateTimePatternValueVm);

                #endregion
                break;
                case eBACnetObjectType.DateValue:
                #region DateValue

                var objectDateValue = newSelectedObject.BACnetObject as BACnetObjectDateValue;
                var dateValueVm = new DetailViewControllerBACnetDateValue(objectDateValue, _devInstance);
                view = new DetailViewBACnetDateValue(dateValueVm);

                #endregion
                break;
                case eBACnetObjectType.PositiveIntegerValue:
                #region PositiveIntegerValue

                var intValue = newSelectedObject.BACnetObject as BACnetObjectPositiveIntegerValue;
                var intValueVm = new DetailViewcontrollerBACnetPositiveIntegerValue(intValue, _devInstance);
                view = new DetailViewBACnetPositiveIntegerValue(intValueVm);

                #endregion
                break;
                case eBACnetObjectType.IntegerValue:
                #region IntegerValue

                var integerValue = newSelectedObject.BACnetObject as BACnetObjectIntegerValue;
                var integerValueVm = new DetailViewcontrollerBACnetIntegerValue(integerValue, _devInstance);
                view = new DetailViewBACnetIntegerValue(integerValueVm);

                #endregion
                break;
                case eBACnetObjectType.TimeValue:
                #region TimeValue

                var timeValue = newSelectedObject.BACnetObject as BACnetObjectTimeValue;
                var timeValueVm = new DetailViewControllerBACnetTimeValue(timeValue, _devInstance);
                view = new DetailViewBACnetTimeValue(timeValueVm);

                #endregion
                break;
                case eBACnetObjectType.OctetstringValue:
                #region OctetStringValue

                var octetStringValue = newSelectedObject.BACnetObject as BACnetObjectOctetStringValue;
                var octetStringValueVm = new DetailViewControllerBACnetOctetStringValue(octetStringValue);
                view = new DetailViewBACnetOctetStringValue(octetStringValueVm);

                #endregion
                break;
                case eBACnetObjectType.DatetimeValue:
                #region DateTimeValue

                var dateTimeValue = newSelectedObject.BACnetObject as BACnetObjectDateTimeValue;
                var dateTimeValueVm = new DetailViewControllerBACnetDateTimeValue(dateTimeValue, _devInstance);
                view = new DetailViewBACnetDateTimeValue(dateTimeValueVm);

                #endregion
                break;
                case eBACnetObjectType.LargeAnalogValue:
                #region LargeAnalogValue

                var largeAnalogValue = newSelectedObject.BACnetObject as BACnetObjectLargeAnalogValue;
                var largeAnalogValueVm = new DetailViewControllerBACnetLargeAnalogValue(largeAnalogValue, _devInstance);
                view = new DetailViewBACnetLargeAnalogValue(largeAnalogValueVm);

                #endregion
                break;
                case eBACnetObjectType.BitstringValue:
                #region BitStringValue

                var objectBitStringValue = newSelectedObject.BACnetObject as BACnetObjectBitStringValue;
                var bitStringValueVm = new DetailViewControllerBACnetBitStringValue(objectBitStringValue, _devInstance);
                view = new DetailViewBACnetBitStringValue(bitStringValueVm);

                #endregion
                break;
                case eBACnetObjectType.NetworkSecurity:
                #region NetworkSecurity

                var objectNetworkSecurity = newSelectedObject.BACnetObject as BACnetObjectNetworkSecurity;
                var networkSecurityVm = new DetailViewControllerBACnetNetworkSecurity(objectNetworkSecurity);
                view = new DetailViewBACnetNetworkSecurity(networkSecurityVm);

                #endregion
                break;
                case eBACnetObjectType.CharacterstringValue:
                #region CharacterStringValue

                var characterStringValue = newSelectedObject.BACnetObject as BACnetObjectCharacterStringValue;
                var characterStringValueVm = new DetailViewControllerBACnetCharacterStringValue(characterStringValue, _devInstance);
                view = new DetailViewBACnetCharacterStringValue(characterStringValueVm);

                #endregion
                break;
                case eBACnetObjectType.CredentialDataInput:
                #region CredentialDataInput

                var objectCredentialDataInput = newSelectedObject.BACnetObject as BACnetObjectCredentialDataInput;
                var credentialDataInputVm = new DetailViewControllerBACnetCredentialDataInput(objectCredentialDataInput, _devInstance);
                view = new DetailViewBACnetCredentialDataInput(credentialDataInputVm);

                #endregion
                break;
                case eBACnetObjectType.Program://BACnetObjectProgram
                #region Program

                var program = newSelectedObject.BACnetObject as BACnetObjectProgram;
                var progVm = new DetailViewControllerBACnetProgram(program, _devInstance);
                view = new DetailViewBACnetProgram(progVm);

                #endregion
                break;
                case eBACnetObjectType.StructuredView://BACnetObjectStructuredView
                #region StructuredView

                var structuredView = newSelectedObject.BACnetObject as BACnetObjectStructuredView;
                var structuredViewVm = new DetailViewControllerBACnetStructuredView(structuredView, _devInstance);
                view = new DetailViewBACnetStructuredView(structuredViewVm);

                #endregion
                break;
                case eBACnetObjectType.Eventlog://BACnetObjectEventLog
                #region EventLog
                
                var eventLog = newSelectedObject.BACnetObject as BACnetObjectEventLog;
                var eventLogVm = new DetailViewControllerBACnetEventLog(eventLog, _devInstance);
                view = new DetailViewBACnetEventLog(eventLogVm);
                
                #endregion
                break;
                case eBACnetObjectType.Group://BACnetObjectGroup
                #region Group
                
                var group = newSelectedObject.BACnetObject as BACnetObjectGroup;
                var groupVm = new DetailViewControllerBACnetGroup(group, _devInstance);
                view = new DetailViewBACnetGroup(groupVm);
                
                #endregion
                break;
                case eBACnetObjectType.AccessUser://BACnetObjectAccessUser
                #region AccessUser
                
                var accessUser = newSelectedObject.BACnetObject as BACnetObjectAccessUser;
                var accessUserVm = new DetailViewControllerBACnetAccessUser(accessUser, _devInstance);
                view = new DetailViewBACnetAccessUser(accessUserVm);
                
                #endregion
                break;
                case eBACnetObjectType.AccessRights://BACnetObjectAccessRights
                #region AccessRights

                var accessRights = newSelectedObject.BACnetObject as BACnetObjectAccessRights;
                var accessRightsVm = new DetailViewControllerBACnetAccessRights(accessRights, _devInstance);
                view = new DetailViewBACnetAccessRights(accessRightsVm);

                #endregion
                break;
                case eBACnetObjectType.Accumulator://BACnetObjectAccumulator
                #region Accumulator
                
                var accumulator = newSelectedObject.BACnetObject as BACnetObjectAccumulator;
                var accumulatorVm = new DetailViewControllerBACnetAccumulator(accumulator, _devInstance);
                view = new DetailViewBACnetAccumulator(accumulatorVm);
                
                #endregion
                break;
                case eBACnetObjectType.LifeSafetyPoint://BACnetObjectLifeSafetyPoint
                #region LifeSafetyPoint

                var lifeSafetyPoint = newSelectedObject.BACnetObject as BACnetObjectLifeSafetyPoint;
                var lifeSafetyPointVm = new DetailViewControllerBACnetLifeSafetyPoint(lifeSafetyPoint, _devInstance, _selectedDevice.ObjectIdList);
                view = new DetailViewBACnetLifeSafetyPoint(lifeSafetyPointVm);

                #endregion
                break;
                case eBACnetObjectType.LifeSafetyZone://BACnetObjectLifeSafetyZone
                #region LifeSafetyZone

                var lifeSafetyZone = newSelectedObject.BACnetObject as BACnetObjectLifeSafetyZone;
                var lifeSafetyZoneVm = new DetailViewControllerBACnetLifeSafetyZone(lifeSafetyZone, _devInstance, _selectedDevice.ObjectIdList);
                view = new DetailViewBACnetLifeSafetyZone(lifeSafetyZoneVm);

                #endregion
                break;
                case eBACnetObjectType.PulseConverter://BACnetObjectPulseConverter
                #region PulseConverter

                var objectPulseConverter = newSelectedObject.BACnetObject as BACnetObjectPulseConverter;
                var pulseConverterVm = new DetailViewControllerBACnetPulseConverter(objectPulseConverter, _devInstance);
                view = new DetailViewBACnetPulseConverter(pulseConverterVm);

                #endregion
                break;
                case eBACnetObjectType.AccessDoor://BACnetObjectAccessDoor
                #region AccessDoor

                var objectAccessDoor = newSelectedObject.BACnetObject as BACnetObjectAccessDoor;
                var accessDoorVm = new DetailViewControllerBACnetAccessDoor(objectAccessDoor, _devInstance);
                view = new DetailViewBACnetAccessDoor(accessDoorVm);

                #endregion
                break;
                case eBACnetObjectType.LoadControl://BACnetObjectLoadControl
                #region LoadControl

                var objectLoadControl = newSelectedObject.BACnetObject as BACnetObjectLoadControl;
                var loadControlVm = new DetailViewControllerBACnetLoadControl(objectLoadControl, _devInstance);
                view = new DetailViewBACnetLoadControl(loadControlVm);

                #endregion
                break;
                case eBACnetObjectType.AccessCredential://BACnetObjectAccessCredentials
                #region AccessCredential

                var accessCredential = newSelectedObject.BACnetObject as BACnetObjectAccessCredentials;
                var accessCredentialsVm = new DetailViewControllerBACnetAccessCredentials(accessCredential, _devInstance);
                view = new DetailViewBACnetAccessCredential(accessCredentialsVm);

                #endregion
                break;
                case eBACnetObjectType.GlobalGroup://BACnetObjectGlobalGroup
                #region GlobalGroup

                var globalGroup = newSelectedObject.BACnetObject as BACnetObjectGlobalGroup;
                var globalGroupVm = new DetailViewControllerBACnetGlobalGroup(globalGroup, _devInstance);
                view = new DetailViewBACnetGlobalGroup(globalGroupVm);

                #endregion
                break;
                case eBACnetObjectType.AccessZone://BACnetObjectAccessZone
                #region AccessZone

                var accessZone = newSelectedObject.BACnetObject as BACnetObjectAccessZone;
                var accessZoneVm = new DetailViewControllerBACnetAccessZone(accessZone, _devInstance);
                view = new DetailViewBACnetAccessZone(accessZoneVm);

                #endregion
                break;
                case eBACnetObjectType.AccessPoint://BACnetObjectAccessPoint
                #region AccessPoint

                var accessPoint = newSelectedObject.BACnetObject as BACnetObjectAccessPoint;
                var accessPointVm = new DetailViewControllerBACnetAccessPoint(accessPoint, _devInstance);
                view = new DetailViewBACnetAccessPoint(accessPointVm);

                #endregion
                break;
                default:
                // Types without a case of their own fall back to the proprietary view when the
                // type is proprietary, and to the generic BACnet detail view otherwise.
                if (newSelectedObject.ObjectType.IsProprietary)
                {
                    #region Proprietary

                    var mItem = newSelectedObject.BACnetObject;
                    var mItemVM = new DetailViewControllerBACnetProprietary(mItem, _devInstance);
                    view = new DetailViewBACnetProprietary(mItemVM);

                    #endregion
                }
                else
                {
                    #region default

                    var mItem = newSelectedObject.BACnetObject;
                    var mItemVM = new DetailViewControllerBACnet(mItem, _devInstance);
                    view = new DetailViewBACnet(mItemVM);

                    #endregion
                }
                break;
            }
            ShowDetailView(view);
            MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            return true;
        }

        /// <summary>
        /// Hides the project details grid, releases the previous view's controller and then adds
        /// the new view. The removal has to come first, because it clears every child of the
        /// details grid.
        /// </summary>
        void ShowDetailView(System.Windows.Controls.UserControl view)
        {
            MainWindow.projectDetailsMainGrid.Visibility = Visibility.Collapsed;
            RemoveOldViewFromDetailsMainGrid();
            AddNewViewToDetailsMainGrid(view);
        }

        private void AddNewViewToDetailsMainGrid(System.Windows.Controls.UserControl view)
        {
            // The view covers columns 0 to 2 and rows 0 to 2 of the details grid.
            System.Windows.Controls.Grid.SetColumn(view, 0);
            System.Windows.Controls.Grid.SetColumnSpan(view, 3);
            System.Windows.Controls.Grid.SetRow(view, 0);
            System.Windows.Controls.Grid.SetRowSpan(view, 3);

            MainWindow.detailsMainGrid.Children.Add(view);

            // Only a DataContext that is a DetailViewControllerBACnet starts listening for refresh
            // events; a view with any other controller is added without it.
            var vm = view.DataContext as DetailViewControllerBACnet;
            if (vm != null)
            {
                vm.ListenToRefreshEvent();
            }
        }

        void RemoveOldViewFromDetailsMainGrid()
        {
            // Runs through UIHelper.Invoke on the main window. Only the first child's controller
            // is examined: a device controller flushes its changed-value lists, and any other
            // DetailViewController is cleaned up. All children are then removed, and with no child
            // nothing happens.
            UIHelper.Invoke(MainWindow, () =>
                                    {
                                        if (MainWindow.detailsMainGrid.Children.Count > 0)
                                        {
                                            var child = MainWindow.detailsMainGrid.Children[0] as System.Windows.FrameworkElement;
                                            if (child != null)
                                            {
                                                var vmDevice = child.DataContext as DeviceViewControllerBACnet;
                                                if (vmDevice != null)
                                                {
                                                    vmDevice.FlushChangedValuesLists();
                                                }
                                                else
                                                {
                                                    var vmDetailView = child.DataContext as DetailViewController;
                                                    if (vmDetailView != null)
                                                    {
                                                        vmDetailView.Cleanup();
                                                    }
                                                }
                                            }
                                            MainWindow.detailsMainGrid.Children.Clear();
                                        }
                                    });
        }

        /// <summary>
        /// Notifies listeners that the filter settings have changed
        /// </summary>
        public void SaveFilterToTempFile()
        {
            // No file is written here; listeners of FilterDict are told to read the current
            // dictionary again.
            NotifyPropertyChanged("FilterDict");
        }

        /// <summary>
        /// Maps a field name to its column caption. An unknown name gives an empty string, which
        /// then appears in the search tooltip as an empty entry followed by a separator.
        /// </summary>
        private string GetHeaderCaption(string fieldName)
        {
            var ret = string.Empty;
            switch (fieldName)
            {
                case "ObjectId": ret = HeaderObjectId;
                    break;
                case "ObjectName": ret = HeaderObjectName;
                    break;
                case "ObjectTypeName": ret = HeaderObjectType;
                    break;
                case "ObjectTypeNameShort": ret = HeaderObjectTypeShort;
                    break;
                case "Description": ret = HeaderDescription;
                    break;
                case "StatusInAlarm": ret = HeaderAlarm;
                    break;
                case "StatusFault": ret = HeaderFault;
                    break;
                case "IsOutOfService": ret = HeaderOutOfService;
                    break;
                case "IsOverridden": ret = HeaderOverridden;
                    break;
                case "PresentValue": ret = HeaderPresentValue;
                    break;
                case "COVSubscription": ret = HeaderCovSubscription;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Copies the selected device's name, instance number and description into each Device row
        /// of the filtered ObjectList, so a Device row hidden by a filter or search is not updated.
        /// Both list names are then raised so bindings show the new values.
        /// </summary>
        public void RefreshValues()
        {
            if (_selectedDevice == null || ObjectList == null)
            {
                return;
            }

            foreach (var value in ObjectList)
            {
                if (value.ObjectType == eBACnetObjectType.Device)
                {
                    value.ObjectName = _selectedDevice.DeviceName;
                    value.ObjectId = (uint)_selectedDevice.InstNumber;
                    value.Description = _selectedDevice.Description;
                }
            }

            NotifyPropertyChanged("ObjectList");
            NotifyPropertyChanged("ObjectListNavigation");
        }

        /// <summary>
        /// Always false for this controller.
        /// </summary>
        public bool HasQuickViewRelevantProperties
        {
            get { return false; }
        }

        #endregion
    }
}
