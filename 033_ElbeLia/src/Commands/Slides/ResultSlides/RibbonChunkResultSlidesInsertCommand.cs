/*
 * Two Insert chunk variants whose Visible and Enabled states are set from feature flags in
 * Initialize. The plain chunk appears only without MultipleQuizTracking. The MQT chunk appears
 * only with MultipleQuizTracking and without ResultsSlideRefresh.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Model;

namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal sealed class RibbonChunkResultSlidesInsertCommand : RibbonChunkCommand, IInitializable
	{
		public override string Text => Zaldaren.Design.Properties.Resources.Insert;

		public void Initialize()
		{
			// Within this class the state is computed only here, so it reflects the flags at
			// initialization.
			Visible = Features.MultipleQuizTracking.IsAvailable() == false;
			Enabled = Features.MultipleQuizTracking.IsAvailable() == false;

		}
	}

	internal sealed class RibbonChunkResultSlidesInsertMqtCommand : RibbonChunkCommand, IInitializable
	{
		public override string Text => Zaldaren.Design.Properties.Resources.Insert;

		public void Initialize()
		{
			// If both flags are available, neither Insert chunk is shown or enabled.
			Visible = Features.MultipleQuizTracking.IsAvailable() == true && Features.ResultsSlideRefresh.IsAvailable() == false;
			Enabled = Features.MultipleQuizTracking.IsAvailable() == true && Features.ResultsSlideRefresh.IsAvailable() == false;

		}
	}
}
