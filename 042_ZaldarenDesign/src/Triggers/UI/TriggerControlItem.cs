/*
 * Models one row of the trigger list, which is a trigger, a group or shape header, or the
 * add-trigger row. When the provider is a shape, the item listens for name changes on the shape
 * and its motion paths and raises InvalidedNeeded so the list repaints, updating HeaderName from
 * the shape's name. The hyperlinks collection holds the clickable editable parts of the row and is
 * used for hit-testing. Disposing drops the shape subscription and clears the collection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
namespace Zaldaren.Design.Triggers.UI;

using Zaldaren.Design.Properties;

[ToolboxItem(false)]
[Serializable]
public sealed class TriggerControlItem : DisposableBase
{
    private readonly TriggerControlGroup group;
    private TriggerHyperLinkCollection hyperlinks = new();

    #region INSTANCE INITIALIZATION

    public TriggerControlItem(TriggerControlGroup group, ITriggerProvider provider, ITriggerBase trigger)
        : this(group, provider, trigger, string.Empty)
    {
    }

    public TriggerControlItem(TriggerControlGroup group, ITriggerProvider provider, ITriggerBase trigger,
        string headername)
    {
        this.group = group;
        Trigger = trigger;
        Provider = provider;
        // Only shape providers are watched, and null entries among the motion paths are skipped.
        if (provider is IShape shape)
        {
            shape.NameChanged += shape_NameChanged;
            foreach (IShape path in shape.Animations.MotionPaths)
                if (path != null)
                    path.NameChanged += motionPathShape_NameChanged;
        }

        // Carriage returns are removed so a multi-line name draws on one line.
        HeaderName = headername.Replace("\r", "", StringComparison.Ordinal);
    }

    #endregion

    #region PRIVATE METHODS

    private void motionPathShape_NameChanged(object sender, EventArgs e)
    {
        NotifyInvalidate();
    }

    /// <summary>
    /// A rename refreshes the header text before asking for a repaint.
    /// </summary>
    private void shape_NameChanged(object sender, EventArgs e)
    {
        if (Provider is IShape shape)
        {
            HeaderName = shape.DisplayName;
            NotifyInvalidate();
        }
    }

    public event EventHandler InvalidedNeeded;

    private void NotifyInvalidate()
    {
        if (InvalidedNeeded != null!)
            InvalidedNeeded(this, EventArgs.Empty);
    }

    #endregion

    #region PUBLIC PROPERTIES

    public int Height { get; set; }
    public int Index { get; set; }
    public int Version { get; set; }

    public ITriggerProvider Provider { get; private set; }

    public ITriggerBase Trigger { get; private set; }

    public TriggerControlGroup Group => group;

    public string HeaderName { get; set; }

    public string Name
    {
        get
        {
            // A null Trigger with Version -1 marks the add-trigger row. Other rows without a
            // trigger are headers and fall back to the group's heading when they have no name.
            if (Trigger == null && Version == -1)
                return Resources.AddTrigger;
            if (Trigger == null)
            {
                if (string.IsNullOrEmpty(HeaderName))
                    return TriggerControlGroupInfo.GetDescription(group);
                
                return HeaderName;
            }

            return Trigger.Description;
        }
    }

    public Image Image { get; set; }

    public TriggerControlItemType TriggerControlItemType
    {
        get
        {
            // The add-trigger row counts as a trigger row. Trigger-less rows are group headers
            // when unnamed and shape headers otherwise.
            if (Trigger == null && Version == -1)
                return TriggerControlItemType.IsTrigger;
            if (Trigger != null)
                return TriggerControlItemType.IsTrigger;
            if (string.IsNullOrEmpty(HeaderName))
                return TriggerControlItemType.IsGroupHeader;
            return TriggerControlItemType.IsShapeHeader;
        }
    }

    #endregion

    #region PUBLIC METHODS

    private bool MouseInHyperlinkRect(Point pt)
    {
        // The first link under the point gets Focused and stops the loop; links before it are
        // unfocused, and links after it keep their state.
        foreach (TriggerHyperlink link in hyperlinks)
            if (link.Rectangle.Contains(pt))
            {
                link.Focused = true;
                return true;
            }
            else
            {
                link.Focused = false;
            }

        return false;
    }

    public bool InHyperLink(Point pt)
    {
        return hyperlinks.Count > 0 && MouseInHyperlinkRect(pt);
    }

    public int HyperLinkToEditIndex(Point pt)
    {
        // Returns the position of the hit link in enumeration order, or -1, without changing
        // focus.
        var i = -1;
        foreach (TriggerHyperlink link in hyperlinks)
        {
            i++;
            if (link.Rectangle.Contains(pt)) return i;
        }

        return -1;
    }

    public TriggerHyperLinkCollection HyperLinks => hyperlinks;

    #endregion

    /// <summary>
    /// After disposal HyperLinks returns null.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (Provider is IShape shape)
            shape.NameChanged -= shape_NameChanged;

        Provider = null;
        Trigger = null;
        if (hyperlinks != null) hyperlinks.Clear();
        hyperlinks = null;
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    public int ItemHeight { get; set; }
}
