using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using GalriTia.Common.Base;

namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Undo and redo of the changes made to PropertyObjects. Every change PropertyObject reports
    /// becomes a record; the records made while a transaction is open form one undo step. Undo and
    /// redo replay through SetProperty and collection edits, with UndoOrRedoGoingOn set, and the
    /// changes that replay causes are not recorded.
    /// </summary>
    public class UndoRedoHelper : Singleton<UndoRedoHelper>
    {
        #region Fields

        /// <summary>
        /// Undo steps, oldest first; the last one is undone next.
        /// </summary>
        private readonly List<IUndoRedoRecord> _undoOperations = new List<IUndoRedoRecord>();

        private readonly List<IUndoRedoRecord> _redoOperations = new List<IUndoRedoRecord>();

        /// <summary>
        /// Open transactions, outermost first. Records go to the outermost one.
        /// </summary>
        private readonly List<UndoRedoTransaction> _openTransactions = new List<UndoRedoTransaction>();

        /// <summary>
        /// An ended CallStack transaction, waiting for the change that opened it to be recorded.
        /// </summary>
        private UndoRedoTransaction _callStackTransaction;

        /// <summary>
        /// The last undo step when it is a single property change that a following change of the
        /// same property may join.
        /// </summary>
        private UndoRedoRecord _lastRecord;

        #endregion

        #region Construction

        protected override void OnCreated()
        {
            PropertyObject.AnyPropertyObjectChanged += OnAnyPropertyObjectChanged;
        }

        #endregion

        #region Properties

        public bool UndoOrRedoGoingOn { get; private set; }

        public UndoRedoTransaction CurrentTransaction
        {
            get { return _openTransactions.Count == 0 ? null : _openTransactions[0]; }
        }

        public bool HasUndoOperations
        {
            get { return _undoOperations.Count > 0 || _callStackTransaction != null; }
        }

        public bool HasRedoOperations
        {
            get { return _redoOperations.Count > 0; }
        }

        #endregion

        #region Methods

        public void Undo()
        {
            PushCallStackTransaction();
            if (_undoOperations.Count == 0)
                return;

            IUndoRedoRecord operation = _undoOperations[_undoOperations.Count - 1];
            _undoOperations.RemoveAt(_undoOperations.Count - 1);
            Replay(operation);
            _redoOperations.Add(operation);
        }

        public void Redo()
        {
            if (_redoOperations.Count == 0)
                return;

            IUndoRedoRecord operation = _redoOperations[_redoOperations.Count - 1];
            _redoOperations.RemoveAt(_redoOperations.Count - 1);
            Replay(operation);
            _undoOperations.Add(operation);
        }

        internal void StartTransaction(UndoRedoTransaction transaction)
        {
            // Transactions opened by the replayed changes themselves record nothing.
            if (UndoOrRedoGoingOn)
                return;

            if (_openTransactions.Count == 0)
                PushCallStackTransaction();
            _openTransactions.Add(transaction);
        }

        internal void EndTransaction(UndoRedoTransaction transaction)
        {
            int index = _openTransactions.IndexOf(transaction);
            if (index < 0)
                return;

            _openTransactions.RemoveAt(index);
            // A nested transaction's records are already in the outermost one.
            if (index > 0 || transaction.Ignore || transaction.OperationsCount == 0)
                return;

            if (transaction.IsolationLevel == IsolationLevel.CallStack)
                _callStackTransaction = transaction;
            else
                Push(transaction);
        }

        private void OnAnyPropertyObjectChanged(object sender, PropertyObjectChangedEventArgs e)
        {
            // A replayed change replaces a value that a record now keeps for the opposite step.
            if (UndoOrRedoGoingOn)
            {
                e.DisposeOldValues = false;
                return;
            }

            if (e.Cancel || _openTransactions.Any(t => t.Ignore))
                return;

            List<UndoRedoRecord> records = CreateRecords(e);
            if (records.Count == 0)
                return;

            UndoRedoTransaction transaction = CurrentTransaction ?? _callStackTransaction;
            if (transaction == null && records.Count == 1 && e.AvoidMultipleSucceedingUndoRedoEntries && IsSameProperty(_lastRecord, records[0]))
            {
                // Joins the previous step, which already holds the value before both changes.
                return;
            }

            // The records keep the old values and items for undo.
            e.DisposeOldValues = false;

            if (transaction != null)
            {
                records.ForEach(transaction.AddUndoRedoOperation);
                if (transaction == _callStackTransaction)
                {
                    _callStackTransaction = null;
                    Push(transaction);
                }
            }
            else if (records.Count == 1)
            {
                Push(records[0]);
                _lastRecord = records[0];
            }
            else
            {
                using (var group = new UndoRedoTransaction(string.Empty))
                    records.ForEach(group.AddUndoRedoOperation);
            }
        }

        /// <summary>
        /// One record per item; Replace and Move become a removal and an addition. A Reset cannot
        /// be reversed and is not recorded.
        /// </summary>
        private static List<UndoRedoRecord> CreateRecords(PropertyObjectChangedEventArgs e)
        {
            var records = new List<UndoRedoRecord>();
            if (e.Type == PropertyObjectChangedSenderType.Property)
            {
                records.Add(new UndoRedoRecord(e.Object, e.PropertyName, e.OldValue));
                return records;
            }

            var collection = e.Collection as IList;
            NotifyCollectionChangedEventArgs args = e.NotifyCollectionChangedEventArgs;
            if (collection == null || args == null || args.Action == NotifyCollectionChangedAction.Reset)
                return records;

            if (args.OldItems != null && args.Action != NotifyCollectionChangedAction.Add)
            {
                // Each item was at the start index when the one before it had gone.
                foreach (object item in args.OldItems)
                    records.Add(new UndoRedoRecord(e.Object, e.PropertyName, collection, UndoRedoOperationType.Remove, item, args.OldStartingIndex));
            }
            if (args.NewItems != null && args.Action != NotifyCollectionChangedAction.Remove)
            {
                int index = args.NewStartingIndex;
                foreach (object item in args.NewItems)
                    records.Add(new UndoRedoRecord(e.Object, e.PropertyName, collection, UndoRedoOperationType.Add, item, index < 0 ? -1 : index++));
            }
            return records;
        }

        private static bool IsSameProperty(UndoRedoRecord previous, UndoRedoRecord record)
        {
            return previous != null && previous.OperationType == UndoRedoOperationType.Property && record.OperationType == UndoRedoOperationType.Property &&
                   previous.UndoRedoObject == record.UndoRedoObject && previous.PropertyName == record.PropertyName;
        }

        /// <summary>
        /// A new undo step; the steps that could be redone are gone.
        /// </summary>
        private void Push(IUndoRedoRecord operation)
        {
            _undoOperations.Add(operation);
            _redoOperations.ForEach(o => o.DisposeUndoData());
            _redoOperations.Clear();
            _lastRecord = null;
        }

        private void PushCallStackTransaction()
        {
            if (_callStackTransaction == null)
                return;
            Push(_callStackTransaction);
            _callStackTransaction = null;
        }

        private void Replay(IUndoRedoRecord operation)
        {
            _lastRecord = null;
            UndoOrRedoGoingOn = true;
            try
            {
                operation.Execute();
                var transaction = operation as UndoRedoTransaction;
                if (transaction != null)
                    transaction.ReverseOperations();
            }
            finally
            {
                UndoOrRedoGoingOn = false;
            }
        }

        #endregion
    }
}
