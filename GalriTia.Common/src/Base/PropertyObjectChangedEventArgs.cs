/*
 * Carries one change on a PropertyObject. It is either a value change with old and new values, or
 * a collection change that wraps the source collection and its NotifyCollectionChangedEventArgs.
 * Cancel, RaisePropertyObjectChanged and DisposeOldValues can be set by whoever receives the args,
 * while the constructor fixes AvoidMultipleSucceedingUndoRedoEntries.
 */
using System;
using System.Collections.Specialized;
using System.Collections;

namespace GalriTia.Common.Base
{
	public class PropertyObjectChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The value-change constructor leaves this at the enum's default value; only the
		/// collection constructor sets it.
		/// </summary>
		private readonly PropertyObjectChangedSenderType _type;
		private readonly PropertyObject _object;
		private readonly INotifyCollectionChanged _collection;
		private readonly string _propertyName;
		private readonly object _oldValue;
		private readonly object _newValue;
		private readonly NotifyCollectionChangedEventArgs _notifyCollectionChangedEventArgs;

		/// <summary>
		/// Value-change form: NewItems, OldItems and Collection stay null.
		/// </summary>
		internal PropertyObjectChangedEventArgs(PropertyObject obj, string propertyName, object oldValue, object newValue)
		{
			_object = obj;
			_propertyName = propertyName;
			_oldValue = oldValue;
			_newValue = newValue;

			//one edit => one undo entry
			// bool => either true or false, so one undo entry is fine.
			// Other types: string, int, double, etc: A single edit could result in multiple succeeding undo entries.
			// (e.g. changing a number from 7 to 7.45: 3 undo entries)
			if (newValue is Boolean)
				AvoidMultipleSucceedingUndoRedoEntries = false;
			else
				AvoidMultipleSucceedingUndoRedoEntries = true;
			// Both constructors start with DisposeOldValues true; RaisePropertyObjectChanged and
			// Cancel start false.
			DisposeOldValues = true;
		}

		/// <summary>
		/// Collection form: OldValue and NewValue stay null, and
		/// AvoidMultipleSucceedingUndoRedoEntries stays false.
		/// </summary>
		internal PropertyObjectChangedEventArgs(PropertyObject obj, string propertyName,
			INotifyCollectionChanged collection, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			_type = PropertyObjectChangedSenderType.Collection;
			_object = obj;
			_propertyName = propertyName;
			_collection = collection;
			_notifyCollectionChangedEventArgs = notifyCollectionChangedEventArgs;
			DisposeOldValues = true;
		}

		public PropertyObjectChangedSenderType Type
		{
			get { return _type; }
		}

		public PropertyObject Object
		{
			get { return _object; }
		}

		public string PropertyName
		{
			get { return _propertyName; }
		}

		public INotifyCollectionChanged Collection
		{
			get { return _collection; }
		}

		public object OldValue
		{
			get { return _oldValue; }
		}

		public object NewValue
		{
			get { return _newValue; }
		}

		public IList NewItems
		{
			// Null for value-change args, which carry no collection event.
			get { return _notifyCollectionChangedEventArgs == null ? null :
					_notifyCollectionChangedEventArgs.NewItems; }
		}

		public IList OldItems
		{
			get { return _notifyCollectionChangedEventArgs == null ? null :
					_notifyCollectionChangedEventArgs.OldItems; }
		}

		public NotifyCollectionChangedEventArgs NotifyCollectionChangedEventArgs
		{
			get { return _notifyCollectionChangedEventArgs; }
		}

		public bool RaisePropertyObjectChanged { get; set; }

		public bool DisposeOldValues { get; set; }

		public bool AvoidMultipleSucceedingUndoRedoEntries { get; private set; }

		public bool Cancel { get; set; }
	}
}
