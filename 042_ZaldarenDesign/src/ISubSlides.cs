/*
 * Collection of sub-slides bound to a parent slide, with copy, duplicate and paste.
 */
namespace Zaldaren.Design;

public interface ISubSlides : ISlideCollection<ISubSlide>
{
    ISlide Slide { get; set; }

    void Copy(params ISubSlide[] subSlides);

    void Duplicate(params ISubSlide[] subSlides);

    bool Paste(Zaldaren.Model.PasteFormatting pasteFormatting);
}
