/*
 * A node of a selectable project tree with tri-state checkbox behaviour. A leaf stores its own
 * selection. A node with children derives its state from them: true or false when all children
 * agree, null when they differ. Setting a node with children pushes the value down to every leaf
 * beneath it. Each leaf whose stored value actually changes reports to the optional host and asks
 * its parent to re-raise Selected, so a bound parent checkbox refreshes.
 */
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks
{
    internal class ProjectTreeNode : NotifyPropertyChangedSource
    {
        private string title;
        private Guid guid;
        private string id;
        /// <summary>
        /// Only read while the node has no children; a node with children ignores it and derives
        /// its state.
        /// </summary>
        private bool? selected = false;
        private bool selectable;

        private readonly IProjectTreeHost? host;
        private readonly ProjectTreeNode? parent;

        public ProjectTreeNode(string title, IProjectTreeHost? host = null, ProjectTreeNode? parent = null)
        {
            this.host = host;
            this.parent = parent;
            Title = title;
            Children = new ObservableCollection<ProjectTreeNode>();
        }

        public string Title
        {
            get => title;
            set => SetField(ref title, value);
        }

        public Guid Guid
        {
            get => guid;
            set => SetField(ref guid, value);
        }

        public string Id
        {
            get => id;
            set => SetField(ref id, value);
        }

        public bool? Selected
        {
            get
            {
                if (Children.Any())
                {
                    // The first child's state, with null counted as false, is the reference:
                    // children true,true give true; true,false give null; a null first child
                    // against a null sibling also gives null.
                    var allSelected = Children.First().Selected.GetValueOrDefault();

                    // Compares the property, not the raw field, so a child that is itself a parent
                    // is compared by its derived state.
                    if (Children.Any(child => child.Selected != allSelected))
                    {
                        return null;  // Indeterminate state
                    }

                    return allSelected;
                }

                return selected;
            }
            set
            {
                // Null is turned into false, so assigning the indeterminate state clears the
                // selection of every leaf below.
                var newValue = value.GetValueOrDefault();

                if (!value.HasValue)
                {
                    newValue = false;
                    value = false;
                }

                // A node with children never stores a value of its own; it only forwards the
                // assignment, and its getter recomputes the state.
                if (Children.Any())
                {
                    foreach (var child in Children)
                    {
                        child.Selected = value;
                    }
                }
                else
                {
                    // Host and parent are notified only when the leaf's stored value changes, so
                    // re-assigning the same value is silent.
                    if (SetField(ref selected, value))
                    {
                        host?.NotifySelectedChanged(this, newValue);
                        parent?.NotifyPropertiesChanged(nameof(Selected));
                    }
                }
            }
        }

        public bool Selectable
        {
            get => selectable;
            set => SetField(ref selectable, value);
        }

        public ObservableCollection<ProjectTreeNode> Children { get; set; }
    }
}
