using System.Collections;
using GalriTia.Common.Base;

namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// One recorded change: a property of a PropertyObject set, or one item added to or removed
    /// from a collection it holds. Execute reverses the change and turns the record round, so the
    /// same record serves undo and redo in turn.
    /// </summary>
    internal class UndoRedoRecord : IUndoRedoRecord
    {
        #region Fields

        private readonly PropertyObject _propertyObject;
        private readonly string _propertyName;
        private readonly IList _collection;
        private readonly int _index;
        private readonly UndoRedoOperationDescription _description;
        private UndoRedoOperationType _operationType;

        /// <summary>
        /// The value that is not in place now: the old property value before an undo, the new
        /// one after it; for a collection the item.
        /// </summary>
        private object _undoData;

        #endregion

        #region Construction

        public UndoRedoRecord(PropertyObject propertyObject, string propertyName, object oldValue)
        {
            _propertyObject = propertyObject;
            _propertyName = propertyName;
            _operationType = UndoRedoOperationType.Property;
            _undoData = oldValue;
            _description = new UndoRedoOperationDescription(propertyName);
        }

        /// <param name="operationType">Add or Remove, as the item was changed</param>
        /// <param name="index">the item's index at that change, or -1 when unknown</param>
        public UndoRedoRecord(PropertyObject propertyObject, string propertyName, IList collection, UndoRedoOperationType operationType, object item, int index)
        {
            _propertyObject = propertyObject;
            _propertyName = propertyName;
            _collection = collection;
            _operationType = operationType;
            _undoData = item;
            _index = index;
            _description = new UndoRedoOperationDescription(propertyName);
        }

        #endregion

        #region IUndoRedoRecord

        public string Description { get { return _description.Description; } }
        public UndoRedoOperationDescription DescriptionDetail { get { return _description; } }
        public string PropertyName { get { return _propertyName; } }
        public object UndoRedoObject { get { return _propertyObject; } }
        public object UndoData { get { return _undoData; } }
        public UndoRedoOperationType OperationType { get { return _operationType; } }

        public void Execute()
        {
            switch (_operationType)
            {
                case UndoRedoOperationType.Property:
                    object currentValue = _propertyObject.GetProperty(_propertyName);
                    _propertyObject.SetProperty(_propertyName, _undoData);
                    _undoData = currentValue;
                    break;
                case UndoRedoOperationType.Add:
                    _collection.Remove(_undoData);
                    _operationType = UndoRedoOperationType.Remove;
                    break;
                case UndoRedoOperationType.Remove:
                    if (_index >= 0 && _index <= _collection.Count)
                        _collection.Insert(_index, _undoData);
                    else
                        _collection.Add(_undoData);
                    _operationType = UndoRedoOperationType.Add;
                    break;
            }
        }

        /// <summary>
        /// Disposes a PropertyObject that only this record still holds: one that is out of the
        /// document tree (no parent) and not in the collection.
        /// </summary>
        public void DisposeUndoData()
        {
            var propertyObject = _undoData as PropertyObject;
            if (propertyObject == null || propertyObject.IsDisposed || propertyObject.Parent != null)
                return;
            if (_collection != null && _collection.Contains(propertyObject))
                return;
            propertyObject.Dispose();
        }

        public void Dispose()
        {
            DisposeUndoData();
        }

        #endregion
    }
}
