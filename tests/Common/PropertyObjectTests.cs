using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using Xunit;

namespace GalriTia.Tests.Common
{
	public class PropertyObjectTests
	{
		private class Resource : IDisposable
		{
			public bool Disposed;
			public void Dispose() { Disposed = true; }
		}

		private class Item : PropertyObject
		{
			public readonly List<string> Calls = new List<string>();
			public bool Refuse, CancelCollection, KeepDisposables;
			public PropertyObject ClonedTo;

			public Item()
			{
				InitializeProperty<string>("Name");
				InitializeProperty(() => Count, 1);
				InitializeProperty("Child", null);
				InitializeProperty("Items", new ObservableCollection<Item>());
				InitializeProperty<IDisposable>("Resource");
			}

			public string Name { get { return GetProperty<string>("Name"); } set { SetProperty(value, "Name"); } }
			public int Count { get { return GetProperty<int>("Count"); } set { SetProperty(value); } }
			public Item Child { get { return GetProperty<Item>("Child"); } set { SetProperty("Child", value); } }
			public ObservableCollection<Item> Items { get { return GetProperty<ObservableCollection<Item>>("Items"); } }
			public void Set(string name, object value, PropertyObjectChangedNotificationLevel level) { SetProperty(value, level, name); }

			protected override bool OnPropertySetting(string propertyName, object oldValue, object newValue) { return !Refuse; }
			protected override void OnPropertySet(string propertyName, object oldValue, object newValue) { Calls.Add("Set " + propertyName); }
			protected override void OnAttachedToParent() { Calls.Add("Attached"); }
			protected override void OnCloning(PropertyObject cloningObject) { ClonedTo = cloningObject; }
			protected override void OnChangesAccepted() { Calls.Add("Accepted"); }
			protected override bool OnCanDisposeOldPropertyValue(IDisposable oldValue) { return !KeepDisposables; }

			protected override void OnCollectionChanged(string propertyName, INotifyCollectionChanged collection, PropertyObjectChangedEventArgs eventArgs)
			{
				Calls.Add("Collection " + propertyName + " " + eventArgs.NewItems?.Count + " " + eventArgs.OldItems?.Count);
				eventArgs.Cancel = CancelCollection;
			}
		}

		/// <summary>Records what an object raised: PropertyChanged names, PropertyObjectChanged args, and
		/// AnyPropertyObjectChanged args whose sender is one of the watched objects.</summary>
		private class Recorder
		{
			public readonly List<string> PropertyChanged = new List<string>();
			public readonly List<PropertyObjectChangedEventArgs> ObjectChanged = new List<PropertyObjectChangedEventArgs>();
			public readonly List<PropertyObjectChangedEventArgs> AnyChanged = new List<PropertyObjectChangedEventArgs>();

			public Recorder(PropertyObject watched, params PropertyObject[] others)
			{
				var senders = new List<object>(others) { watched };
				watched.PropertyChanged += (s, e) => PropertyChanged.Add(e.PropertyName);
				watched.PropertyObjectChanged += (s, e) => ObjectChanged.Add(e);
				PropertyObject.AnyPropertyObjectChanged += (s, e) => { if (senders.Contains(s)) AnyChanged.Add(e); };
			}
		}

		[Fact]
		public void DefaultLevelStoresCallsHookNotifiesAndMarksDirtyOnceForEqualValues()
		{
			var item = new Item();
			var recorder = new Recorder(item);

			item.Name = "a";
			item.Name = "a";

			Assert.Equal("a", item.Name);
			Assert.Equal(new[] { "Set Name" }, item.Calls);
			Assert.Equal(new[] { "Name", "IsDirty" }, recorder.PropertyChanged);
			Assert.True(item.IsDirty);
			var e = Assert.Single(recorder.ObjectChanged);
			Assert.Same(item, e.Object);
			Assert.Equal("Name", e.PropertyName);
			Assert.Null(e.OldValue);
			Assert.Equal("a", e.NewValue);
			Assert.Same(e, Assert.Single(recorder.AnyChanged));
		}

