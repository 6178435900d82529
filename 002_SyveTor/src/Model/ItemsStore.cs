using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using BACnetDevice = SyveTor.Model.BACnet.BACnetDevice;
using BACnetObject = SyveTor.Model.BACnet.BACnetObject;
using LibBACnetObject = SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;

namespace SyveTor.Model
{
    /// <summary>
    /// Store of the device and object models, and the loader that reads the objects' properties.
    /// A loading queue runs until the next queue is taken or loading is stopped; a break pauses it
    /// while another caller loads objects of its own.
    /// </summary>
    public class ItemsStore
    {
        private static readonly ItemsStore _sharedInstance = new ItemsStore();
        private static readonly DictionaryMt<uint, BACnetDevice> _devicePool = new DictionaryMt<uint, BACnetDevice>();
        private static readonly DictionaryMt<LibBACnetObject, BACnetObject> _objectPool = new DictionaryMt<LibBACnetObject, BACnetObject>();
        private readonly HashSet<Guid> _breaks = new HashSet<Guid>();
        private IList<BACnetObject> _currentQueue = new List<BACnetObject>();
        private int _stopCount;

        public static ItemsStore SharedInstance => _sharedInstance;

        /// <summary>
        /// Device models by instance number.
        /// </summary>
        public static DictionaryMt<uint, BACnetDevice> DevicePool => _devicePool;

        /// <summary>
        /// The devices found on the network; the same store as DevicePool.
        /// </summary>
        public static DictionaryMt<uint, BACnetDevice> Devices => _devicePool;

        /// <summary>
        /// Object models of all devices, by their library object.
        /// </summary>
        public static DictionaryMt<LibBACnetObject, BACnetObject> ObjectPool => _objectPool;

        /// <summary>
        /// Progress of a loading run; the sender is the device instance whose objects load.
        /// </summary>
        public event EventHandler<BACeyeLoadingObjectsEventArgs> LoadingStatus;

        #region Devices and objects

        /// <summary>
        /// The model of a device; a device found again keeps its model.
        /// </summary>
        public static BACnetDevice CreateBACnetDevice(BACnetDeviceInstance instance, Project currentProject)
        {
            lock (DevicePool.SyncRoot)
            {
                if (!DevicePool.TryGetValue(instance.InstNumber, out var device))
                {
                    device = new BACnetDevice(instance, currentProject);
                    DevicePool.Add(instance.InstNumber, device);
                }
                return device;
            }
        }

        /// <summary>
        /// The model of an object of the device, of the class named after its object type
        /// (BACnetObjectProprietary for vendor types, the base class for types without a model); an
        /// object keeps its model once made.
        /// </summary>
        public static BACnetObject CreateBACnetObject(BACnetDevice device, LibBACnetObject baseObject)
        {
            lock (ObjectPool.SyncRoot)
            {
                if (!ObjectPool.TryGetValue(baseObject, out var bacnetObject))
                {
                    var modelType = baseObject.ObjectType.IsProprietary ? typeof(BACnet.BACnetObjectProprietary) : GetModelType(baseObject.ObjectType.EnumValue);
                    bacnetObject = (BACnetObject)Activator.CreateInstance(modelType, baseObject, device.CurrentProject, device.ReadPropMultipleServiceSupported);
                    ObjectPool.Add(baseObject, bacnetObject);
                    device.BACnetObjects[baseObject.ObjectId] = bacnetObject;
                }
                return bacnetObject;
            }
        }

        /// <summary>
        /// Model classes are named BACnetObject plus the object type's name, compared without case;
        /// three types have models of other names.
        /// </summary>
        private static Type GetModelType(eBACnetObjectType objectType)
        {
            string name;
            switch (objectType)
            {
                case eBACnetObjectType.Calendar:
                    name = "CalendarObject";
                    break;
                case eBACnetObjectType.Event_Enrollment:
                    name = "EventEnrollment";
                    break;
                case eBACnetObjectType.AccessCredential:
                    name = "AccessCredentials";
                    break;
                default:
                    name = objectType.ToString();
                    break;
            }
            return typeof(BACnetObject).Assembly.GetType(typeof(BACnetObject).FullName + name, false, true) ?? typeof(BACnetObject);
        }

        public static bool TryGetBACnetObject(uint deviceInstNumber, BACnetObjectId objectId, out BACnetObject bacnetObject)
        {
            bacnetObject = null;
            return DevicePool.TryGetValue(deviceInstNumber, out var device) && device.BACnetObjects.TryGetValue(objectId, out bacnetObject);
        }

        /// <summary>
        /// Stops all loading and forgets every device and object.
        /// </summary>
        public static void CleanUp()
        {
            SharedInstance.StopAllLoadings();
            ObjectPool.Clear();
            DevicePool.Clear();
        }

        #endregion Devices and objects

        #region Loading

        /// <summary>
        /// A new queue to fill and hand to LoadObjects; it ends the queue loading so far.
        /// </summary>
        public IList<BACnetObject> GetNextLoadingQueue()
        {
            var queue = new List<BACnetObject>();
            _currentQueue = queue;
            return queue;
        }

