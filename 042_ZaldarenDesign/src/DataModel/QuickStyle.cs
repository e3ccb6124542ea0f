/*
 * A pre-defined style that adds a name, style type, identifying Guid and table style settings to
 * the inherited shape appearance, and reports a thinner line width than its base.
 */
using Zaldaren.Design.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.Undo;
using System;

namespace Zaldaren.Design.DataModel;

/// <summary>
/// Represents a pre defined style.
/// </summary>
internal sealed class QuickStyle : ShapeAppearance, IQuickStyle
    {
    /// <inheritdoc />
    public string Name { get; set; } = string.Empty;

    /// <inheritdoc />
    public QuickStyleType StyleType { get; set; } = QuickStyleType.Shape;

    /// <inheritdoc />
    public Guid Guid { get; set; } = Guid.Empty;
    
    /// <inheritdoc />
    public TableQuickStyle TableStyle { get; set; } = new();

    /// <summary>
    /// Halves the base width but never reports less than 1 pixel; for example, a base of 6 gives 3,
    /// while a base of 1 gives 0.5 and is raised to 1.
    /// </summary>
    protected override float LineWidthInPixels => Math.Max(1, base.LineWidthInPixels / 2f);

    public QuickStyle()
        {
        }
        
    public QuickStyle( Guid g )
        {
        Guid = g;
        }
    }
