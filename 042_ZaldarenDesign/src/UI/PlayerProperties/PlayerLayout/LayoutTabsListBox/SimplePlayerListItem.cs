/*
 * List item whose checked and enabled state live outside it and are read through delegates on
 * every access. It never has an image, link or group-header role, so renderers treat it as a plain
 * toggleable row. It also supplies its own renderer through OverriddenRenderer.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox.ItemRendering;
using System;
using System.Drawing;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout.LayoutTabsListBox;

internal sealed class SimplePlayerListItem : IPlayerLayoutTabListItem
{
    private readonly string text;
    private readonly Func<bool> isChecked;
    private readonly Action<bool> onCheckSet;
    private readonly Func<bool> isEnabled;
    private readonly IPlayerLayoutTabListItemRenderer renderer;

    public Image? Image => null;

    public string DisplayText => this.text;

    public bool Checked
    {
        // Nothing is cached, so each read reflects the current external state.
        get => this.isChecked();
        // The value is not stored locally, so the getter only changes if the callback updates
        // whatever isChecked reads.
        set => this.onCheckSet(value);
    }

    public bool Enabled => this.isEnabled();

    public bool IsGroupHeader => false;

    public PlayerFrameLink? Link => null;

    public IPlayerLayoutTabListItemRenderer OverriddenRenderer => this.renderer;

    public SimplePlayerListItem(string text, Func<bool> isChecked, Action<bool> onCheckSet, Func<bool> isEnabled, IPlayerLayoutTabListItemRenderer renderer)
    {
        this.text = text;
        this.isChecked = isChecked;
        this.onCheckSet = onCheckSet;
        this.isEnabled = isEnabled;
        this.renderer = renderer;
    }
}
