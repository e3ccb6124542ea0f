/*
 * Base for commands that insert a Feedback master from a named theme into the current slide's
 * master collection and make it the default layout. Subclasses choose the theme, and UseFirst
 * picks the first or last Feedback master in it.
 */
using Zaldaren.Resources.Properties;
using System;
using System.Linq;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters
{
    public abstract class InsertFeedbackMasterCommand : BaseCommand
    {
        public abstract string ThemeName
        { get; }

        protected virtual bool UseFirst
        { get { return true; } }

        protected override void OnExecute(params object[] values)
        {
            var theme = ThemesProvider.Current.GetThemeByName(ThemeName);

            var feedbackMasters = theme?.GetMastersForRole("Feedback");

            var masterFromTheme = this.UseFirst ?
                feedbackMasters?.First() : feedbackMasters?.Last();

            var slide = ProjectProvider.CurrentSlide;

            //we can not add the same feedbackMaster twice or we'll cause #632

            var hasMaster = slide.MasterSlide.MasterSlides.Any(m =>
                m.Guid == (masterFromTheme as Collections.ICollectionItem)?.Guid);

            var feedbackMaster = masterFromTheme?.Duplicate(slide.MasterSlide.MasterSlides, true, false);

            if (feedbackMaster == null) return;

            // A master already present with the theme master's Guid means this is a repeat insert,
            // so the copy gets fresh Guids for itself and its layouts. A first copy keeps the
            // theme Guid, which is what lets later inserts detect it.
            if (hasMaster)
            {
                feedbackMaster.Guid = Guid.NewGuid();

                foreach (var layout in feedbackMaster.Layouts)
                {
                    layout.Guid = Guid.NewGuid();
                }
            }
            else
            {
                // Only a first copy is renamed to the command's text.
                feedbackMaster.SetName(this.Text);
            }

            SlideView.Strip.DefaultLayout = feedbackMaster;
        }

        protected override void OnUpdate()
        {
        }
    }
}
