/*
 * Holds the size, resize mode, anchor and crop settings for an import. The resize values are fixed
 * at construction. UsePresentationSizeForNewProjects stays settable, and CreateSize reads it on
 * every access.
 */
using System.Collections.Generic;
using Zaldaren.Drawing;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Import.Common;

public sealed class ImportResizeOptions : IImportResizeOptions
{
	public Size PresentationSize { get; }

	private Size StorySize { get; init; }

	/// <summary>
	/// Uses PresentationSize only when UsePresentationSizeForNewProjects and IsNewProject are both
	/// true. In every other case it uses StorySize.
	/// </summary>
	public Size CreateSize
	{
		get
		{
			var size = UsePresentationSizeForNewProjects && IsNewProject
				? PresentationSize
				: StorySize;

			// A width or height above 2047 scales the size to fit ProjectProvider.MaxProjectSize.
			// For example, 2048x1000 is scaled, while 2047x2047 is returned unchanged.
			return size.Width > 2047 || size.Height > 2047
				? size.ScaleToFit(ProjectProvider.MaxProjectSize)
				: size;
		}
	}

	/// <summary>
	/// Whether to use the presentation size when creating a new project.
	/// </summary>
	public bool UsePresentationSizeForNewProjects { get; set; }

	public ResizeMode Mode { get; }

	public ResizeFillAnchor FillAnchor { get; }

	public bool UseDefaultCropRectangle { get; }

	public Rectangle DefaultCropRectangle { get; }

	public List<Rectangle> CropRectangles { get; }

	public bool IsNewProject { get; }

	public ImportResizeOptions(
		Size presentationSize,
		Size storySize,
		bool usePresentationSizeForNewProjects,
		ResizeMode mode,
		ResizeFillAnchor fillAnchor,
		bool useDefaultCropRectangle,
		Rectangle defaultCropRectangle,
		List<Rectangle> cropRectangles,
		bool isNewProject
	)
	{
		PresentationSize = presentationSize;
		StorySize = storySize;
		Mode = mode;
		FillAnchor = fillAnchor;
		UseDefaultCropRectangle = useDefaultCropRectangle;
		DefaultCropRectangle = defaultCropRectangle;
		CropRectangles = cropRectangles;
		UsePresentationSizeForNewProjects = usePresentationSizeForNewProjects;
		IsNewProject = isNewProject;
	}
}
