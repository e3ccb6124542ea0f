/*
 * Named, typed quick style built on Appearance, carrying an identifying Guid and a table style.
 */
using JetBrains.Annotations;
using System;

namespace Zaldaren.Design;

internal sealed class QuickStyle : Appearance, IQuickStyle
{
    [UsedImplicitly]
    public QuickStyle() { }
    public QuickStyle(Guid g) : base(null) => Guid = g;

    public string Name { get; set; } = string.Empty;

    public QuickStyleType StyleType { get; set; } = QuickStyleType.Shape;

    public Guid Guid { get; set; } = Guid.Empty;

    public TableQuickStyle TableStyle { get; set; } = new TableQuickStyle();

    /// <summary>
    /// Halves the base line width but never goes below 1: a base of 3 gives 1.5, and a base of 1
    /// gives 1.
    /// </summary>
    protected override float LineWidthInPixels => Math.Max(1, base.LineWidthInPixels / 2);
}