		[Theory]
		[InlineData(PropertyObjectChangedNotificationLevel.None, false, false)]
		[InlineData(PropertyObjectChangedNotificationLevel.Mute, true, false)]
		[InlineData(PropertyObjectChangedNotificationLevel.Size, false, true)]
		[InlineData(PropertyObjectChangedNotificationLevel.NotifyPropertyChangedOnly, true, true)]
		public void QuieterLevelsStoreWithoutUndoEventOrDirtyFlag(PropertyObjectChangedNotificationLevel level, bool callsHook, bool raisesPropertyChanged)
		{
			var item = new Item();
			var recorder = new Recorder(item);

			item.Set("Count", 5, level);

			Assert.Equal(5, item.Count);
			Assert.Equal(callsHook, item.Calls.Contains("Set Count"));
			Assert.Equal(raisesPropertyChanged ? new[] { "Count" } : new string[0], recorder.PropertyChanged);
			Assert.False(item.IsDirty);
			Assert.Empty(recorder.ObjectChanged);
			Assert.Empty(recorder.AnyChanged);
		}

		[Fact]
		public void ForceRaisesForAnEqualValueAndKeepsIt()
		{
			var item = new Item();
			var resource = new Resource();
			item.SetProperty("Resource", resource);
			var recorder = new Recorder(item);

			item.SetProperty("Resource", resource, PropertyObjectChangedNotificationLevel.Force);

			Assert.Single(recorder.ObjectChanged);
			Assert.Single(recorder.AnyChanged);
			Assert.False(resource.Disposed);
		}

		[Fact]
		public void VetoNotifyOffAndUninitializedNamesStopTheChange()
		{
			var item = new Item { Refuse = true };
			var recorder = new Recorder(item);
			item.Count = 7;
			Assert.Equal(1, item.Count);
			Assert.Empty(item.Calls);

			item.Refuse = false;
			item.Notify = false;
			item.Count = 8;
			Assert.Equal(8, item.Count);
			Assert.Empty(recorder.PropertyChanged);
			Assert.Empty(recorder.ObjectChanged);
			Assert.Empty(recorder.AnyChanged);

			Assert.Throws<ArgumentException>(() => item.SetProperty("Unknown", 1));
			Assert.Throws<ArgumentException>(() => item.GetProperty("Unknown"));
		}

		[Fact]
		public void OverloadsBindAsTheCallersUseThem()
		{
			var item = new Item();
			item.Name = "Text";                          // SetProperty(stringValue, "Name")
			item.SetProperty("Name", "x");              // public name-first form
			item.Set("Name", null, PropertyObjectChangedNotificationLevel.Size); // SetProperty(null, level, name)
			Assert.Null(item.GetProperty("Name"));
			item.Count = 3;                              // CallerMemberName
			Assert.Equal(3, item.GetProperty("Count"));
			Assert.Contains("Count", item.GetPropertyNamesOfType<int>());
		}

		[Fact]
		public void ReplacedDisposableIsDisposedUnlessKeptByRecorderOrHook()
		{
			var item = new Item();
			var first = new Resource();
			var second = new Resource();
			var third = new Resource();
			// Levels without AnyPropertyObjectChanged, so that no undo recorder of another test
			// can keep the old value.
			item.SetProperty("Resource", first, PropertyObjectChangedNotificationLevel.None);
			item.SetProperty("Resource", second, PropertyObjectChangedNotificationLevel.Size);
			Assert.True(first.Disposed);

			PropertyObjectChangedEventHandler keep = (s, e) => { if (s == item) e.DisposeOldValues = false; };
			PropertyObject.AnyPropertyObjectChanged += keep;
			item.SetProperty("Resource", third);
			PropertyObject.AnyPropertyObjectChanged -= keep;
			Assert.False(second.Disposed);

			item.KeepDisposables = true;
			item.SetProperty("Resource", null, PropertyObjectChangedNotificationLevel.None);
			Assert.False(third.Disposed);
		}

