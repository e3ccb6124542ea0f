/*
 * Reuses the paragraph left-justify command for tables, drawing its icon at native size centred on
 * a 26-pixel bitmap that the command disposes.
 */
using System.Drawing;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableTextLeftJustifyCommand" />.
/// </summary>
public sealed class RibbonTableTextLeftJustifyCommand : RibbonParagraphLeftJustifyCommand
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonTableTextLeftJustifyCommand"/> class.
    /// </summary>
    public RibbonTableTextLeftJustifyCommand()
    {
        // The offset is (26 − icon size) / 2 in integer division. A 20-pixel icon, for example, is
        // drawn at 3, 3.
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
            // This runs after the base disposal, and clearing the property makes a second Dispose
            // harmless.
            Image?.Dispose();
            Image = null;
        }
    }

    #endregion
}
