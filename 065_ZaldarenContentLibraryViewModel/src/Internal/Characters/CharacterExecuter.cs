/*
 * Runs the main action for the selected character, chosen by that character's current state. An
 * available character is accepted. An unavailable or failed one starts a download. One that is
 * downloading has its download canceled. A locked one opens its Url. Any other state throws.
 */
using System;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
	internal sealed class CharacterExecuter : IExecuter
	{
		public CharacterExecuter(ICharacterLibrary library, IStateCalculator stateCalculator,
			ISelection selection, ViewModel.Characters.INotifier notifier, IUrlHandler urlHandler)
		{
			this.library = library;
			this.stateCalculator = stateCalculator;
			this.selection = selection;
			this.notifier = notifier;
			this.urlHandler = urlHandler;
		}

		public void Execute()
		{
			// The state is recalculated from selection.Current on every call, so repeated calls
			// can move a character through download and on to acceptance.
			switch (stateCalculator.Calculate(selection.Current))
			{
				case State.Available:
					notifier.Accept();
					break;
				case State.Unavailable:
				// Error is handled like Unavailable, so running again after a failure starts the
				// download anew.
				case State.Error:
					library.CreateDownload(selection.Current.Id);
					break;
				case State.Downloading:
					library.CancelDownload(selection.Current.Id);
					break;
				case State.Locked:
					urlHandler.Open(selection.Current.Url, true);
					break;
				default:
					// Any state not listed above throws ArgumentOutOfRangeException.
					throw new ArgumentOutOfRangeException();
			}
		}

		private readonly ICharacterLibrary library;
		private readonly IStateCalculator stateCalculator;
		private readonly ISelection selection;
		private readonly ViewModel.Characters.INotifier notifier;
		private readonly IUrlHandler urlHandler;
	}
}
