using System;
using System.Drawing;
using Zaldaren.Undo;

namespace Zaldaren.Design
{
    public sealed class StageOperationEventArgs : EventArgs
    {
        /// <summary>
        /// The region of points the operation took place in slide local space.
        /// May be null (e.g. for TransactionStarted).
        /// </summary>
        public PointF[] Points { get; }

        /// <summary>
        /// Whether or not to prevent thumbnail generation for the next save.
        /// Some changes don't actually modify the visual layout of a document
        /// if that is the case, thumbnail creation can be avoided with this flag.
        /// </summary>
        public bool SuspendThumbnail
        {
            get; set;
        }

        /// <summary>
        /// Empty rather than null when no name is given.
        /// </summary>
        public string TransactionName { get; set; } = string.Empty;

        public IShape Shape { get; set; }

        public object CallBackData { get; set; }

        public IUndoGroup UndoGroup { get; set; }

        /// <summary>
        /// Points stays null here, as for a transaction start.
        /// </summary>
        public StageOperationEventArgs(object callBackData)
        {
            CallBackData = callBackData;
            // Thumbnail generation is suspended by default; a visual change has to set
            // SuspendThumbnail to false.
            SuspendThumbnail = true;
        }

        public StageOperationEventArgs(PointF[] points, object callBackData)
        {
            Points = points;
            CallBackData = callBackData;
            SuspendThumbnail = true;
        }
    }
}
