/*
 * Supplies a table-specific gallery to the shape quick-styles ribbon command, which otherwise
 * keeps the base command's behaviour.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Shared;

namespace ElbeLia.Commands.TableCommands
{
    /// <summary>
    /// Implements the <see cref="ElbeLia.Commands.TableCommands.RibbonTableStylesCommand" />.
    /// </summary>
    public sealed class RibbonTableStylesCommand : RibbonShapeQuickStylesCommand
    {
        #region Methods

        /// <inheritdoc />
        protected override QuickStylesGallery CreateGalleryInstance()
        {
            // Each call returns a fresh TableStylesGallery.
            return new TableStylesGallery();
        }

        #endregion
    }
}
