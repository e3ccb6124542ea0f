/*
 * A tree node whose checkbox can be on, off or mixed, for picking items from a project. Leaf nodes
 * store their own value. Parent nodes store nothing and compute their state from their children.
 * Setting a parent passes the value down to every leaf. Each leaf that changes reports to the host
 * and tells its parent to raise its own change.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal class ProjectTreeNode : NotifyPropertyChangedSource
{
    private readonly IProjectTreeHost host;
    private readonly ProjectTreeNode parent;
    /// <summary>
    /// Only leaves use this field. Once a node has children, the getter ignores it.
    /// </summary>
    private bool? selected = false;

    public ProjectTreeNode(string title, IProjectTreeHost host = null, ProjectTreeNode parent = null)
    {
        this.host = host;
        this.parent = parent;
        Title = title;
        Children = new ObservableCollection<ProjectTreeNode>();
    }
    public string Title
    {
        get => title;
        set => SetField( ref title, value );
    }
    public Guid Guid
    {
        get => guid;
        set => SetField( ref guid, value );
    }
    public string Id
    {
        get => id;
        set => SetField( ref id, value );
    }
    public bool? Selected
    {
        get
        {
            //aggregate children
            if (Children.Any())
            {
                // A mixed child (null) is compared as false. For children [null, null], the
                // reference is false, null != false is true, and the parent reports null (mixed).
                var allSelected = Children.First().Selected ?? false;
                // Compares the aggregated Selected of each child, so a child that is itself a
                // parent contributes the state derived from its own children.
                if (Children.Any(child => child.Selected != allSelected))
                {
                    return null;
                }
                return allSelected;
            }
            return selected;
        }
        set
        {
            // A null from the UI counts as false, so clicking a mixed parent clears every leaf
            // below it.
            value ??= false;
            if (Children.Any())
            {
                //this is a parent node, push the value down
                foreach (var childNode in Children)
                {
                    childNode.Selected = value;
                }
            }
            else
            {
                // The host and parent are told only when SetField reports a real change, so
                // setting the same value again raises nothing.
                if (SetField( ref selected, value ))
                {
                    //tell the host
                    host?.NotifySelectedChanged( this, value.GetValueOrDefault() );
                    // The parent holds no stored value, so it must raise Selected itself for bound
                    // views to read the new aggregate.
                    parent?.NotifyPropertiesChanged( "Selected" );
                }
            }
        }
    }

    bool isExpanded;
    bool selectable;
    private string title;
    private Guid guid;
    private string id;

    public bool IsExpanded
    {
        get => isExpanded;
        set => SetField( ref isExpanded, value );
    }

    public bool Selectable
    {
        get => selectable;
        set => SetField( ref selectable, value );
    }

    public ObservableCollection<ProjectTreeNode> Children { get; set; }
}
