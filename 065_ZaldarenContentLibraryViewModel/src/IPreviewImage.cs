/*
 * Preview image: stack count, border flag, bitmap or load failure, locked overlay on hover flag
 * and an Execute action, with enable and update events.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using Zaldaren.Drawing.Imaging;

public interface IPreviewImage : IEnableable, IUpdateable, IDisposable
{
	int StackCount { get; }
	bool DrawBorder { get; }
	BitmapPrimitive BitmapPrimitive { get; }
	bool FailedToLoadImage { get; }

    bool ShowLockedOverlayOnHover { get; }
	void Execute();
}
