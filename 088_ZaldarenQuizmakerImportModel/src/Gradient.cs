/*
 * Copies a gradient fill's type, angle, centre, rotation flag and colour stops by reflection, and
 * compares two gradients for equivalence. Each stop keeps the slide so that its theme colour can
 * be resolved.
 */
using System.Collections;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class Gradient : ImportBase
{
    public Gradient(object gradient, object slide)
    {
        this.Stops = [];
        this.EffectType = GetProperty<int>(gradient, "EffectType");
        // The type, angle, center point and stops each prefer a lowercase field, public or not,
        // when the source has one. Otherwise the public property with the capitalised name is
        // read.
        this.GradientType = HasField(gradient, "type") ? GetField<int>(gradient, "type") : GetProperty<int>(gradient, "Type");
        this.Angle = HasField(gradient, "angle") ? GetField<float>(gradient, "angle") : GetProperty<float>(gradient, "Angle");
        this.CenterPoint = HasField(gradient, "centerpoint") ? GetField<PointF>(gradient, "centerpoint") : GetProperty<PointF>(gradient, "CenterPoint");
        this.RotateWithShape = GetProperty<bool>(gradient, "RotateWithShape");

        IEnumerable? stops = HasField(gradient, "stops") ? GetField<IEnumerable>(gradient, "stops") : GetProperty<IEnumerable>(gradient, "Stops");
        if (stops is not null)
        {
            foreach (var stop in stops)
            {
                this.Stops.Add(new GradientStop(stop, slide));
            }
        }
    }

    public float Angle { get; private set; }
    public PointF CenterPoint { get; private set; }
    public int EffectType { get; private set; }
    public int GradientType { get; private set; }
    public bool RotateWithShape { get; private set; }
    public List<GradientStop> Stops { get; private set; }

    /// <summary>
    /// The scalar values and the stop count are compared first, so gradients with different stop
    /// counts fail before any sorting. Angle and CenterPoint use exact float equality.
    /// </summary>
    internal bool Matches(Gradient gradient2)
    {
        if (this.EffectType != gradient2.EffectType ||
            this.GradientType != gradient2.GradientType ||
            this.Angle != gradient2.Angle ||
            this.CenterPoint != gradient2.CenterPoint ||
            this.RotateWithShape != gradient2.RotateWithShape ||
            this.Stops.Count != gradient2.Stops.Count)
        {
            return false;
        }

        // Both stop lists are sorted in place by Position, which permanently reorders each
        // gradient's Stops. This lets stops at positions 100 and 0 match stops at 0 and 100, since
        // each list becomes 0, 100 before the pairwise check.
        this.Stops.Sort();
        gradient2.Stops.Sort();
        for (int g1s = 0; g1s < this.Stops.Count; g1s++)
        {
            if (!this.Stops[g1s].Matches(gradient2.Stops[g1s]))
            {
                return false;
            }
        }

        return true;
    }
}
