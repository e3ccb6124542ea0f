using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// Opens the asset library on the asset of the selected objects (their picture, video, audio or
/// character), as the library's button does, with that asset selected.
/// </summary>
internal class ShowInAssetLibraryCommand : BaseCommand
{
    internal ShowInAssetLibraryCommand()
    {
        Shortcut = Shortcut.None;
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
    }

    public override string Text => Resources.ShowInAssetLibrary;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// The one asset of the selection; none where nothing with an asset is selected or the
    /// selected objects hold different ones.
    /// </summary>
    private static Guid SelectedAssetGuid =>
        ProjectProvider.CurrentSlideBase?.Shapes.Selected.Select(shape => shape.AssetLibraryAssetGuid).GetConsistentValue(Guid.Empty) ?? Guid.Empty;

    protected override void OnExecute(params object[] values)
    {
        if (SelectedAssetGuid != Guid.Empty)
            GetCommand<RibbonAssetLibraryCommand>().Show(SelectedAssetGuid);
    }

    protected override void OnUpdate()
    {
        Visible = SelectedAssetGuid != Guid.Empty;
        Enabled = Visible;
    }
}
