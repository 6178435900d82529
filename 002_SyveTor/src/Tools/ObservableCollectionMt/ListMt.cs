namespace SyveTor.Tools.ObservableCollectionMt
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// List that may be used from several threads: every member locks SyncRoot, and enumeration
    /// runs over a copy taken under the lock. Callers that read and change it in several steps
    /// lock SyncRoot themselves; the lock is re-entrant.
    /// </summary>
    public class ListMt<T> : IList<T>
    {
        private readonly List<T> _list;

        public ListMt()
        {
            _list = new List<T>();
        }

        public ListMt(IEnumerable<T> collection)
        {
            _list = new List<T>(collection);
        }

        /// <summary>
        /// The list itself, not a copy; a caller that uses it while other threads may change the
        /// list locks SyncRoot.
        /// </summary>
        public List<T> List
        {
            get { return _list; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return _list.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get
            {
                lock (SyncRoot)
                {
                    return _list[index];
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    _list[index] = value;
                }
            }
        }

        public void Add(T item)
        {
            lock (SyncRoot)
            {
                _list.Add(item);
            }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            lock (SyncRoot)
            {
                _list.AddRange(collection);
            }
        }

        public void Insert(int index, T item)
        {
            lock (SyncRoot)
            {
                _list.Insert(index, item);
            }
        }

        public bool Remove(T item)
        {
            lock (SyncRoot)
            {
                return _list.Remove(item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (SyncRoot)
            {
                _list.RemoveAt(index);
            }
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                _list.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (SyncRoot)
            {
                return _list.Contains(item);
            }
        }

        public int IndexOf(T item)
        {
            lock (SyncRoot)
            {
                return _list.IndexOf(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (SyncRoot)
            {
                _list.CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (SyncRoot)
            {
                // A copy, so that changes from other threads never break an enumeration.
                return _list.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
