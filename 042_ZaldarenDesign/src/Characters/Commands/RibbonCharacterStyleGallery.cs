/*
 * Reuses RibbonPictureStyleGallery unchanged under its own sealed internal type.
 */
namespace Zaldaren.Design.Characters.Commands;

using Design.Commands.Ribbon;

internal sealed class RibbonCharacterStyleGallery : RibbonPictureStyleGallery
{
}
