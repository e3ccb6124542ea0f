/*
 * A save entry that hands execution to this namespace's SaveCommand and shows a cloud or local
 * save icon, chosen from whether the project file is cloud tracked.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.CloudManager;
using Autofac;

namespace ElbeLia.Commands.Overrides;

public sealed class SaveItemCommand : Zaldaren.Design.Commands.BaseCommand
{
    /// <summary>
    /// This uses a different stock image from the cloud image SaveCommand uses.
    /// </summary>
    private static readonly Image CloudImage = StockResources.GetSharedImage(StockImages.SaveToCloud16x16);

    private readonly Image localImage = StockResources.GetSharedImage(StockImages.Save16x16);

    private CloudProjectFileCache? fileCache;

    private CloudProjectFileCache FileCache =>
        fileCache ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<CloudProjectFileCache>();

    public SaveItemCommand()
    {
        Visible = true;
        Enabled = true;
        Image = localImage;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.SaveItemCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.SaveItemCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // The arguments are passed through, so SaveCommand's commit and cloud routing apply to
        // this entry as well.
        Command.GetCommand<SaveCommand>().Execute(values);
    }

    protected override void OnUpdate()
    {
        // The entry is always visible and is enabled whenever HasProject is true.
        Visible = true;
        Enabled = HasProject;

        System.Drawing.Image swap = CloudSaveIconSwap.GetImage(
            FileCache,
            ProjectFile?.FileName,
            CloudImage,
            localImage);

        if (!ReferenceEquals(Image, swap))
        {
            Image = swap;
        }
    }
}
