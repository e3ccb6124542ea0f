using System;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// The state flags for the object.
	/// </summary>
	[Flags]
	public enum ShapeStateFlags
	{
		/// <summary>
		/// The shape owns the children
		/// </summary>
		OwnsChildren = 0x0001,
		/// <summary>
		/// Interactive
		/// </summary>
		Interactive = 0x0002,
		/// <summary>
		/// Show in timeline
		/// </summary>
		ShowInTimeline = 0x0004,
		/// <summary>
		/// Pause
		/// </summary>
		Pause = 0x0008,
		/// <summary>
		/// Locked
		/// </summary>
		Locked = 0x0010,
		/// <summary>
		/// Hidden
		/// </summary>
		Hidden = 0x0020,
		/// <summary>
		/// Lock aspect ratio
		/// </summary>
		LockAspectRatio = 0x0040,
		/// <summary>
		/// Transparent
		/// </summary>
		Transparent = 0x0080,
		/// <summary>
		/// User defined size
		/// </summary>
		UserDefinedSize = 0x0100,
		/// <summary>
		/// User defined location
		/// </summary>
		UserDefinedLocation = 0x0200,
		/// <summary>
		/// Editing.
		/// </summary>
		Editing = 0x0400,
		/// <summary>
		/// Resizing text.
		/// </summary>
		ResizingText = 0x0800,
		/// <summary>
		/// Resized.
		/// </summary>
		Resized = 0x1000,
		/// <summary>
		/// User placeholder location.
		/// </summary>
		UserPlaceholderLocation = 0x2000,
		/// <summary>
		/// A layout shape.
		/// </summary>
		LayoutShape = 0x4000,
		/// <summary>
		/// Thumbnail dirty.
		/// </summary>
		ThumbnailDirty = 0x8000,
		/// <summary>
		/// Initialized.
		/// </summary>
		Initialized = 0x10000
	}
}
