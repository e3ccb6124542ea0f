/*
 * Describes one row of a trigger drop-down: the value it stands for (Object), its text, and the
 * TriggerHyperlink it edits. A row can wrap a plain value, a command built from a type through
 * CommandFactory, or a copy of another IMetroComboBoxItem. Whether it is a header is partly
 * derived from Object, and the Metro item interface exposes selectability and a fixed height from
 * that.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI;

[ToolboxItem(false)]
public class TriggerComboItem : MetroComboBoxItem, IMetroComboBoxItem
{
    #region PRIVATE FIELDS

    private BaseCommand command;

    #endregion

    #region INSTANCE INITIALIZATION

    /// <summary>
    /// The base item always gets Guid.Empty here.
    /// </summary>
    public TriggerComboItem(TriggerHyperlink link, object obj, string text, bool isgroup, bool isEnabled = true)
        : base(Guid.Empty, obj, text, isgroup, isEnabled)
    {
        TriggerHyperlink = link;
    }

    public TriggerComboItem(TriggerHyperlink link, object obj, string text)
        : this(link, obj, text, false)
    {
    }

    /// <summary>
    /// The created command becomes Object and supplies the text, and this item owns it:
    /// DisposeManagedResources disposes it.
    /// </summary>
    public TriggerComboItem(TriggerHyperlink link, Type commandType)
    {
        TriggerHyperlink = link;
        command = (BaseCommand)CommandFactory.Create(commandType);
        Object = command;
        Text = command.Text;
    }

    internal TriggerComboItem(TriggerHyperlink link, IMetroComboBoxItem metroComboBoxItem)
    {
        // Header rows keep neither link nor value, so picking one can't save anything.
        TriggerHyperlink = metroComboBoxItem.IsHeader ? null : link;
        Object = metroComboBoxItem.IsHeader ? null : metroComboBoxItem.Value;
        Text = metroComboBoxItem.Description;
        Warning = metroComboBoxItem.Warning;
        CanSelect = metroComboBoxItem.CanSelect;
        IsGroup = metroComboBoxItem.IsHeader;
        IsEnabled = metroComboBoxItem.IsEnabled;
        // A new Bitmap is made so this row keeps its own image separate from the source item's.
        Image = metroComboBoxItem.Image == null ? null : new Bitmap(metroComboBoxItem.Image);
        ImageAlignment = metroComboBoxItem.ImageAlignment;
        ItemHeight = metroComboBoxItem.ItemHeight;
    }

    #endregion

    #region PUBLIC PROPERTIES

    public override bool IsGroup
    {
        // Command rows are never headers, ActionGroup rows always are, and any other row uses the
        // stored flag.
        get => Object is BaseCommand ? false : Object is ActionGroup ? true : base.IsGroup;
        set => base.IsGroup = value;
    }

    public TriggerHyperlink TriggerHyperlink { get; set; }

    protected override void DisposeManagedResources()
    {
        TriggerHyperlink = null;
        if (command != null)
        {
            command.Dispose();
            command = null;
        }

        base.DisposeManagedResources();
    }

    #endregion

    #region METRO

    object IMetroComboBoxItem.Value => Object;

    string IMetroComboBoxItem.Description => Text;

    /// <summary>
    /// Derived from IsGroup, so it ignores the CanSelect value that the copy constructor stores.
    /// </summary>
    bool IMetroComboBoxItem.CanSelect => IsGroup == false;

    bool IMetroComboBoxItem.IsHeader => IsGroup;

    bool IMetroComboBoxItem.IsEnabled => IsEnabled;

    Image IMetroComboBoxItem.Image => Image;

    /// <summary>
    /// Every row reports a fixed height of 24 to the Metro list.
    /// </summary>
    int IMetroComboBoxItem.ItemHeight => 24;

    #endregion
}
