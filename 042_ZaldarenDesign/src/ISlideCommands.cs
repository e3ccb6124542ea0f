/*
 * Slide-level commands that extend the clipboard interface, plus a provider interface through
 * which callers reach those commands.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface ISlideCommands : Zaldaren.Model.IClipboard
{
    void Delete();

    void Reset();

    void SelectAll();

    void SelectSlide(ISlide slide);

    IReadOnlyList<ISlideBase> GetSlides();
}

public interface ISlideCommandsProvider
{
    ISlideCommands SlideCommands { get; }
}
