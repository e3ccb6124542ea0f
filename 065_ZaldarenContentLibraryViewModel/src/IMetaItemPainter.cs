/*
 * Draws a meta item for each State value: available, unavailable, downloading with its percent,
 * locked and error. It also has hit tests for hover and for the download indicator.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Drawing;

public interface IMetaItemPainter<in T>
{
	void PaintAvailable(Graphics graphics, RectangleF bounds, IMetaItem<T> metaItem);

	/// <summary>
	/// The unavailable and locked painters take the mouse position and indicator bounds but not the
	/// item itself.
	/// </summary>
	void PaintUnavailable(Graphics graphics, RectangleF bounds, Point mousePosition, Rectangle indicatorBounds);

	void PaintDownloading(Graphics graphics, RectangleF bounds, int progressPercent, IMetaItem<T> metaItem);

	void PaintLocked(Graphics graphics, RectangleF bounds, Point mousePosition, Rectangle indicatorBounds);

	void PaintError(Graphics graphics, RectangleF bounds, Point mousePosition, IMetaItem<T> metaItem);

	bool IsHover(Point mousePosition, RectangleF bounds);

	bool IsMouseOverDownloadIndicator(Point mousePosition, RectangleF bounds);
}
