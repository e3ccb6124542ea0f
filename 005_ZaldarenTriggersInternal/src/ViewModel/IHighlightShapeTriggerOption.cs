/*
 * Defines an option that carries the Guid of a shape to highlight.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IHighlightShapeTriggerOption
    {
        Guid HighlightShapeGuid { get; }
    }
}
