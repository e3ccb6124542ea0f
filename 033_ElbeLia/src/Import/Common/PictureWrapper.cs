/*
 * Adapts a design picture shape to the import-side IPicture interface.
 */
using Zaldaren.Design.Shapes;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Import.Common;

internal sealed class PictureWrapper(IPictureShape picture) : IPicture
{
	public IPictureShape Picture { get; } = picture;
}
