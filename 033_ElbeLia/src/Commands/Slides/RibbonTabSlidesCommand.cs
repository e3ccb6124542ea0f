using Zaldaren.Design.Commands.Ribbon;
using static Zaldaren.Instances;
using Zaldaren.Localization;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using ElbeLia;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides
{
    /// <summary>
    /// Top-level Slides ribbon tab. It exists only for one product, and its OnUpdate hides the tab
    /// while previewing and in certain views. Other commands in this folder use the static support
    /// flag to gate themselves on the same product check.
    /// </summary>
    internal sealed class RibbonTabSlidesCommand : RibbonTabBaseCommand
    {
        /// <summary>
        /// This is true only when the running product equals one specific product value.
        /// </summary>
        public static bool AppSupportsRibbonSlidesTab => ProductInformation.Product == Product.Storyline360;

        [Resource(typeof(Zaldaren.Resources.Properties.Resources), nameof(Zaldaren.Resources.Properties.Resources.Slides))]
        public override string Text => Zaldaren.Resources.Properties.Resources.Slides;

        private RibbonTabSlidesCommand()
        {
            QuickAccessKey = "S";
        }

        protected override void OnUpdate()
        {
            // For example, if the product is supported, no preview is running and the view is
            // normal, both flags are true. In the storyboard view, both are false.
            Enabled = Visible = AppSupportsRibbonSlidesTab && !PreviewingProject && View != Zaldaren.Design.UI.ViewType.StoryBoard;
            // In the quiz and survey options view, the tab is hidden but Enabled keeps the value
            // from the previous line.
            Visible = Visible && View != Zaldaren.Design.UI.ViewType.QuizAndSurveyOptions;
        }
    }
}
