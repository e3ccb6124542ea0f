/*
 * Inserts a slide from a layout and create info under a named transaction.
 */
using ElbeLia.Slides;
using Zaldaren.Design;

namespace ElbeLia;

public interface IInsertInteractionOperation
{
    ISlide Execute(InsertSlideLayout insertSlideLayout, SlideCreateInfo slideCreateInfo, string transactionName);
}
