/*
 * Adapts the question bank grid's static Instance control to ISlideListControlWrapper. The control
 * is read again on every call, and a missing control, scene or grid yields a null scene or an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;

namespace ElbeLia.TeamSlides
{
    internal sealed class QuestionBankGridWrapper : ISlideListControlWrapper
    {
        public IScene SelectedScene()
        {
            return QuestionBankGridListUserControl.Instance?.Scene;
        }

        public IReadOnlyList<ISlideBase> GetSlides()
        {
            return QuestionBankGridListUserControl.Instance?.Scene?.GetSlides().Cast<ISlideBase>().ToList() 
                ?? new List<ISlideBase>();    
        }

        public IReadOnlyList<ISlide> SelectedSlides()
        {
            // OfType keeps only GridListSlideTranslator items, so other selected grid items
            // contribute no slides.
            return QuestionBankGridListUserControl.Instance?.GridList?.SelectedItems.OfType<GridListSlideTranslator>().Select(translator => translator.Slide).ToList() 
                ?? new List<ISlide>(); 
        }
    }
}
