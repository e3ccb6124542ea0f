/*
 * Field-only attribute holding one integer thumbnail dimension, set once by the constructor and
 * read-only afterward.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[AttributeUsage(AttributeTargets.Field)]
sealed class MaxThumbnailDimensionAttribute : Attribute {
    readonly int dimension;

    public int Dimension { get => dimension; }

    public MaxThumbnailDimensionAttribute(int dimension) {
        this.dimension = dimension;
    }
}
