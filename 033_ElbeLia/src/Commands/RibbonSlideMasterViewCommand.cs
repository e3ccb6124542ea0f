using ElbeLia.Controls;

namespace ElbeLia.Commands
{
	/// <summary>
	/// Ribbon entry that opens the slide master view in content mode; the base class does the
	/// switching and this type only supplies the mode and labels (as the feedback master's entry).
	/// </summary>
	internal sealed class RibbonSlideMasterViewCommand : SlideMasterViewCommand
	{
		public override string Text => Zaldaren.Design.Properties.Resources.SlideMasterViewText;

		public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.SlideMasterViewToolTipTitle;

		protected override SlideMasterStripMode StripMode => SlideMasterStripMode.Content;
	}
}