        /// <summary>
        /// Reads the properties of the queued objects, reporting each through LoadingStatus.
        /// </summary>
        /// <param name="device">Device the objects belong to</param>
        /// <param name="loadingQueue">Queue from GetNextLoadingQueue or BreakLoading</param>
        /// <param name="onlyListProperties">true: only the properties the object list shows</param>
        /// <param name="inBackground">true: load on the project's loader thread and return at once</param>
        public void LoadObjects(BACnetDevice device, IList<BACnetObject> loadingQueue, bool onlyListProperties, bool inBackground)
        {
            if (inBackground)
            {
                var thread = new Thread(() => LoadObjects(device, loadingQueue, onlyListProperties, false)) { IsBackground = true };
                device.CurrentProject.LoadObjectsThread = thread;
                thread.Start();
                return;
            }
            var stopCount = _stopCount;
            var count = 0;
            for (var i = 0; i < loadingQueue.Count && WaitForTurn(loadingQueue, stopCount); i++)
            {
                var bacnetObject = loadingQueue[i];
                bacnetObject.ReadProperties(false, onlyListProperties);
                SubscribeInQuickView(device, bacnetObject);
                count = i + 1;
                OnLoadingStatus(device.Instance, new BACeyeLoadingObjectsEventArgs(
                    Resources.StatusBarStateLoadingObjects + Resources.WhiteSpace + bacnetObject.ObjectName.Value, loadingQueue.Count, count, false));
            }
            OnLoadingStatus(device.Instance, new BACeyeLoadingObjectsEventArgs(Resources.StatusBarStateReady, loadingQueue.Count, count, true));
        }

        /// <summary>
        /// Creates the models of the given objects of the device, adds them to the queue and loads
        /// them; objects queued before (e.g. of another device) are not loaded again.
        /// </summary>
        /// <param name="readAllProperties">false: only the properties the object list shows</param>
        public void LoadObjectsForDevice(IList<BACnetObject> loadingQueue, BACnetDevice device, IEnumerable<BACnetObjectId> objectIds, bool readAllProperties)
        {
            var addedObjects = new List<BACnetObject>();
            foreach (var objectId in objectIds)
            {
                var baseObject = device.Instance.Objects.TryGetValue(objectId, out var existing)
                    ? existing as LibBACnetObject
                    : device.Instance.CreateNewBaseObject(objectId);
                if (baseObject != null)
                {
                    addedObjects.Add(CreateBACnetObject(device, baseObject));
                }
            }
            foreach (var bacnetObject in addedObjects)
            {
                loadingQueue.Add(bacnetObject);
            }
            LoadObjects(device, addedObjects, !readAllProperties, false);
        }

        /// <summary>
        /// Loads all properties of the device's objects of one type, reading the device's object
        /// list first if it has not been read.
        /// </summary>
        public void LoadObjectsForDevice(IList<BACnetObject> loadingQueue, BACnetDevice device, eBACnetObjectType objectType)
        {
            var objectIds = device.Instance.Objects.Count < 2
                ? GetListOfBacNetObjectIdsFromDevice(device)
                : device.Instance.Objects.Keys.ToList();
            LoadObjectsForDevice(loadingQueue, device, objectIds.Where(id => id.type == objectType).ToList(), true);
        }

        /// <summary>
        /// Reads the device's object list, reporting the progress; empty if it cannot be read.
        /// </summary>
        public List<BACnetObjectId> GetListOfBacNetObjectIdsFromDevice(BACnetDevice device)
        {
            var stopCount = _stopCount;
            var objectIds = device.GetListOfBacNetObjectIdsFromDevice((sender, e) =>
            {
                e.IsCanceled = stopCount != _stopCount;
                OnLoadingStatus(device.Instance, new BACeyeLoadingObjectsEventArgs(Resources.StatusBarStateReadingObjectIds,
                    e.TotalNumberOfObjectIds, e.NumberOfObjectIdsRead, false, true));
            });
            return objectIds ?? new List<BACnetObjectId>();
        }

        /// <summary>
        /// Ends the loading running now after the object being read.
        /// </summary>
        public void StopLoading()
        {
            StopLoading(true);
        }

        /// <param name="reportFinished">true: also report the loading as finished</param>
        public void StopLoading(bool reportFinished)
        {
            Interlocked.Increment(ref _stopCount);
            if (reportFinished)
            {
                OnLoadingStatus(this, new BACeyeLoadingObjectsEventArgs(Resources.StatusBarStateReady, 0, 0, true));
            }
        }

        /// <summary>
        /// Pauses the running queue until ResumeLoading with the same id, and returns a queue for
        /// the caller's own loading.
        /// </summary>
        public IList<BACnetObject> BreakLoading(Guid breakId)
        {
            lock (_breaks)
            {
                _breaks.Add(breakId);
            }
            return new List<BACnetObject>();
        }

        public void ResumeLoading(Guid breakId)
        {
            lock (_breaks)
            {
                _breaks.Remove(breakId);
                Monitor.PulseAll(_breaks);
            }
        }

        /// <summary>
        /// Ends the running queue and every pause.
        /// </summary>
        public void StopAllLoadings()
        {
            Interlocked.Increment(ref _stopCount);
            _currentQueue = null;
            lock (_breaks)
            {
                _breaks.Clear();
                Monitor.PulseAll(_breaks);
            }
        }

        /// <summary>
        /// Waits while a break pauses the running queue; false once the loading is to end (stopped
        /// since it began, or its queue replaced). A queue of a break is not paused.
        /// </summary>
        private bool WaitForTurn(IList<BACnetObject> loadingQueue, int stopCount)
        {
            if (loadingQueue == _currentQueue)
            {
                lock (_breaks)
                {
                    while (_breaks.Count > 0)
                    {
                        Monitor.Wait(_breaks);
                    }
                }
                return stopCount == _stopCount && loadingQueue == _currentQueue;
            }
            return stopCount == _stopCount;
        }

        /// <summary>
        /// Hands a loaded object to the quick view, which attaches it to its waiting entry.
        /// </summary>
        private static void SubscribeInQuickView(BACnetDevice device, BACnetObject bacnetObject)
        {
            device.CurrentProject.QuickViewController?.SubscribeObject(bacnetObject);
        }

        private void OnLoadingStatus(object sender, BACeyeLoadingObjectsEventArgs e)
        {
            LoadingStatus?.Invoke(sender, e);
        }

        #endregion Loading
    }
}
