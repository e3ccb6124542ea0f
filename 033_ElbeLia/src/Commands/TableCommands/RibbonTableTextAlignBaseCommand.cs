/*
 * Base class for the table vertical text-alignment buttons. The constructor redraws the
 * horizontal, 90° and 270° icons from the base class onto padded 26-pixel bitmaps, and each update
 * shows the one that matches the current text direction. Each original is disposed once its copy
 * exists. The horizontal copy is kept in its own property because Image is overwritten on every
 * update.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Shared;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using TextDirection = Zaldaren.Enums.TextDirection;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextAlignBaseCommand" />.
/// </summary>
public abstract class RibbonTableTextAlignBaseCommand : TextAlignBaseCommand
{
    #region Fields

    /// <summary>
    /// This is the outer canvas of each icon. With the 20-pixel icon inside, (26 − 20) / 2 leaves a
    /// 3-pixel margin on every side.
    /// </summary>
    private static readonly Size ImageSize = new Size(26, 26);
    private static readonly Size ResizedIconSize = new Size(20, 20);

    #endregion
    #region Properties

    /// <summary>
    /// The horizontal icon is held separately so OnUpdate can switch back to it after a rotated
    /// image was shown, and so Dispose can release it.
    /// </summary>
    private Image HorizontalImage { get; set; }

    /// <inheritdoc />
    public override string ToolTipTitle => GetText(null);

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextAlignBaseCommand"/> class.
    /// </summary>
    /// <param name="sharedImageIndex">The index of the shared image to use.</param>
    /// <param name="verticalAlign">The vertical align.</param>
    /// <param name="textItems">The text items.</param>
    protected RibbonTableTextAlignBaseCommand(int sharedImageIndex, VerticalAlign verticalAlign, string[] textItems)
        : base(sharedImageIndex, verticalAlign, textItems)
    {
        // Each copy is made before its source is disposed, because ResizeAndCenterIcon reads from
        // the source.
        HorizontalImage = ResizeAndCenterIcon(Image);
        Image.Dispose();
        Image = HorizontalImage;

        var rotated90 = ResizeAndCenterIcon(Rotated90Image);
        Rotated90Image.Dispose();
        Rotated90Image = rotated90;

        var rotated270 = ResizeAndCenterIcon(Rotated270Image);
        Rotated270Image.Dispose();
        Rotated270Image = rotated270;
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The horizontal bitmap is released only on explicit disposal. Clearing the property makes
        // a second call do nothing.
        if (disposing)
        {
            HorizontalImage?.Dispose();
            HorizontalImage = null;
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Any direction other than the two rotations, including plain horizontal, falls through to
        // the horizontal icon.
        switch (FormatterContext.TextDirection)
        {
            case TextDirection.Rotated90:
                Image = Rotated90Image;
                break;

            case TextDirection.Rotated270:
                Image = Rotated270Image;
                break;

            default:
                Image = HorizontalImage;
                break;
        }
    }

    /// <summary>
    /// Returns a new bitmap that the caller owns. The scaled intermediate is disposed here, but the
    /// input icon is not.
    /// </summary>
    private static Image ResizeAndCenterIcon(Image icon)
    {
        var bitmap = new Bitmap(ImageSize.Width, ImageSize.Height);

        using (var g = Graphics.FromImage(bitmap))
        using (var resizedIcon = icon.Resize(ResizedIconSize.Width, ResizedIconSize.Height, InterpolationMode.HighQualityBicubic))
        {
            g.DrawImage(resizedIcon, new PointF(
                            (ImageSize.Width - ResizedIconSize.Width) / 2f,
                            (ImageSize.Height - ResizedIconSize.Height) / 2f));

            return bitmap;
        }
    }

    #endregion
}
