/*
 * Names four slide positions relative to another slide: first, last, previous and next.
 */
namespace ElbeLia.Import.PowerPoint.Actions;

internal enum RelativeSlide
{
    First,
    Last,
    Previous,
    Next
}
