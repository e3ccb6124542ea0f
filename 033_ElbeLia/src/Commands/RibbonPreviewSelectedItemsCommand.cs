/*
 * Preview command that plays only the selected slides or, when none are selected, the selected
 * scenes. When any slide is selected, both the starting id and the content provider come from the
 * slide selection; otherwise the scene selection is used. The label and tooltip check the scene
 * selection instead and switch to scene wording whenever any scene is selected. The selection
 * providers are resolved from the container on every access, not cached.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Player;
using ElbeLia.Properties;
using ElbeLia.SelectedItems;
using Autofac;
using System.Linq;
using System.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class RibbonPreviewSelectedItemsCommand : Zaldaren.Design.Commands.PreviewCommand
{
    public override string Text
    {
        get
        {
            return SelectedScenesProvider.SelectedScenes.Any()
                ? ElbeLia.Properties.Resources.PreviewSelectedScenes
                : ElbeLia.Properties.Resources.PreviewSelectedSlides;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return SelectedScenesProvider.SelectedScenes.Any()
                ? ElbeLia.Properties.Resources.PreviewSelectedScenesToolTip
                : ElbeLia.Properties.Resources.PreviewSelectedSlidesToolTip;
        }
    }

    protected override string StartingID
    {
        get
        {
            if (SelectedSlidesProvider.SelectedSlides.Any())
            {
                // The preview starts at the first selected slide, keyed by its absolute key.
                return SelectedSlidesProvider.SelectedSlides.First().GetAbsoluteKey(null);
            }
            else
            {
                // Starts at the first slide of the first selected scene. It falls back to the base
                // starting id when no scene is selected or that scene has no slides.
                return SelectedScenesProvider.SelectedScenes.FirstOrDefault()?.Slides.FirstOrDefault()?.GetAbsoluteKey(null) ??
                    base.StartingID;
            }
        }
    }

    protected override IPlayerContentProvider ContentProvider
    {
        get
        {
            if (SelectedSlidesProvider.SelectedSlides.Any())
            {
                return SelectedSlidesPlayerContentProvider;
            }
            else
            {
                return SelectedScenesPlayerContentProvider;
            }
        }
    }

    /// <summary>
    /// Each of these four properties resolves from the container on every read, so each call sees
    /// the container's current instance.
    /// </summary>
    private static ISelectedScenesProvider SelectedScenesProvider => ContainerFactoryBase.Container.Resolve<ISelectedScenesProvider>();

    private static ISelectedSlidesProvider SelectedSlidesProvider => ContainerFactoryBase.Container.Resolve<ISelectedSlidesProvider>();

    private static SelectedSlidesPlayerContentProvider SelectedSlidesPlayerContentProvider => ContainerFactoryBase.Container.Resolve<SelectedSlidesPlayerContentProvider>();

    private static SelectedScenesPlayerContentProvider SelectedScenesPlayerContentProvider => ContainerFactoryBase.Container.Resolve<SelectedScenesPlayerContentProvider>();

    public RibbonPreviewSelectedItemsCommand()
    {
        Events = ProjectEvent.None;
        Shortcut = Shortcut.CtrlShiftF12;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // Enabled requires an open project, a view other than recording, and at least one selected
        // slide or scene.
        Enabled = HasProject && View != (int)ZaldarenView.Recording
            && (SelectedSlidesProvider.SelectedSlides.Any() || SelectedScenesProvider.SelectedScenes.Any());
        Refresh();
    }
}
