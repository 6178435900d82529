/*
 * Wraps a lazily created Dictionary so it can be shared across threads and bound to a user
 * interface. Every read and write locks SyncRoot, which is the instance itself. Change
 * notifications are raised only after that lock is released. Each mutation raises property-changed
 * events for Count and "Item[]", then a collection-changed event on the dictionary, and forwards
 * matching events to the Keys and Values views if they have been created. Any handler whose target
 * is a DispatcherObject on another thread is marshalled onto that object's dispatcher, so UI
 * listeners run on their own thread.
 */
using System.Collections.Specialized;
using System;
using System.Windows.Threading;

namespace SyveTor.Tools.ObservableCollectionMt
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;

    public class ObservableDictionaryMt<TKey, TValue> : IDictionary<TKey, TValue>, IDictionary, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first access, so no constructor is needed; every member reaches the storage
        /// through this property.
        /// </summary>
        public Dictionary<TKey, TValue> Dictionary
        {
            get
            {
                return _dictionary ?? (_dictionary = new Dictionary<TKey, TValue>());
            }
        }

        /// <summary>
        /// Duplicate keys throw from Dictionary.Add inside the lock, so no notification is raised
        /// for a failed add.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            lock (SyncRoot)
            {
                Dictionary.Add(key, value);
            }

            this.NotifyPropertyChanged(() => Count);
            this.NotifyPropertyChanged("Item[]");
            // Add events carry no index, because Dictionary has no defined position for a new
            // entry.
            this.NotifyCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
            this.NotifyKeysCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, key));
            this.NotifyValuesCollectionChanged(
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, value));
        }

        public bool ContainsKey(TKey key)
        {
            lock (SyncRoot)
            {
                return Dictionary.ContainsKey(key);
            }
        }

		/// <summary>
		/// Removes by key alone; the value check in the private overload is switched off.
		/// </summary>
		public bool Remove(TKey key)
		{
			return this.Remove(key, false, default(TValue));
		}

		/// <summary>
		/// Shared by key removal and by pair removal through ICollection, where matchValue requires
		/// the stored value to equal expected; a missing key or a mismatched value returns false
		/// and raises nothing.
		/// </summary>
		private bool Remove(TKey key, bool matchValue, TValue expected)
		{
			TValue value;
			bool result;

			int removedIndex = -1;

			lock (SyncRoot)
			{
				if (!Dictionary.TryGetValue(key, out value)
					|| (matchValue && !EqualityComparer<TValue>.Default.Equals(value, expected)))
				{
					return false;
				}

				// The key's position in enumeration order is found from a copy of the keys taken
				// before removal. For keys A, B, C, removing B gives removedIndex 1, which is
				// reported in all three Remove events.
				TKey[] keyArray = new TKey[Dictionary.Count];
				Dictionary.Keys.CopyTo(keyArray, 0);

				for (int i = 0; i < keyArray.Length; ++i)
				{
					if (keyArray[i].Equals(key))
					{
						removedIndex = i;
						break;
					}
				}

				result = Dictionary.Remove(key);
			}

			// Like Add, these notifications are raised after SyncRoot is released.
			this.NotifyPropertyChanged(() => Count);
			this.NotifyPropertyChanged("Item[]");
			this.NotifyCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove,
					new KeyValuePair<TKey, TValue>(key, value),
					removedIndex));
			this.NotifyKeysCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove, key, removedIndex));
			this.NotifyValuesCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove, value, removedIndex));

			return result;
		}


		public bool TryGetValue(TKey key, out TValue value)
		{
			lock (SyncRoot)
			{
				return Dictionary.TryGetValue(key, out value);
			}
		}

		/// <summary>
		/// The getter throws KeyNotFoundException for a missing key, just as Dictionary does.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				lock (SyncRoot)
				{
					return Dictionary[key];
				}
			}
			set
			{
				bool replaced;
				TValue oldValue;

				lock (SyncRoot)
				{
					// Records whether the key existed, and its old value, under the same lock as
					// the write, so the choice between Replace and Add matches the actual change.
					replaced = Dictionary.TryGetValue(key, out oldValue);

					Dictionary[key] = value;
				}

				// A replacement leaves Count and the key set unchanged, so only "Item[]", the pair
				// and the value views are notified; the Replace event pairs the new entry with the
				// old.
				if (replaced)
				{
					this.NotifyPropertyChanged("Item[]");
					this.NotifyCollectionChanged(
						new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Replace,
							new KeyValuePair<TKey, TValue>(key, value),
							new KeyValuePair<TKey, TValue>(key, oldValue)));
					this.NotifyValuesCollectionChanged(
						new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Replace,
							value,
							oldValue));
				}
				else
				{
					// A missing key becomes an ordinary add and raises the same notifications
					// as Add.
					this.NotifyPropertyChanged(() => Count);
					this.NotifyPropertyChanged("Item[]");
					this.NotifyCollectionChanged(
						new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
					this.NotifyKeysCollectionChanged(
						new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Add, key));
					this.NotifyValuesCollectionChanged(
						new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Add, value));
				}
			}
		}

		/// <summary>
		/// These explicit views return the inner Dictionary's own live collections rather than the
		/// notifying KeyCollectionMt and ValueCollectionMt.
		/// </summary>
		ICollection<TKey> IDictionary<TKey, TValue>.Keys
		{
			get { return Dictionary.Keys; }
		}

		ICollection<TValue> IDictionary<TKey, TValue>.Values
		{
			get { return Dictionary.Values; }
		}

		public bool ContainsValue(TValue value)
		{
			lock (SyncRoot)
			{
				return Dictionary.ContainsValue(value);
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			this.Add(item.Key, item.Value);
		}

		/// <summary>
		/// Clear raises Reset on all three collections rather than one Remove per item, so
		/// listeners must reload everything.
		/// </summary>
		public void Clear()
		{
			lock (SyncRoot)
			{
				Dictionary.Clear();
			}

			this.NotifyPropertyChanged(() => Count);
			this.NotifyPropertyChanged("Item[]");
			this.NotifyCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset));
			this.NotifyKeysCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset));
			this.NotifyValuesCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Matches both the key and the value, using the default equality for each.
		/// </summary>
		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			lock (SyncRoot)
			{
				return ((IDictionary<TKey, TValue>)Dictionary).Contains(item);
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			lock (SyncRoot)
			{
				((IDictionary<TKey, TValue>)Dictionary).CopyTo(array, arrayIndex);
			}
		}

		public int Count
		{
			get
			{
				lock (SyncRoot)
				{
					return Dictionary.Count();
				}
			}
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
		{
			get { return ((IDictionary<TKey, TValue>)Dictionary).IsReadOnly; }
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			return this.Remove(item.Key, true, item.Value);
		}

		/// <summary>
		/// Returns an enumerator over a list copied under the lock, so enumeration happens outside
		/// the lock and later changes do not affect it.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			lock (SyncRoot)
			{
				return Dictionary.ToList().GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Non-generic IDictionary members cast their arguments, so a key or value of the wrong
		/// type throws InvalidCastException before any lock is taken.
		/// </summary>
		public void Add(object key, object value)
		{
			this.Add((TKey)key, (TValue)value);
		}

		public bool Contains(object key)
		{
			return this.ContainsKey((TKey)key);
		}

		/// <summary>
		/// Unlike the generic enumerator, this one walks the live inner dictionary and makes no
		/// copy.
		/// </summary>
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return ((IDictionary)Dictionary).GetEnumerator();
		}

		public bool IsFixedSize
		{
		  get { return ((IDictionary)Dictionary).IsFixedSize; }
		}

		/// <summary>
		/// Created lazily and given this instance as SyncRoot, so its reads lock the same object as
		/// the dictionary's writes; key notifications only start once this view exists.
		/// </summary>
		public ICollection Keys
		{
		  get { return _keys ?? (_keys = new KeyCollectionMt(Dictionary) { SyncRoot = SyncRoot }); }
		}

		public void Remove(object key)
		{
			this.Remove((TKey)key);
		}

		public ICollection Values
		{
		  get { return _values ?? (_values = new ValueCollectionMt(Dictionary) { SyncRoot = SyncRoot }); }
		}

		public object this[object key]
		{
			get
			{
				return this[(TKey)key];
			}
			set
			{
				this[(TKey)key] = (TValue)value;
			}
		}

		bool IDictionary.IsReadOnly
		{
			get { return ((IDictionary)Dictionary).IsReadOnly; }
		}

		/// <summary>
		/// The invocation list is copied so each handler can be dispatched on its own. A handler
		/// bound to a DispatcherObject on another thread is run synchronously through
		/// Dispatcher.Invoke at DataBind priority; all others run on the calling thread.
		/// </summary>
		protected void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			Delegate[] delegates = null;

			// This lock is on the inner dictionary, not SyncRoot, and is released before any
			// handler runs.
			lock (Dictionary)
			{
				NotifyCollectionChangedEventHandler eve = this.CollectionChanged;
				if (eve != null)
				{
					delegates = eve.GetInvocationList();
				}
			}

			if (delegates != null)
			{
				foreach (NotifyCollectionChangedEventHandler handler in delegates)
				{
					DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
					if (dispatcherObject != null && !dispatcherObject.CheckAccess())
					{
						dispatcherObject.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
					}
					else
					{
						handler(this, e);
					}
				}
			}
		}
		protected void NotifyKeysCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_keys != null)
				_keys.NotifyCollectionChanged(e);
		}

		protected void NotifyValuesCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_values != null)
				_values.NotifyCollectionChanged(e);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			lock (SyncRoot)
			{
				((ICollection)Dictionary).CopyTo(array, index);
			}
		}

		/// <summary>
		/// Always reports true, because every member in this class locks SyncRoot itself.
		/// </summary>
		public bool IsSynchronized
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the dictionary object itself, so outside code that locks the instance blocks all
		/// of these operations.
		/// </summary>
		public object SyncRoot
		{
			get { return this; }
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;
		public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Takes the property name from a member-access lambda, so () =&gt; Count raises "Count";
        /// any other kind of lambda body raises nothing.
        /// </summary>
        protected void NotifyPropertyChanged<T2>(Expression<Func<T2>> propAccess)
        {
            if (PropertyChanged != null)
            {
                var memberExpr = propAccess.Body as MemberExpression;

                if (memberExpr == null)
                    return;

                PropertyChanged(this, new PropertyChangedEventArgs(memberExpr.Member.Name));
            }
        }

        /// <summary>
        /// Forwards a prepared event with any sender, in contrast to the overloads that always pass
        /// this instance.
        /// </summary>
        protected void NotifyPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(obj, e);
            }
        }

		#region Fields

		private Dictionary<TKey, TValue> _dictionary;
		private KeyCollectionMt _keys;
		private ValueCollectionMt _values;

		#endregion

		#region Nested Types

		/// <summary>
		/// Read-only key view that shares the outer dictionary's storage and lock, and raises the
		/// key events forwarded from the outer class.
		/// </summary>
		private class KeyCollectionMt
			: ICollection, INotifyCollectionChanged
		{
			#region Constructors

			public KeyCollectionMt(Dictionary<TKey, TValue> dictionary)
			{
				this.Dictionary = dictionary;
			}

			#endregion

			#region Methods

			/// <summary>
			/// The cast requires a TKey[]; any other Array type throws InvalidCastException.
			/// </summary>
			public void CopyTo(Array array, int index)
			{
				lock (SyncRoot)
				{
					this.Dictionary.Keys.CopyTo((TKey[])array, index);
				}
			}

			public int Count
			{
				get
				{
					lock (SyncRoot)
					{
						return this.Dictionary.Keys.Count;
					}
				}
			}

			public bool IsSynchronized
			{
				get { return true; }
			}

			public object SyncRoot { get; set; }

			public IEnumerator GetEnumerator()
			{
				lock (SyncRoot)
				{
					return this.Dictionary.Keys.ToList().GetEnumerator();
				}
			}

			#endregion

			#region INotifyCollectionChanged Members

			public event NotifyCollectionChangedEventHandler CollectionChanged;

			/// <summary>
			/// Unlike the outer class, handlers here run while the lock on the inner dictionary is
			/// still held, including any Dispatcher.Invoke call.
			/// </summary>
			public void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
				lock (Dictionary)
				{
					NotifyCollectionChangedEventHandler eve = this.CollectionChanged;
					if (eve != null)
					{
						Delegate[] delegates = eve.GetInvocationList();
						foreach (NotifyCollectionChangedEventHandler handler in delegates)
						{
							DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                            if (dispatcherObject != null && !dispatcherObject.CheckAccess())
							{
								dispatcherObject.Dispatcher.Invoke(
									System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
							}
							else
							{
								handler(this, e);
							}
						}
					}
				}
			}

			#endregion

			#region Properties

			private Dictionary<TKey, TValue> Dictionary { get; set; }

			#endregion
		}

		/// <summary>
		/// Value view built the same way as KeyCollectionMt, using Dictionary.Values and the value
		/// events.
		/// </summary>
		private class ValueCollectionMt : ICollection, INotifyCollectionChanged
		{
			#region Constructors

			public ValueCollectionMt(Dictionary<TKey, TValue> dictionary)
			{
				this.Dictionary = dictionary;
			}

			#endregion

			#region Methods

			public void CopyTo(Array array, int index)
			{
				lock (SyncRoot)
				{
					// Only a TValue[] is accepted here; any other array type fails the cast.
					this.Dictionary.Values.CopyTo((TValue[])array, index);
				}
			}

			public int Count
			{
				get
				{
					lock (SyncRoot)
					{
						return this.Dictionary.Values.Count;
					}
				}
			}

			public bool IsSynchronized
			{
				get { return true; }
			}

			public object SyncRoot { get; set; }

			public IEnumerator GetEnumerator()
			{
				lock (SyncRoot)
				{
					return this.Dictionary.Values.ToList().GetEnumerator();
				}
			}

			#endregion

			#region INotifyCollectionChanged Members

			public event NotifyCollectionChangedEventHandler CollectionChanged;

			public void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
				lock (Dictionary)
				{
					NotifyCollectionChangedEventHandler eve = this.CollectionChanged;
					if (eve != null)
					{
						Delegate[] delegates = eve.GetInvocationList();
						foreach (NotifyCollectionChangedEventHandler handler in delegates)
						{
							DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                            if (dispatcherObject != null && !dispatcherObject.CheckAccess())
							{
								dispatcherObject.Dispatcher.Invoke(
									System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
							}
							else
							{
								handler(this, e);
							}
						}
					}
				}
			}

			#endregion

			#region Properties

			private Dictionary<TKey, TValue> Dictionary { get; set; }

			#endregion
		}

		#endregion
	}
}
