/*
 * Preview subclass that narrows the preview to what is being edited. It starts at, and takes
 * content from, the current slide, falling back to the current scene and then to the whole
 * project. It also listens for mode changes when deciding whether to enable.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Options;
using Zaldaren.Player;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Previews the current slide only.
    /// </summary>
    public abstract class QuickPreviewCommand : PreviewCommand
    {
        public override string Text => string.Empty;

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string ToolTipTitle => string.Empty;

        protected override string StartingID
        {
            get
            {
                var slide = ProjectProvider.CurrentSlide;
                if (slide is not null)
                {
                    // The slide key is checked before the scene key, so when both exist the
                    // preview starts on the slide.
                    return slide.GetAbsoluteKey(null);
                }

                var scene = ProjectProvider.CurrentScene;
                if (scene is not null)
                {
                    return scene.GetAbsoluteKey();
                }
                return base.StartingID;
            }
        }

        protected override IPlayerContentProvider ContentProvider
        {
            get
            {
                var slide = ProjectProvider.CurrentSlide;
                // Question bank slides are skipped as content, so the scene, or failing that the
                // project, is previewed instead.
                if (slide is not null && !slide.IsQuestionBankSlide)
                {
                    return slide as IPlayerContentProvider;
                }

                if (ProjectProvider.CurrentScene is IPlayerContentProvider scene)
                {
                    return scene;
                }

                return base.ContentProvider;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickPreviewCommand" /> class.
        /// </summary>
        protected QuickPreviewCommand()
        {
            Events |= ProjectEvent.ModeChanged;
        }

        protected override void OnUpdate()
        {
            // Unlike the base check, this allows the alternate view when preview commands are
            // available there, and it does not exclude the accessibility view.
            Enabled = HasProject && Project.CanPublish &&
                      !isPreviewInProgress && (View != UI.ViewType.Alternate || CommandConditions.ArePreviewCommandsAvailable);
            Visible = true;
        }
    }
}