		[Fact]
		public void ChildChangesBubbleToTheParentWithTheSameArgsAndOneUndoEvent()
		{
			var parent = new Item();
			var child = new Item();
			parent.Child = child;
			Assert.Same(parent, child.Parent);
			Assert.Contains("Attached", child.Calls);

			var recorder = new Recorder(parent, child);
			child.Count = 2;

			var e = Assert.Single(recorder.ObjectChanged);
			Assert.Same(child, e.Object);
			Assert.Same(e, Assert.Single(recorder.AnyChanged));

			parent.Child = null;
			Assert.Null(child.Parent);
			child.Count = 3;
			Assert.Equal("Child", recorder.ObjectChanged.Last().PropertyName);
		}

		[Fact]
		public void CollectionChangesAttachItemsCallTheHookAndCanBeCancelled()
		{
			var parent = new Item();
			var first = new Item();
			var second = new Item();
			var recorder = new Recorder(parent);

			parent.Items.Add(first);
			Assert.Same(parent, first.Parent);
			Assert.Contains("Collection Items 1 ", parent.Calls);
			var e = Assert.Single(recorder.ObjectChanged);
			Assert.Equal(PropertyObjectChangedSenderType.Collection, e.Type);
			Assert.Same(first, Assert.Single(e.NewItems));
			Assert.Same(e, Assert.Single(recorder.AnyChanged));
			Assert.True(parent.IsDirty);

			first.Name = "bubbles";
			Assert.Equal(2, recorder.ObjectChanged.Count);

			parent.CancelCollection = true;
			parent.Items.Add(second);
			parent.Items.Remove(first);
			Assert.Equal(2, recorder.ObjectChanged.Count);
			Assert.Single(recorder.AnyChanged);
			Assert.Null(first.Parent);
			Assert.True(first.IsDisposed);
		}

		[Fact]
		public void RemoveAllEventHandlersLetsGoOfSubscribersButKeepsChildrenBubbling()
		{
			var parent = new Item();
			var child = new Item();
			parent.Items.Add(child);
			var before = new Recorder(parent);

			// As Profile.DisposeCaches does with the profile and its layers.
			parent.RemoveAllEventHandlers();
			parent.Items.RemoveAllEventHandlers();
			var after = new Recorder(parent);
			child.Count = 2;
			parent.Items.Add(new Item());

			Assert.Empty(before.ObjectChanged);
			Assert.Empty(before.PropertyChanged);
			Assert.Same(child, after.ObjectChanged[0].Object);
			Assert.Equal(PropertyObjectChangedSenderType.Collection, after.ObjectChanged[1].Type);
		}

		[Fact]
		public void CloneHasAFreshStoreWithClonedChildrenAndEmptyCollections()
		{
			var original = new Item { Name = "a" };
			original.Child = new Item { Name = "child" };
			original.Items.Add(new Item());
			var recorder = new Recorder(original);

			var clone = (Item)original.Clone();
			clone.Name = "b";
			clone.Child.Name = "changed";

			Assert.Same(clone, original.ClonedTo);
			Assert.True(clone.IsCloned);
			Assert.Null(clone.Parent);
			Assert.Equal("a", original.Name);
			Assert.NotSame(original.Child, clone.Child);
			Assert.Equal("child", original.Child.Name);
			Assert.Same(clone, clone.Child.Parent);
			Assert.Empty(clone.Items);
			Assert.NotSame(original.Items, clone.Items);
			clone.Items.Add(new Item());
			Assert.Single(original.Items);
			Assert.Empty(recorder.ObjectChanged);
			Assert.Empty(recorder.PropertyChanged);
		}

		[Fact]
		public void AcceptChangesAndToggleNotifyReachEveryChild()
		{
			var parent = new Item();
			parent.Child = new Item();
			parent.Items.Add(new Item());
			parent.Child.Count = 4;
			parent.Items[0].Count = 5;

			parent.AcceptChanges();
			Assert.False(parent.IsDirty);
			Assert.False(parent.Child.IsDirty);
			Assert.False(parent.Items[0].IsDirty);
			Assert.Contains("Accepted", parent.Items[0].Calls);

			parent.ToggleNotifyProperty(false);
			Assert.False(parent.Child.Notify);
			Assert.False(parent.Items[0].Notify);
		}
	}
}
