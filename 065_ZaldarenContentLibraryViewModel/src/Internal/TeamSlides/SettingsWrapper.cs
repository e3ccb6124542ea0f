/*
 * Settings wrapper that stores the team slides zoom level under the TeamSlidesZoomLevel key.
 */
using Zaldaren.ContentLibrary.ViewModel.Properties;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class SettingsWrapper : Internal.SettingsWrapper
{
	protected override string ZoomLevelSettingKey => "TeamSlidesZoomLevel";

	public SettingsWrapper(Settings settings)
		: base(settings) { }
}
