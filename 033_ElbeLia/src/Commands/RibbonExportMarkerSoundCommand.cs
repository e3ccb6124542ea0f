/*
 * Sound export command that exports the marker audio asset. Each run opens an AudioApi on the
 * asset's working wave in the project temp folder. After the base finishes executing, that
 * instance is closed and disposed, and the field is cleared for the next run.
 */
using Zaldaren.Audio;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
	public sealed class RibbonExportMarkerSoundCommand : RibbonExportSoundCommand
	{
		private AudioApi audioApi;

		private RibbonExportMarkerSoundCommand()
		{ }

		public override string Text
		{
			get { return Properties.Resources.AndExportDotDotDot; }
		}

		protected override IAudioAsset GetAsset()
		{
            return exFormatterContext.MarkerAudioAsset;
		}

		protected override AudioApi GetAudioApi()
		{
			this.audioApi = new AudioApi(ProjectProvider.Current.TempDirectory);
			this.audioApi.OpenFile(GetAsset().WorkingWave);
			return this.audioApi;
		}

		protected override void OnExecuted(params object[] values)
		{
			base.OnExecuted(values);

			// The null checks cover runs where GetAudioApi was never called.
			this.audioApi?.Close(true);
			this.audioApi?.Dispose();
			this.audioApi = null;
		}
	}
}
