/*
 * Turns a design slide into a template slide.
 */
using Zaldaren.Design;
using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

public interface ITemplateSlideFactory
{
    ITemplateSlide Create(ISlide slide);
}
