/*
 * Opens the asset library. The presenter is resolved lazily and kept only while it is open.
 * Checked mirrors whether a presenter is held, and the library is closed on project change or when
 * no project is open. On close the presenter is unsubscribed and dropped, so the next Show
 * resolves a fresh one.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Autofac;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

internal class RibbonAssetLibraryCommand : BaseCommand, IInitializable
{
    /// <summary>
    /// This is null whenever the library is closed.
    /// </summary>
    IAssetLibraryPresenter? assetLibraryPresenter;

    internal RibbonAssetLibraryCommand()
    {
        Shortcut = Shortcut.None;
        QuickAccessKey = "E";
        Image = StockResources.GetSharedImage(StockImages.AssetLibrary16);
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentProjectChanged;

        // Switching projects closes any open library; its Closed handler then clears the field.
        ProjectFile.CurrentProjectChanged += (_, _) =>
        {
            assetLibraryPresenter?.Close();
        };
    }

    public override string Text => Resources.AssetLibrary;

    public override string ToolTipTitle => Resources.AssetLibraryToolTip;

    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }

    protected override void OnExecute(params object[] values)
    {
        Show();
    }

    /// <summary>
    /// An existing presenter is reused, so repeated calls show the same window with the optional
    /// item Guid. Update then refreshes Checked.
    /// </summary>
    public void Show(Guid? assetLibraryItemGuid = default)
    {
        if (assetLibraryPresenter is null)
        {
            assetLibraryPresenter = ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
            assetLibraryPresenter.Closed += AssetLibraryPresenterOnClosed;
        }

        assetLibraryPresenter.Show(assetLibraryItemGuid);
        Update();
    }

    void AssetLibraryPresenterOnClosed(object? sender, EventArgs eventArgs)
    {
        // Unsubscribing and clearing the field lets the next Show resolve a new presenter; Update
        // unchecks the item.
        assetLibraryPresenter!.Closed -= AssetLibraryPresenterOnClosed;
        assetLibraryPresenter = null;
        Update();
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;

        Checked = assetLibraryPresenter is not null;

        // With no project open, any open library is closed.
        if (Project is null)
        {
            assetLibraryPresenter?.Close();
        }
    }
}
