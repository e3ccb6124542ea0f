/*
 * Duplicates the slides selected in the question bank grid list. Update enables the item only when
 * the grid's selected item wraps a slide. Execute collects every selected slide, then duplicates
 * them all in the first slide's scene. It does this inside that slide's undo group and between
 * BeginSlidePaste and EndSlidePaste.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

public sealed class QBContextDuplicateCommand : BaseCommand
{
    QBContextDuplicateCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Copy);
        Shortcut = Shortcut.CtrlD;
        Events = ProjectEvent.ViewChanged;
    }

    /// <summary>
    /// A count of 0 or 1 gives the singular label; 2 or more gives the plural.
    /// </summary>
    public override string Text => SelectedItemsCount <= 1 ? Resources.AndDuplicateQuestion : Resources.AndDuplicateQuestions;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Without a grid list instance this is 0.
    /// </summary>
    int SelectedItemsCount => QuestionBankGridListUserControl.Instance?.GridList.SelectedItems.Count ?? 0;

    protected override void OnUpdate()
    {
        // Only the single SelectedItem is checked here; Execute walks the whole selection.
        if(QuestionBankGridListUserControl.Instance is { } instance && instance.GridList.SelectedItem is GridListSlideTranslator)
        {
            Enabled = true;
        }
        else
        {
            Enabled = false;
        }

        Visible = true;
    }

    protected override void OnExecute(params object[] values)
    {
        if(QuestionBankGridListUserControl.Instance is { } instance)
        {
            var listOfSlides = instance.GridList.SelectedItems;
            var selectedSlides = new List<ISlide>();
            foreach(var gridListItem in listOfSlides)
            {
                // Items that are not slide translators, or that carry no slide, are skipped.
                if((gridListItem as GridListSlideTranslator)?.Slide is { } slide)
                {
                    selectedSlides.Add(slide);
                }
            }

            // With no usable slides, nothing is grouped or pasted.
            if(selectedSlides.Count > 0)
            {
                // The first slide's undo manager and scene are used for the whole batch.
                using(selectedSlides[0].UndoManager.BeginUndoGrouping(Resources.DuplicateSlides))
                {
                    selectedSlides[0].Scene.BeginSlidePaste();

                    try
                    {
                        // Duplicate takes IStorylineSlideBase, so the ISlide list is copied into
                        // an array of that type.
                        IStorylineSlideBase[] slideArray = new IStorylineSlideBase[selectedSlides.Count];
                        selectedSlides.CopyTo(slideArray);
                        selectedSlides[0].Scene.Slides.Duplicate(slideArray);
                    }
                    finally
                    {
                        // The finally block ensures EndSlidePaste pairs with BeginSlidePaste even
                        // when Duplicate throws.
                        selectedSlides[0].Scene.EndSlidePaste();
                    }
                }
            }
        }
    }
}
