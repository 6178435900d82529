using System.Collections.Specialized;
using System.Windows.Threading;

namespace SyveTor.Tools.ObservableCollectionMt
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Observable collection that may be changed from any thread: each collection change handler
    /// runs on its own dispatcher thread when its target is a WPF object owned by another thread,
    /// as in ObservableDictionaryMt. Callers that read and change it in several steps lock
    /// SyncRoot.
    /// </summary>
    public class ObservableCollectionMt<T> : ObservableCollection<T>
    {
        public ObservableCollectionMt()
        {
        }

        public ObservableCollectionMt(IEnumerable<T> collection) : base(collection)
        {
        }

        public object SyncRoot
        {
            get { return ((ICollection)this).SyncRoot; }
        }

        /// <summary>
        /// Adds the items one by one, so each raises its own Add notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler eve = this.CollectionChanged;
            if (eve != null)
            {
                foreach (NotifyCollectionChangedEventHandler handler in eve.GetInvocationList())
                {
                    DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        // Invoke is synchronous, so the collection does not change again before
                        // the UI thread has seen this change.
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
            }
        }
    }
}
