using System;
using System.Collections.Generic;
using GalriTia.Common.Base;

namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Undo redo transaction object
    /// </summary>
    public class UndoRedoTransaction : IUndoRedoRecord, IDisposable
    {
        /// <summary>
        /// Records are kept newest first, because each one is inserted at index 0.
        /// </summary>
        private readonly List<IUndoRedoRecord> _undoRedoOperations = new List<IUndoRedoRecord>();

        private UndoRedoOperationDescription _description;

        private readonly bool _ignore;

        private readonly IsolationLevel? _isolationLevel;

        /// <summary>
        /// When this has a value, the transaction ends itself once that many records have been
        /// added.
        /// </summary>
        private int? _actionCount;

        /// <summary>
        /// Use in the serializer so should not be private
        /// </summary>
        /// <param name="actionCount">number of actions in the transaction (used for when the transaction is started without a using
        /// statement so unable to count the number of actions by wrapping them)</param>
        /// <param name="name">transaction name</param>
        public UndoRedoTransaction(int actionCount, string name = "")
        {
            _description = new UndoRedoOperationDescription(name);
            _actionCount = actionCount;

            // The transaction registers with the helper as soon as it is built. The matching end
            // is Dispose.
            Singleton<UndoRedoHelper>.GetInstance().StartTransaction(this);
        }

        /// <summary>
        /// Use in the serializer so should not be private
        /// </summary>
        /// <param name="name">transaction name</param>
        public UndoRedoTransaction(string name = "")
        {
            _description = new UndoRedoOperationDescription(name);

            Singleton<UndoRedoHelper>.GetInstance().StartTransaction(this);
        }

        /// <param name="isolationLevel">scope of the transaction, see IsolationLevel</param>
        /// <param name="name">transaction name</param>
        public UndoRedoTransaction(IsolationLevel isolationLevel, string name)
        {
            _description = new UndoRedoOperationDescription(name);
            _isolationLevel = isolationLevel;

            Singleton<UndoRedoHelper>.GetInstance().StartTransaction(this);
        }

        public UndoRedoTransaction(bool ignore)
        {
            _ignore = ignore;
            Singleton<UndoRedoHelper>.GetInstance().StartTransaction(this);
        }

        public string Description { get { return _description.Description; } }
        public int? ActionCount { get { return _actionCount; } }
        public bool Ignore { get { return _ignore; } }
        public IsolationLevel? IsolationLevel { get { return _isolationLevel; } }

        /// <summary>
        /// Ends the transaction in the helper. Wrap the recorded edits in a using block so this
        /// runs even if one of them throws.
        /// </summary>
        public void Dispose()
        {
            Singleton<UndoRedoHelper>.GetInstance().EndTransaction(this);
        }

        /// <summary>
        /// Disposes all recorded operations
        /// </summary>
        public void DisposeUndoData()
        {
            foreach (var operation in _undoRedoOperations)
            {
                operation.Dispose();
            }
        }

        public void AddUndoRedoOperation(IUndoRedoRecord operation)
        {
            // Inserting at the front makes Execute replay records in reverse order. For example,
            // A, B, C recorded runs as C, B, A.
            _undoRedoOperations.Insert(0, operation);

            // Reaching the expected count disposes the helper's current transaction, so a
            // transaction built with an action count needs no using block.
            if (_actionCount.HasValue && _undoRedoOperations.Count == _actionCount)
                Singleton<UndoRedoHelper>.GetInstance().CurrentTransaction.Dispose();
        }

        // Used by the Serializer (internal)
        public int OperationsCount
        {
            get { return _undoRedoOperations.Count; }
        }

        /// <summary>
        /// Execute all undo operations one by one
        /// </summary>
        public void Execute()
        {
            _undoRedoOperations.ForEach(a => a.Execute());
        }

        /// <summary>
        /// Turns the replay order round after an undo or redo, so the next Execute replays the
        /// records in the opposite order, oldest first for a redo.
        /// </summary>
        internal void ReverseOperations()
        {
            _undoRedoOperations.Reverse();
        }

        public string PropertyName { get { return null; } }
        public object UndoRedoObject { get { return null; } } // dummy

        public object UndoData { get { return null; } } // dummy
        public UndoRedoOperationDescription DescriptionDetail { get { return _description; } }
    }
}
