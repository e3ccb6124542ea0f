/*
 * Builds a NewSlideImportContext sized to the current project. The resize mode is middle-center
 * crop, the default crop rectangle covers the whole size, the presentation size is empty and
 * IsNewProject is false. Because IsNewProject is false, CreateSize resolves to the project size.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using System.Drawing;
using System.Linq;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Import.Common;

public class ImportTransactionFactory(IProjectProvider projectProvider)
	: IImportTransactionFactory
{
	public Interfaces.IImportTransaction Create()
	{
		var size = ProjectProvider.Current.Size;
		var importOptions = new ImportOptions(
			new ImportResizeOptions(
				presentationSize: Size.Empty,
				storySize: size,
				true,
				ResizeMode.Crop,
				ResizeFillAnchor.MiddleCenter,
				true,
				new Rectangle(Point.Empty, size),
				[],
				false
			),
			new CreateSceneSettings { Scene = GetSceneToInsertInto() }
		);

		return new NewSlideImportContext(importOptions);
	}

	/// <summary>
	/// Prefers the project's Scene and otherwise falls back to the last entry in Scenes. Returns
	/// null when the project has no scenes.
	/// </summary>
	protected internal virtual IScene? GetSceneToInsertInto()
	{
		var scene = projectProvider.Project.Scene;
		if (scene is not null)
		{
			return scene;
		}

		var projectScenes = projectProvider.Project.Scenes;
		return projectScenes.Count > 0
			? projectScenes.Last()
			: null;
	}
}
