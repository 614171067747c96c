using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalriTia.Common.Extensions;
using System.ComponentModel;
using System.Collections.Specialized;

namespace GalriTia.Common.Base
{
	[Serializable]
	public class ObservableCollectionExt<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Removes all items and raises one notification batch instead of one per item.
		/// </summary>
		public void RemoveItems(IEnumerable<T> items)
		{
			// Throws if a CollectionChanged handler is changing the collection during
			// notification.
			CheckReentrancy();
			items.ForEach(i => Items.Remove(i));
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			// Items are enumerated again here, so a lazy sequence must yield the same items as
			// during removal.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items.ToList()));
		}

		/// <summary>
		/// Silent methods change the list without any notification; bound views will not see the
		/// change.
		/// </summary>
		public void AddSilently(T item)
		{
			Items.Add(item);
		}

		public void InsertSilently(int index, T item)
		{
			Items.Insert(index, item);
		}

		public bool RemoveSilently(T item)
		{
			return Items.Remove(item);
		}
	}
}
