/*
 * Declares position, rotation and drag-state members for a shape layer.
 */
using System.Drawing;

namespace Zaldaren.Design;

public interface IShapeLayer
{
	void SaveLocation();

	RectangleF Location { get; set; }

	float Rotation { get; set; }

	bool IsDragging { get; }

	bool IsDraggingDialHandle();
}
