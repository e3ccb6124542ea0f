using System;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Undo;

namespace ElbeLia.AssetLibrary.Commands
{
    /// <summary>
    /// Provides a command for changing the audio of a control
    /// </summary>
    internal sealed class ReplaceAudioFromFileCommand : ChangeAudioFromFileCommand
    {
        /// <summary>
        /// Takes the pending audio lookup rather than its result, so the handler decides when to
        /// await it; a null result means no audio was chosen.
        /// </summary>
        private readonly Func<Task<AudioResult?>, Task> replacementAudioFunc;

        /// <summary>
        /// Specifies a selected controls audio function to allow changing the audio instance
        /// </summary>
        public ReplaceAudioFromFileCommand(Func<Task<AudioResult?>, Task> replacementAudioFunc) => this.replacementAudioFunc = replacementAudioFunc ?? throw new ArgumentNullException(nameof(replacementAudioFunc));

        /// <summary>
        /// Executes
        /// </summary>
        protected override Task OnExecuteAsync(params object[] values) => replacementAudioFunc(GetReplacementAudioAsync((IUndoGroup)null));
    }
}
