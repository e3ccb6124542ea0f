/*
 * Disposable control that edits one interaction, with layout properties, initial title focus,
 * binding, commit and update calls, and hooks around undo and redo.
 */
using Zaldaren.Design.Shapes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Questions
{
    public interface IQuestionControl : IDisposable
    {
        #region Properties

        IInteraction Interaction { get; }
        bool Visible { set; }
        DockStyle Dock { set; }
        Size Size { set; }
        Point Location { set; }

        /// <summary>
        /// Pairs with MinimumSize, the only size here that can be read back, because Size, Location
        /// and Dock are write-only.
        /// </summary>
        event EventHandler MinimumSizeChanged;
        Size MinimumSize { get; }
        int Left { get; set; }
        int Top { get; set; }
        int Height { get; set; }
        int Width { get; set; }

        #endregion

        #region Methods

        void SyncInteraction();
        void Show();
        void DoInitialFocusTitle();
        void UnBind();
        void CommitControls();
        void UpdateControls(bool historyChange);
        void NotifyBeforeUndoRedo(bool redo);
        void NotifyUndoRedo(bool redo);
        void ResumeLayout();
        void SuspendLayout();

        #endregion
    }
}
