/*
 * ObservableCollection with batch removal that raises one Remove event instead of one per item,
 * plus Silently methods that change the inner list without any notification.
 */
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
		public void RemoveItems(IEnumerable<T> items)
		{
			// Throws if called from inside a CollectionChanged handler while more than one handler
			// is attached.
			CheckReentrancy();
			var removed = new List<T>();
			items.ForEach(i => { if (Items.Remove(i)) removed.Add(i); });
			// If none of the items was present, no event is raised.
			if (removed.Count == 0)
				return;
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			// Only the items found are reported; owners read them from OldItems.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
		}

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
