/*
 * Base new-slide command. It commits pending edits, opens an insert-slide dialog chosen by the
 * overridable Group, and places the first created slide right after the slide that was current.
 * The reorder runs inside a batch operation and is followed by a current-slide notification. A new
 * story then triggers the ready-for-interaction dispatch; other inserts report imported slides
 * unless they came from a question bank. Subclasses change the behaviour only through Group.
 */
using ElbeLia.Slides;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Forms;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System;

namespace ElbeLia.Commands;

public class RibbonNewSlideSBCommand : RibbonNewSlideCommand
{
    protected RibbonNewSlideSBCommand()
    {
    }

    protected override void OnUpdate()
    {
        // In the assets view any current scene is enough; in every other view only the story,
        // takes and caption translation views allow it.
        if (View == (int)ZaldarenView.Assets)
        {
            Enabled = HasProject && ProjectProvider.CurrentScene != null;
        }
        else
        {
            Enabled = HasProject && ProjectProvider.CurrentScene != null
              && (View == (int)ZaldarenView.Story
                  || View == (int)ZaldarenView.Takes
                  || View == (int)ZaldarenView.CaptionTranslations);
        }

        Visible = true;
    }


    protected virtual InsertSlideGroups Group => InsertSlideGroups.All;

    protected override void OnExecute(params object[] values)
    {
        // The slide view is committed, and the form view as well when it is in form mode, so edits
        // in progress are committed before the dialog opens and the current slide changes.
        SlideView.Commit(false, true);

        if (SlideView is exSlideView exView &&
            exView.FormView != null &&
            exView.SlideViewMode == ElbeLia.Forms.FormView.SlideViewMode.Form)
        {
            exView.FormView.Commit();
        }

        // Captured before the dialog runs so the new slide can be placed after it.
        ISlide slide = ProjectProvider.CurrentSlide; 
        bool sendAnalytics = Group != InsertSlideGroups.QuestionBankQuestions;
        // For example, SlideTemplates opens the dialog on the templates tab, while All or any
        // other unlisted group opens the dialog with no tab argument.
        SlideCreateInfo slideCreateInfo = Group switch
        {
            InsertSlideGroups.QuestionBankQuestions => InsertSlideDialog.ShowDrawFromBankDialog(),
            InsertSlideGroups.SlideTemplates => InsertSlideDialog.ShowInsertSlideDialog(ElbeLia.Properties.Resources.TemplatesTab),
            InsertSlideGroups.ImportSlides => InsertSlideDialog.ShowInsertSlideDialog(ElbeLia.Properties.Resources.TabNameImport),
            InsertSlideGroups.CaptureSlides => InsertSlideDialog.ShowInsertSlideDialog(ElbeLia.Properties.Resources.ScreenRecordingsTab),
            _ => InsertSlideDialog.ShowInsertSlideDialog()
        };

        if (slideCreateInfo.CreatedSlides is not null && slideCreateInfo.CreatedSlides.Count > 0)
        {
            ISlide newSlide = slideCreateInfo.CreatedSlides[0];

            using (new BatchOperation("NewSlide", ProjectProvider.Current))
            {
                ProjectProvider.CurrentSlide = newSlide;
                // The slide is moved only when both slides are in the same scene. For example, if
                // the old slide had index 2, the new slide moves to index 3. With no earlier
                // slide, or one in another scene, the position the dialog gave is kept.
                if (slide != null && slide.Scene == newSlide.Scene)
                {
                    newSlide.Scene.Slides.MoveTo(newSlide, slide.Index + 1);
                }
            }
            ProjectFile.NotifyCurrentSlideChanged();

            if (slideCreateInfo.IsNewStory)
            {
                Project?.DispatchReadyForInteraction(true).Forget();
            }
            else if (sendAnalytics)
            {
                Project?.DispatchImportedAdditionalSlides();
            }
        }
    }

}
