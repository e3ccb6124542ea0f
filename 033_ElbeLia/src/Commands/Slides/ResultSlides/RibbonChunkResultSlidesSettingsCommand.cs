/*
 * A Settings chunk that is shown and enabled only when MultipleQuizTracking is unavailable, the
 * same rule as the plain Insert chunk. The state is set in Initialize.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Model;

namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal sealed class RibbonChunkResultSlidesSettingsCommand : RibbonChunkCommand, IInitializable
	{
		public override string Text => ElbeLia.Properties.Resources.Settings;

		public void Initialize()
		{
			Visible = Features.MultipleQuizTracking.IsAvailable() == false;
			Enabled = Features.MultipleQuizTracking.IsAvailable() == false;

		}
	}
}
