/*
 * Attribute holding one integer limit, set at construction and read through MaxDimension; its
 * range is not checked.
 */
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class MaxDimensionAttribute : Attribute
{
    private readonly int maxDimension;

    public int MaxDimension
    {
        get { return maxDimension; }
    }

    public MaxDimensionAttribute(int maxDimension)
    {
        this.maxDimension = maxDimension;
    }
}
