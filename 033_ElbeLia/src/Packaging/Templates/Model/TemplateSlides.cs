using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// The template slides of one story: the scenes' slides first, then the question banks' slides,
/// each in story order.
/// </summary>
internal sealed class TemplateSlides : IEnumerable<ITemplateSlide>
{
    private readonly IEnumerable<ISlide> sceneSlides;
    private readonly IEnumerable<ISlide> questionBankSlides;
    private readonly ITemplateSlideFactory templateSlideFactory;

    public TemplateSlides(IEnumerable<ISlide> sceneSlides, IEnumerable<ISlide> questionBankSlides, ITemplateSlideFactory templateSlideFactory)
    {
        this.sceneSlides = sceneSlides;
        this.questionBankSlides = questionBankSlides;
        this.templateSlideFactory = templateSlideFactory;
    }

    public IEnumerator<ITemplateSlide> GetEnumerator() =>
        sceneSlides.Concat(questionBankSlides).Select(templateSlideFactory.Create).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
