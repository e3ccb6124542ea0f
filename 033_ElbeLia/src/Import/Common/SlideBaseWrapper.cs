/*
 * Wraps a design ISlideBase so it satisfies the import interface of the same name.
 */
using Zaldaren.Design;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Import.Common;

internal sealed class SlideBaseWrapper(Zaldaren.Design.ISlideBase slideBase) : Interfaces.ISlideBase
{
	public Zaldaren.Design.ISlideBase SlideBase { get; } = slideBase;
}
