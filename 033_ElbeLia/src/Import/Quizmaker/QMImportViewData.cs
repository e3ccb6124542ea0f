/*
 * Loads a quiz project file into a list of group import items and offers bulk selection over them.
 * The project summary is loaded and disposed inside the constructor. Each scene from index 2
 * onward becomes a QMImportGroupItem, which builds its own question children, and disposal
 * releases every group.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.Quizmaker
{

    public sealed class QMImportViewData : DisposableBase, IImportViewData
    {
        private readonly List<IImportItem> items = new List<IImportItem>();

        public QMImportViewData(string quizFile)
        {
            using (ProjectSummary p = ProjectSummary.LoadFromFile(quizFile))
            {
                // A null load leaves Items empty rather than throwing.
                if (p != null)
                {
                    //Skip first slide groups
                    for (int i = 2; i < p.Scenes.Count; i++)
                    {                        
                        // Scenes 0 and 1 never become items; with two or fewer scenes, Items stays
                        // empty.
                        items.Add(new QMImportGroupItem(p.Scenes[i]));
                    }
                }
            }
        }

        public object Status
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public string OutputFolder { get; set; }

        public object UserData { get; set; }

        public List<IImportItem> Items => items;

        public Size PresentationSize => Size.Empty;

        public void SelectAll()
        {
            foreach (IImportItem item in items)
            {
                item.Selected = true;
                // A group's Selected does not cascade, so each child is set here; every item is a
                // group, whose Children is never null.
                foreach (IImportItem child in item.Children)
                {
                    child.Selected = true;
                }
            }
        }

        public void ClearAll()
        {
            foreach (IImportItem item in items)
            {
                item.Selected = false;
                foreach (IImportItem child in item.Children)
                {
                    // Clearing mirrors SelectAll, so each flag change raises its own
                    // SelectionChange.
                    child.Selected = false;
                }
            }
        }

        protected override void DisposeManagedResources()
        {
            items.ForEach(item => item.Dispose());
        }

        protected override void DisposeUnmanagedResources()
        {
            // no unmanaged resources to clean up
        }
    }
}
