/*
 * Copies a freeform shape's outline as an array of floating-point points, which may be null.
 */
using System.Drawing;
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class FreeformProperties : ImportBase
{
    public FreeformProperties(object freeform) 
	{ 
		this.Points = GetProperty<PointF[]>(freeform, "Points");
    }

    public PointF[]? Points { get; private set; }
}
