/*
 * Wraps one scene summary as a selectable import group whose children are question items, one per
 * slide in slide order. Changing Selected raises SelectionChange, and disposing the group disposes
 * every child it built.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using System.Drawing;
using System.Linq;
using System;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren;

namespace ElbeLia.Import.Quizmaker
{
    /// <summary>
    /// Represents a quizmaker Group item
    /// </summary>
    public sealed class QMImportGroupItem : DisposableBase, IImportItem
    {
        private readonly SceneSummary groupSummary;
        private bool selected;
        /// <summary>
        /// Filled only in the constructor; Children returns this same list, so callers share it.
        /// </summary>
        private readonly List<IImportItem> children = new List<IImportItem>();

        /// <summary>
        /// Each group gets a new random Guid, which the setter can replace.
        /// </summary>
        private Guid guid = Guid.NewGuid();

        public QMImportGroupItem(SceneSummary groupSummary)
        {
            this.groupSummary = groupSummary;
            foreach (SlideSummary s in groupSummary.Slides)
            {
                children.Add(new QMImportQuestionItem(s));
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                // Raised on every assignment, even an unchanged one; children keep their own
                // Selected values.
                NotifySelectionChange();
            }
        }

        public Image Thumbnail => null;

        public string Name => groupSummary.Name;

        public List<IImportItem> Children => children;

        /// <summary>
        /// All is true for an empty list, so a group with no slides counts as fully selected.
        /// </summary>
        public bool AllChildrenSelected => children.All(child => child.Selected);
        public int SelectedChildrenCount => children.Count(child => child.Selected);

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public event System.EventHandler SelectionChange;
        public void NotifySelectionChange()
        {
            if (SelectionChange != null)
            {
                SelectionChange(this, EventArgs.Empty);
            }
        }

        public ImportChildStyle ItemStyle { get; private set; }

        protected override void DisposeManagedResources()
        {
            children.ForEach(child => child.Dispose());
        }

        protected override void DisposeUnmanagedResources()
        {
            // no unmanaged resources to clean up
        }
    }
}
