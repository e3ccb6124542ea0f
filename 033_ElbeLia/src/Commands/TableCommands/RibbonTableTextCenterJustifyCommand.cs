/*
 * Reuses the paragraph center-justify command for tables by placing its icon, unscaled, in the
 * middle of a 26-pixel bitmap. That bitmap is disposed along with the command.
 */
using System.Drawing;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextCenterJustifyCommand" />.
/// </summary>
public sealed class RibbonTableTextCenterJustifyCommand : RibbonParagraphCenterJustifyCommand
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextCenterJustifyCommand"/> class.
    /// </summary>
    public RibbonTableTextCenterJustifyCommand()
    {
        // A 16-pixel icon, for example, lands at offset (26 − 16) / 2 = 5, using integer division.
        var bitmap = new Bitmap(26, 26);
        using (var g = Graphics.FromImage(bitmap))
            g.DrawImage(Image, (bitmap.Width - Image.Width) / 2, (bitmap.Height - Image.Height) / 2, Image.Width, Image.Height);

        Image = bitmap;
    }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // The image is released after the base disposal, and the property is cleared so a
            // repeated call does nothing.
            Image?.Dispose();
            Image = null;
        }
    }

    #endregion
}
