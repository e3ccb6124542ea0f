/*
 * Wraps a design slide base. The member's type shares this interface's name, so it is written
 * fully qualified.
 */
namespace ElbeLia.Import.Common.Interfaces;

internal interface ISlideBase
{
    Zaldaren.Design.ISlideBase SlideBase { get; }
}
