/*
 * Wraps one private Dictionary and guards it with one private lock object, which SyncRoot hands
 * out so outside code can join the same lock. Each member holds the lock only for a single call on
 * the inner dictionary, except IsReadOnly and SyncRoot, which take no lock. The indexer getter
 * throws on a missing key and Add throws on a duplicate key, as Dictionary does; the lock is
 * released before the exception reaches the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Dictionary for use from several threads. Every call locks SyncRoot; callers that need
    /// several calls to act as one lock SyncRoot themselves. Keys, Values and enumeration work on
    /// a copy, so another thread may change the dictionary while a caller walks it.
    /// </summary>
    public class DictionaryMt<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Holds every entry; this class touches it only inside lock(_syncRoot).
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
        /// <summary>
        /// Hold this lock around a check-then-act pair such as ContainsKey then Add, or another
        /// thread can add the same key in between.
        /// </summary>
        private readonly object _syncRoot = new object();

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException; TryGetValue answers false instead. The
            // setter adds a new key or replaces an existing value.
            get { lock (_syncRoot) { return _dictionary[key]; } }
            set { lock (_syncRoot) { _dictionary[key] = value; } }
        }

        public int Count
        {
            get { lock (_syncRoot) { return _dictionary.Count; } }
        }

        public ICollection<TKey> Keys
        {
            // ToList copies the keys under the lock, so the returned list does not follow later
            // changes, and changing the list does not change the dictionary.
            get { lock (_syncRoot) { return _dictionary.Keys.ToList(); } }
        }

        public ICollection<TValue> Values
        {
            get { lock (_syncRoot) { return _dictionary.Values.ToList(); } }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            lock (_syncRoot) { _dictionary.Add(key, value); }
        }

        public bool ContainsKey(TKey key)
        {
            lock (_syncRoot) { return _dictionary.ContainsKey(key); }
        }

        public bool Remove(TKey key)
        {
            lock (_syncRoot) { return _dictionary.Remove(key); }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_syncRoot) { return _dictionary.TryGetValue(key, out value); }
        }

        public void Clear()
        {
            lock (_syncRoot) { _dictionary.Clear(); }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // All pairs are copied under the lock, which costs O(n) per enumeration, and the
            // enumerator then walks the copy without the lock.
            lock (_syncRoot) { return _dictionary.ToList().GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (_syncRoot) { return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item); }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Throws if the array is too small; size it from Count inside the same SyncRoot lock,
            // or the count may change in between.
            lock (_syncRoot) { ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex); }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (_syncRoot) { return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Remove(item); }
        }
    }
}
