using System;

namespace GalriTia.Common.UI.UndoRedo
{
    public interface IUndoRedoRecord : IDisposable
    {
        void Execute();
        string Description { get; }
        UndoRedoOperationDescription DescriptionDetail { get; }
        string PropertyName { get; }
        Object UndoRedoObject { get; }
        Object UndoData { get; }
        /// <summary>
        /// Lets the undo data be released apart from disposing the whole record.
        /// </summary>
        void DisposeUndoData();
    }
}
