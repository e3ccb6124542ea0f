/*
 * Question bank variant of the question banks popup command, with the quiz tab icon and the plain
 * question banks text.
 */
using ElbeLia.Shared;

namespace ElbeLia.Commands
{
	public sealed class RibbonQuestionBanksPopupQBCommand : RibbonQuestionBanksPopupCommand
	{
		private RibbonQuestionBanksPopupQBCommand()
		{
			Image = SR.GetSharedImage(SharedImages.QuestionBanksQuizTabIcon16Png);
		}

		#region Properties

		public override string Text => ElbeLia.Properties.Resources.QuestionBanks;

		#endregion
	}
}
