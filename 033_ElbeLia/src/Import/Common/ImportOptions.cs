/*
 * Bundles the resize options and the scene-creation settings that an import context receives. Both
 * are set only in the constructor.
 */
namespace ElbeLia.Import.Common;

public sealed class ImportOptions(
	ImportResizeOptions resizeOptions,
	CreateSceneSettings createSceneSettings
)
{
	public ImportResizeOptions ResizeOptions { get; private set; } = resizeOptions;

	public CreateSceneSettings CreateSceneSettings { get; private set; } = createSceneSettings;
}
