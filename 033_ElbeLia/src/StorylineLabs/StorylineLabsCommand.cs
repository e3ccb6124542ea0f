/*
 * Status-bar command that opens the Labs popup list just above its own button. It is visible and
 * enabled only while the Labs feature is available and at least one early access feature exists.
 * That check runs at construction and again on every update. On execute it finds its own button on
 * the main form's status bar and converts the button's position to screen coordinates. It then
 * resolves the list view from the container and shows it there.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers.Strips;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.StorylineLabs.View;
using Zaldaren.Windows.Forms.Ribbon;

using Autofac;

using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ElbeLia.StorylineLabs;

[ExcludeFromCodeCoverage(Justification = "Constructed from DLL, thus unable to guard configuration changes.")]
[SuppressMessage("ReSharper", "StringLiteralTypo")]
public sealed class StorylineLabsCommand : BaseCommand
{
    /// <summary>
    /// Prefixed to the label so the text does not sit flush against the icon.
    /// </summary>
    private const string SpacingAfterIcon = " ";
    public override string Text => $"{SpacingAfterIcon}{Resources.StorylineLabs}";
    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.StorylineLabsTooltip;
    private static bool IsAvailable => Features.StorylineLabs.IsAvailable() && Features.EarlyAccessFeatures.Any();

    public StorylineLabsCommand()
    {
        Image = SR.GetSharedImage(SharedImages.EarlyAccess);
        var visibility = IsAvailable;
        Visible = visibility;
        Enabled = visibility;
    }

    protected override void OnExecute(params object[] values)
    {
        var statusBar = ((StatusBar)MainForm.Controls.OfType<RibbonStatusBar>().FirstOrDefault())?.ExtendedStrip;
        var widget = statusBar?.Items.OfType<RibbonStatusBarButton>().FirstOrDefault(b => b.Command == this);
        // With no status bar, or no button bound to this command, nothing is shown.
        if (widget is null)
        {
            return;
        }

        var position = widget.HostControl.PointToScreen(widget.Bounds.Location);
        int right = position.X + widget.Bounds.Width;
        // The bottom anchor is the button's top edge in screen coordinates, and the view places
        // the popup above it.
        int bottom = position.Y;
        ContainerFactoryBase.Container.Resolve<StorylineLabsListView>().Show(right, bottom, statusBar.Bounds.Height);
    }

    protected override void OnUpdate()
    {
        var visibility = IsAvailable;
        Visible = visibility;
        Enabled = visibility;
    }
}
