using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Provides the transparent ribbon group height separator between regular shapes and AI TTS editor controls.
    /// </summary>
    public sealed class RibbonAiTextToSpeechSeparatorCommand : BaseCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => string.Empty;

        /// <summary>
        /// Gets the tooltip title for the ribbon control.
        /// </summary>
        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Creates a new RibbonAiTextToSpeechSeparatorCommand instance.
        /// </summary>
        public RibbonAiTextToSpeechSeparatorCommand()
        {
            // Assigned rather than OR-ed, so it fires only on slide and shape selection changes
            // and slide removal.
            Events = ProjectEvent.CurrentSlideChanged
                   | ProjectEvent.CurrentSlideChanged
                   | ProjectEvent.ShapeSelectionChanged;
        }

        /// <summary>
        /// The separator only occupies ribbon space and has nothing to run.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            // Intentionally blank.
        }

        protected override void OnUpdate()
        {
            // Shown only when exactly one shape is selected, its sound is AI-generated and the
            // subscription is available. This keeps the group height aligned with the TTS editor
            // controls.
            Visible = Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.AiAssistantSubscription)
                      && FormatterContext.Sound is IAiSound
                      && FormatterContext.Shapes.Count == 1;
        }
    }
}
