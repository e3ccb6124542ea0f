/*
 * Wraps an accept action as a button model: Execute hands off to the injected executer, and the
 * four fill colors and the text color are read from the color table on every get rather than
 * cached. Derived classes decide the padlock and disposal, set DisplayText and Enabled themselves,
 * and then call NotifyUpdated so listeners re-read the button.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class AcceptButton : IAcceptButton
    {
        private readonly IExecuter executer;
        private readonly IMetroColorTable colorTable;

        public event EventHandler Updated;
        public string DisplayText { get; protected set; }
        public Color NormalFillColor => colorTable.ButtonNormalFillColor;
        public Color DisabledFillColor => colorTable.ButtonDisabledFillColor;
        public Color HoverFillColor => colorTable.ButtonHoverFillColor;
        public Color DownFillColor => colorTable.ButtonDownFillColor;
        public Color ForeColor => colorTable.ButtonNormalTextColor;
        public bool Enabled { get; protected set; }
        public abstract bool IsPadlockVisible { get; }

        protected AcceptButton(IExecuter executer, IMetroColorTable colorTable)
        {
            this.executer = executer;
            this.colorTable = colorTable;
        }

        public void Execute()
        {
            executer.Execute();
        }

        /// <summary>
        /// Derived classes call this after changing DisplayText or Enabled; nothing in this class
        /// raises Updated on its own.
        /// </summary>
        protected void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }

        public abstract void Dispose();
    }
}
