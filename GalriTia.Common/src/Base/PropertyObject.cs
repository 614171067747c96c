using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GalriTia.Common.Base
{
	/// <summary>
	/// Object whose properties live in a named store. Property values that are PropertyObjects
	/// (also inside stored collections) become children: their Parent is set and their changes
	/// bubble up through PropertyObjectChanged.
	/// </summary>
	public class PropertyObject : DirtyableObject, IPropertyObject
	{
		#region Fields

		private Dictionary<string, object> _properties = new Dictionary<string, object>();

		#endregion

		#region Events

		public event PropertyObjectChangedEventHandler PropertyObjectChanged;

		/// <summary>
		/// Raised once for every change that raises PropertyObjectChanged, on the changed object
		/// itself (not again while bubbling), before the old value is disposed.
		/// </summary>
		public static event PropertyObjectChangedEventHandler AnyPropertyObjectChanged;

		#endregion

		#region Properties

		[XmlIgnore]
		public PropertyObject Parent { get; private set; }

		[XmlIgnore]
		public bool IsDisposed { get; private set; }

		[XmlIgnore]
		public bool IsCloned { get; private set; }

		protected IEnumerable<PropertyInfo> PropertyInfos
		{
			get { return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance); }
		}

		/// <summary>
		/// PropertyObjects stored as values or as items of stored collections.
		/// </summary>
		private IEnumerable<PropertyObject> Children
		{
			get
			{
				foreach (object value in _properties.Values)
				{
					if (value is PropertyObject)
						yield return (PropertyObject)value;
					else if (value is INotifyCollectionChanged)
						foreach (PropertyObject item in ((IEnumerable)value).OfType<PropertyObject>())
							yield return item;
				}
			}
		}

		#endregion

		#region Initialize, get and set

		protected void InitializeProperty<T>(string propertyName)
		{
			InitializeProperty(propertyName, (object)default(T));
		}

		protected void InitializeProperty<T>(string propertyName, T defaultValue)
		{
			InitializeProperty(propertyName, (object)defaultValue);
		}

		protected void InitializeProperty<T>(Expression<Func<T>> property)
		{
			InitializeProperty(GetPropertyName(property), (object)default(T));
		}

		protected void InitializeProperty<T>(Expression<Func<T>> property, T defaultValue)
		{
			InitializeProperty(GetPropertyName(property), (object)defaultValue);
		}

		/// <summary>
		/// Registers the property with its first value; OnPropertySet is not called.
		/// </summary>
		protected void InitializeProperty(string propertyName, object defaultValue)
		{
			_properties[propertyName] = defaultValue;
			Attach(defaultValue);
		}

		public T GetProperty<T>(string propertyName)
		{
			object value = GetProperty(propertyName);
			return value == null ? default(T) : (T)value;
		}

		/// <summary>
		/// Both GetProperty forms read through this one, so a subclass can change what is read.
		/// </summary>
		public virtual object GetProperty(string propertyName)
		{
			return GetStoredValue(propertyName);
		}

		protected void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
		{
			SetProperty(propertyName, (object)value, PropertyObjectChangedNotificationLevel.PropertyObjectChanged);
		}

		protected void SetProperty(object value, PropertyObjectChangedNotificationLevel notificationLevel, [CallerMemberName] string propertyName = null)
		{
			SetProperty(propertyName, value, notificationLevel);
		}

		/// <summary>
		/// Stores the value of an initialized property. An equal value is ignored unless the level
		/// is Force, and OnPropertySetting can refuse the change. Levels: PropertyObjectChanged and
		/// Force do everything (OnPropertySet, PropertyChanged, IsDirty, PropertyObjectChanged);
		/// NotifyPropertyChangedOnly calls OnPropertySet and raises PropertyChanged; Mute calls
		/// OnPropertySet only; Size raises PropertyChanged only; None only stores. A replaced
		/// IDisposable is disposed last, if the event args and OnCanDisposeOldPropertyValue allow.
		/// </summary>
		public void SetProperty(string propertyName, object value,
			PropertyObjectChangedNotificationLevel notificationLevel = PropertyObjectChangedNotificationLevel.PropertyObjectChanged)
		{
			object oldValue = GetStoredValue(propertyName);
			bool changed = !Equals(oldValue, value);
			if (!changed && notificationLevel != PropertyObjectChangedNotificationLevel.Force)
				return;

			if (!OnPropertySetting(propertyName, oldValue, value))
				return;

			_properties[propertyName] = value;
			if (changed)
			{
				Detach(oldValue);
				Attach(value);
			}

			PropertyObjectChangedEventArgs eventArgs = new PropertyObjectChangedEventArgs(this, propertyName, oldValue, value);
			bool full = notificationLevel == PropertyObjectChangedNotificationLevel.PropertyObjectChanged ||
				notificationLevel == PropertyObjectChangedNotificationLevel.Force;

			if (full || notificationLevel == PropertyObjectChangedNotificationLevel.NotifyPropertyChangedOnly ||
				notificationLevel == PropertyObjectChangedNotificationLevel.Mute)
				OnPropertySet(propertyName, oldValue, value);

			if (full || notificationLevel == PropertyObjectChangedNotificationLevel.NotifyPropertyChangedOnly ||
				notificationLevel == PropertyObjectChangedNotificationLevel.Size)
				OnNotifyPropertyChanged(propertyName);

			if (full)
			{
				IsDirty = true;
				RaisePropertyObjectChanged(eventArgs);
			}

			if (changed)
				DisposeOldValue(oldValue, eventArgs);
		}

		public IEnumerable<string> GetPropertyNamesWithAttribute<TAttribute>() where TAttribute : Attribute
		{
			return PropertyInfos.Where(p => p.IsDefined(typeof(TAttribute), true)).Select(p => p.Name);
		}

		public TAttribute GetPropertyNameAttributeOfType<TAttribute>(string propertyName) where TAttribute : Attribute
		{
			return PropertyInfos.First(p => p.Name == propertyName).GetCustomAttributes(typeof(TAttribute), true)
				.OfType<TAttribute>().FirstOrDefault();
		}

		/// <summary>
		/// Names of the stored properties whose current value is a T.
		/// </summary>
		public IEnumerable<string> GetPropertyNamesOfType<T>()
		{
			return _properties.Where(p => p.Value is T).Select(p => p.Key).ToList();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Memberwise copy with a fresh store: collections are new and empty, cloneable values (and
		/// so PropertyObjects) are cloned, others are shared. No subscribers and no parent are
		/// copied. OnCloning runs last.
		/// </summary>
		public object Clone()
		{
			PropertyObject clone = (PropertyObject)MemberwiseClone();
			clone.ClearPropertyChangedHandlers();
			clone.PropertyObjectChanged = null;
			clone.Parent = null;
			clone.IsCloned = true;
			clone._properties = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> property in _properties)
			{
				object value = property.Value;
				if (value is INotifyCollectionChanged)
					value = Activator.CreateInstance(value.GetType());
				else if (value is ICloneable)
					value = ((ICloneable)value).Clone();
				clone.InitializeProperty(property.Key, value);
			}
			OnCloning(clone);
			return clone;
		}

		/// <summary>
		/// Clears IsDirty here and in all children, then calls OnChangesAccepted.
		/// </summary>
		public void AcceptChanges()
		{
			IsDirty = false;
			foreach (PropertyObject child in Children.ToList())
				child.AcceptChanges();
			OnChangesAccepted();
		}

		/// <summary>
		/// Switches notifications on or off for this object and all its children.
		/// </summary>
		public void ToggleNotifyProperty(bool notify)
		{
			Notify = notify;
			foreach (PropertyObject child in Children.ToList())
				child.ToggleNotifyProperty(notify);
		}

		/// <summary>
		/// Marks the object disposed and calls OnDisposed; property values are not disposed.
		/// </summary>
		public void Dispose()
		{
			if (IsDisposed)
				return;

			IsDisposed = true;
			OnDisposed();
		}

		internal static string GetPropertyName(LambdaExpression property)
		{
			return ((MemberExpression)property.Body).Member.Name;
		}

		/// <summary>
		/// Whether the handler is one through which a PropertyObject follows a child or a stored
		/// collection of its own (attached in Attach).
		/// </summary>
		internal static bool IsOwnHandler(Delegate handler)
		{
			return handler.Target is PropertyObject && handler.Method.GetBaseDefinition().DeclaringType == typeof(PropertyObject);
		}

		private object GetStoredValue(string propertyName)
		{
			object value;
			if (!_properties.TryGetValue(propertyName, out value))
				throw new ArgumentException(string.Format("Property \"{0}\" is not initialized.", propertyName), "propertyName");
			return value;
		}

		private void Attach(object value)
		{
			PropertyObject child = value as PropertyObject;
			if (child != null)
			{
				child.Parent = this;
				child.PropertyObjectChanged += OnChildPropertyObjectChanged;
				child.OnAttachedToParent();
			}

			INotifyCollectionChanged collection = value as INotifyCollectionChanged;
			if (collection != null)
			{
				collection.CollectionChanged += OnStoredCollectionChanged;
				foreach (PropertyObject item in ((IEnumerable)collection).OfType<PropertyObject>())
					Attach(item);
			}
		}

		private void Detach(object value)
		{
			PropertyObject child = value as PropertyObject;
			if (child != null)
			{
				child.PropertyObjectChanged -= OnChildPropertyObjectChanged;
				if (child.Parent == this)
					child.Parent = null;
			}

			INotifyCollectionChanged collection = value as INotifyCollectionChanged;
			if (collection != null)
			{
				collection.CollectionChanged -= OnStoredCollectionChanged;
				foreach (PropertyObject item in ((IEnumerable)collection).OfType<PropertyObject>())
					Detach(item);
			}
		}

		private void OnStoredCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			string propertyName = _properties.First(p => ReferenceEquals(p.Value, sender)).Key;
			INotifyCollectionChanged collection = (INotifyCollectionChanged)sender;
			PropertyObjectChangedEventArgs eventArgs = new PropertyObjectChangedEventArgs(this, propertyName, collection, e);

			// A Move lists the same items as old and new; they stay attached.
			if (e.Action != NotifyCollectionChangedAction.Move)
			{
				if (e.OldItems != null)
					foreach (object item in e.OldItems)
						Detach(item);
				if (e.NewItems != null)
					foreach (object item in e.NewItems)
						Attach(item);
			}

			OnCollectionChanged(propertyName, collection, eventArgs);

			if (!eventArgs.Cancel)
				IsDirty = true;
			RaisePropertyObjectChanged(eventArgs);

			if (e.OldItems != null && (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace))
				foreach (object item in e.OldItems)
					DisposeOldValue(item, eventArgs);
		}

		private void RaisePropertyObjectChanged(PropertyObjectChangedEventArgs eventArgs)
		{
			if (!Notify || eventArgs.Cancel)
				return;

			PropertyObjectChangedEventHandler anyHandler = AnyPropertyObjectChanged;
			if (anyHandler != null)
				anyHandler(this, eventArgs);

			PropertyObjectChangedEventHandler handler = PropertyObjectChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		private void DisposeOldValue(object oldValue, PropertyObjectChangedEventArgs eventArgs)
		{
			IDisposable disposable = oldValue as IDisposable;
			if (disposable != null && eventArgs.DisposeOldValues && OnCanDisposeOldPropertyValue(disposable))
				disposable.Dispose();
		}

		#endregion

		#region Hooks

		/// <summary>
		/// Returning false refuses the change.
		/// </summary>
		protected virtual bool OnPropertySetting(string propertyName, object oldValue, object newValue)
		{
			return true;
		}

		protected virtual void OnPropertySet(string propertyName, object oldValue, object newValue)
		{
		}

		protected virtual bool OnCanDisposeOldPropertyValue(IDisposable oldValue)
		{
			return true;
		}

		/// <summary>
		/// Called when a stored collection changes; setting Cancel on the args suppresses
		/// PropertyObjectChanged for this change.
		/// </summary>
		protected virtual void OnCollectionChanged(string propertyName, INotifyCollectionChanged collection, PropertyObjectChangedEventArgs eventArgs)
		{
		}

		/// <summary>
		/// Called after Parent was set to the object that now holds this one.
		/// </summary>
		protected virtual void OnAttachedToParent()
		{
		}

		/// <summary>
		/// Passes a child's change on to this object's subscribers, with the same args.
		/// </summary>
		protected virtual void OnChildPropertyObjectChanged(object sender, PropertyObjectChangedEventArgs eventArgs)
		{
			PropertyObjectChangedEventHandler handler = PropertyObjectChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		protected virtual void OnCloning(PropertyObject cloningObject)
		{
		}

		protected virtual void OnDisposed()
		{
		}

		protected virtual void OnChangesAccepted()
		{
		}

		#endregion
	}
}
