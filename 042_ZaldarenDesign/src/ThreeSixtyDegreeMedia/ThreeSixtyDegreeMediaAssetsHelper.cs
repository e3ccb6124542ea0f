using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Web;
using static Zaldaren.Instances;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Brings a panorama into a 360-degree image: the photosphere asset itself and the placeholder
/// picture (the view from the initial angle, rendered at the shape's size) that the slide shows.
/// The caller's callback receives both and sets them on the shape, inside one undo step.
/// </summary>
public static class ThreeSixtyDegreeMediaAssetsHelper
{
    /// <summary>
    /// The largest panorama width kept at full resolution when larger 360 image assets are on.
    /// </summary>
    public const int PanoramaAssetMaxImageSize = 8192;

    private const string ImageFileFilter = "*.jpg;*.jpeg;*.png;*.bmp;*.gif";

    /// <summary>
    /// The placeholder picture as an asset of the current project, named after the panorama's file.
    /// </summary>
    public static IAsset CreatePlaceholderAssetFromImage(Image thumbnail, string originalFileName)
    {
        return ProjectProvider.Current.Assets.CreateAsset(thumbnail, originalFileName);
    }

    /// <summary>
    /// Asks for a picture file, imports it as the panorama and renders its placeholder; nothing
    /// happens when the dialog is cancelled.
    /// </summary>
    public static void ImportFromFileDialog(
        string title,
        Size size,
        IThreeSixtyDegreeImageShape image,
        Action<(IAsset photosphere, IAsset image)> onImported,
        double initialLatitude = 0,
        double initialLongitude = 0)
    {
        string fileName;
        using (var dialog = new OpenFileDialog { Title = title, Filter = $"{title}|{ImageFileFilter}", CheckFileExists = true })
        {
            if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
            {
                return;
            }

            fileName = dialog.FileName;
        }

        var photosphere = ProjectProvider.Current.Assets.CreateAsset(fileName);
        ImportAsync(photosphere, title, size, image, onImported, initialLatitude, initialLongitude).Forget();
    }

    /// <summary>
    /// Uses an asset of the project (a replacement) as the panorama and renders its placeholder
    /// from the image's current initial view.
    /// </summary>
    public static void ImportFromExistingAsset(
        IAsset asset,
        string undoName,
        Size size,
        IThreeSixtyDegreeImageShape image,
        Action<(IAsset photosphere, IAsset image)> onImported)
    {
        ImportAsync(asset, undoName, size, image, onImported, image.InitialLatitude, image.InitialLongitude).Forget();
    }

    private static async Task ImportAsync(
        IAsset photosphere,
        string undoName,
        Size size,
        IThreeSixtyDegreeImageShape image,
        Action<(IAsset photosphere, IAsset image)> onImported,
        double initialLatitude,
        double initialLongitude)
    {
        IAsset placeholder;
        using (var thumbnailProvider = new ThreeSixtyDegreeMediaThumbnailProvider(
                   ToDataUri(photosphere),
                   size,
                   image.HotspotColor,
                   initialLatitude,
                   initialLongitude))
        {
            var thumbnail = await thumbnailProvider.GetThumbnailAsync().ConfigureAwait(true);
            // Without a rendered view the panorama itself stands in as the placeholder.
            placeholder = thumbnail == null ? photosphere : CreatePlaceholderAssetFromImage(thumbnail, photosphere.OriginalFilename);
        }

        var undoManager = ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>().UndoManager;
        using (undoManager.BeginUndoGrouping(undoName))
        {
            onImported((photosphere, placeholder));
        }
    }

    private static string ToDataUri(IAsset asset)
    {
        using IImageContainer? imageContainer = asset.GetImage(0, false);
        Image? picture = imageContainer?.Image;
        return picture == null
            ? string.Empty
            : HttpUtility.GetImageDataUri(picture, picture.FindEncoder(), asset.AssetType.ToHumanReadableString());
    }
}
