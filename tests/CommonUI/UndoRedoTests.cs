using System.Collections.ObjectModel;
using GalriTia.Common.Base;
using GalriTia.Common.UI.UndoRedo;
using Xunit;

namespace GalriTia.Tests.CommonUI
{
	/// <summary>UndoRedoHelper records every PropertyObject change in the process, so these tests run alone.</summary>
	[CollectionDefinition("UndoRedo", DisableParallelization = true)]
	public class UndoRedoCollection { }

	[Collection("UndoRedo")]
	public class UndoRedoTests
	{
		private class Item : PropertyObject
		{
			public Item()
			{
				InitializeProperty<string>("Name");
				InitializeProperty("Count", 0);
				InitializeProperty<bool>("Left");
				InitializeProperty<bool>("Right");
				InitializeProperty("Child", null);
				InitializeProperty("Items", new ObservableCollection<Item>());
			}

			public string Name { get { return GetProperty<string>("Name"); } set { SetProperty(value, "Name"); } }
			public int Count { get { return GetProperty<int>("Count"); } set { SetProperty(value, "Count"); } }
			public bool Left { get { return GetProperty<bool>("Left"); } set { SetProperty(value, "Left"); } }
			public bool Right { get { return GetProperty<bool>("Right"); } set { SetProperty(value, "Right"); } }
			public Item Child { get { return GetProperty<Item>("Child"); } set { SetProperty(value, "Child"); } }
			public ObservableCollection<Item> Items { get { return GetProperty<ObservableCollection<Item>>("Items"); } }

			// Like WatermarkSettings: switching one flag on clears the other in a CallStack transaction.
			protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
			{
				if (propertyName == "Left" && (bool)newValue && Right)
					using (new UndoRedoTransaction(IsolationLevel.CallStack, string.Empty))
						Right = false;
			}
		}

		private static UndoRedoHelper Helper { get { return Singleton<UndoRedoHelper>.Instance; } }

		[Fact]
		public void PropertyChangeIsUndoneAndRedone_NewChangeClearsRedo()
		{
			var item = new Item { Name = "a" };
			Helper.Undo();
			Assert.Null(item.Name);
			Assert.True(Helper.HasRedoOperations);
			Helper.Redo();
			Assert.Equal("a", item.Name);

			Helper.Undo();
			item.Count = 3;
			Assert.False(Helper.HasRedoOperations);
		}

		[Fact]
		public void TransactionIsOneStep()
		{
			var item = new Item();
			using (new UndoRedoTransaction("Both"))
			{
				item.Name = "b";
				item.Count = 2;
			}
			Helper.Undo();
			Assert.Equal(new object[] { null, 0 }, new object[] { item.Name, item.Count });
			Helper.Redo();
			Assert.Equal(new object[] { "b", 2 }, new object[] { item.Name, item.Count });
		}

		[Fact]
		public void MoveInTransaction_UndoneAndRedoneInOrder()
		{
			Item a = new Item(), b = new Item(), c = new Item(), owner = new Item();
			owner.Items.Add(a); owner.Items.Add(b); owner.Items.Add(c);
			using (new UndoRedoTransaction(""))
			{
				owner.Items.Remove(c);
				owner.Items.Insert(1, c);
			}
			Assert.Equal(new[] { a, c, b }, owner.Items);
			Helper.Undo();
			Assert.Equal(new[] { a, b, c }, owner.Items);
			Helper.Redo();
			Assert.Equal(new[] { a, c, b }, owner.Items);
			Assert.False(c.IsDisposed);
		}

		[Fact]
		public void ReplacedChildIsRestoredUndisposed()
		{
			Item first = new Item(), second = new Item(), owner = new Item { Child = first, Name = "o" };
			owner.Child = second;
			Helper.Undo();
			Assert.Same(first, owner.Child);
			Assert.False(first.IsDisposed);
			Helper.Redo();
			Assert.Same(second, owner.Child);
			Assert.False(second.IsDisposed);
		}

		[Fact]
		public void SuccessiveEditsOfOnePropertyAreOneStep_IgnoreRecordsNothing()
		{
			var item = new Item { Left = true };
			item.Count = 7;
			item.Count = 74;
			using (new UndoRedoTransaction(true))
				item.Name = "ignored";
			Helper.Undo();
			Assert.Equal(0, item.Count);
			Assert.Equal("ignored", item.Name);
			Helper.Undo();
			Assert.False(item.Left);
		}

		[Fact]
		public void CallStackTransactionJoinsTheChangeThatOpenedIt()
		{
			var item = new Item { Right = true };
			item.Left = true;
			Assert.False(item.Right);
			Helper.Undo();
			Assert.Equal(new[] { false, true }, new[] { item.Left, item.Right });
			Helper.Redo();
			Assert.Equal(new[] { true, false }, new[] { item.Left, item.Right });
		}
	}
}
