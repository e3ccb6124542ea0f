using Zaldaren.Collections;
using Zaldaren.Design;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Forms;
using System.Linq;
using System.Windows.Forms;

namespace ElbeLia.ReviewComments
{
    /// <summary>
    /// Selects a slide by unique key for the comments page and switches view where needed.
    /// </summary>
    public class ReviewCommentsSlideNavigator
    {
        public static void NavigateToSlide(string uniqueKey)
        {
            // Calls can arrive off the UI thread from the browser; they are re-invoked
            // synchronously on the main form's thread.
            if (MainFormBase.Current.InvokeRequired)
            {
                MainFormBase.Current.Invoke(new System.Action<string>(NavigateToSlide),
                    uniqueKey);
                return;
            }
            var slide = ProjectProvider.Current.GetAllScenes()
                .SelectMany(scenes => scenes.Slides)
                .FirstOrDefault(slide => ((ICollectionItem)slide).UniqueKey == uniqueKey);
            // An unknown or null key does nothing.
            if (slide == null)
            {
                return;
            }

            ProjectProvider.CurrentSlide = slide;

            if (MainFormBase.CurrentView != ElbeLia.Design.exView.Storyboard)
            {
                if (MainFormBase.CurrentView == ElbeLia.Design.exView.FormView)
                {
                    // In the form view, only slides without question shapes switch to
                    // the slide view; other views stay as they are.
                    if (slide is exSlideBase exSlide && !exSlide.HasQuestionShapes)
                    {
                        MainFormBase.CurrentView = ElbeLia.Design.exView.Slide;
                    }
                }
            }
            else
            {
                // From Storyboard the view always moves to the slide view so the chosen slide is shown.
                MainFormBase.CurrentView = ElbeLia.Design.exView.Slide;
            }
        }
    }
}
