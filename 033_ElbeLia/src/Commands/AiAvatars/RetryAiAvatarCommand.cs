using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.AiAvatars;
using ElbeLia.Ai.Avatars;

namespace ElbeLia.Commands.AiAvatars
{
    /// <summary>
    /// Command that retries a failed AI avatar video generation.
    /// </summary>
    public sealed class RetryAiAvatarCommand : BaseCommand
    {
        /// <summary>
        /// Resolved lazily on first execute and then reused for every later retry of this command
        /// instance.
        /// </summary>
        private IAiAvatarGeneratorManager generatorManager;

        /// <summary>
        /// Gets the text for the command.
        /// </summary>
        public override string Text => string.Empty;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public override string ToolTipTitle => string.Empty;

        /// <inheritdoc />
        protected override void OnUpdate()
            => Visible = false;

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            // Retry needs an avatar shape as the first argument; anything else, including no
            // arguments, is silently ignored.
            if (values is null || values.Length == 0 || values[0] is not IAiAvatarShape avatarShape)
            {
                return;
            }

            if (generatorManager is null)
            {
                generatorManager = Autofac.ResolutionExtensions.Resolve<IAiAvatarGeneratorManager>(ContainerFactoryBase.Container);
            }

            // Retrying resumes polling the generator for this shape rather than starting a new
            // request here.
            generatorManager.ResumePolling(avatarShape);
        }
    }
}
