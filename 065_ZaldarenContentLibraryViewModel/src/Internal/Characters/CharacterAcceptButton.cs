using System;
using System.Linq;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    /// <summary>
    /// The character browser's accept button: inserts (or replaces with) an available character,
    /// downloads one that is not yet on this machine, and cancels a running download.
    /// </summary>
    internal sealed class CharacterAcceptButton : MultiSelectAcceptButton<ICharacterMeta>
    {
        private readonly IStateNotifier stateNotifier;
        private readonly IStateCalculator stateCalculator;
        private readonly ILocalizer localizer;
        private readonly bool replacingCharacter;

        public CharacterAcceptButton(IExecuter executer, IMetroColorTable colorTable, ISelection<ICharacterMeta> selection,
            IStateNotifier stateNotifier, IStateCalculator stateCalculator, ILocalizer localizer, bool replacingCharacter)
            : base(executer, colorTable, selection)
        {
            this.stateNotifier = stateNotifier;
            this.stateCalculator = stateCalculator;
            this.localizer = localizer;
            this.replacingCharacter = replacingCharacter;
            stateNotifier.StateChanged += StateNotifierOnStateChanged;
            Update();
        }

        public override void Dispose()
        {
            stateNotifier.StateChanged -= StateNotifierOnStateChanged;
            base.Dispose();
        }

        private void StateNotifierOnStateChanged(object sender, EventArgs<IContentLibraryPackageMeta, State> eventArgs)
        {
            if (selection.Current.Any(meta => meta.Equals(eventArgs.Item1)))
            {
                Update();
            }
        }

        protected override void Update()
        {
            var wasEnabled = Enabled;
            var previousText = DisplayText;
            var meta = selection.IsEmpty ? null : selection.Current.FirstOrDefault();
            var state = meta == null ? State.Error : stateCalculator.Calculate(meta);
            Enabled = meta != null && (state == State.Available || state == State.Unavailable || state == State.Downloading);
            DisplayText = localizer.GetLocalization(GetTextKey(state));
            if (wasEnabled != Enabled || !string.Equals(previousText, DisplayText, StringComparison.Ordinal))
            {
                NotifyUpdated();
            }
        }

        private string GetTextKey(State state)
        {
            switch (state)
            {
                case State.Unavailable:
                    return ResourceKeys.AndDownloadFrom360;
                case State.Downloading:
                    return ResourceKeys.AndCancelDownload;
                default:
                    return replacingCharacter ? ResourceKeys.AndReplace : ResourceKeys.AndInsert;
            }
        }
    }
}
