/*
 * Provides a serializable text box, saved under the XML name resltVarTextBox. New instances
 * default to a custom placeholder type, shrink autofit, top vertical alignment, wrapped text and a
 * 250 by 100 size. Copies, XML loading and deserialization take their state from the base class
 * instead.
 */
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class ResultVarTextBox : TextBox
{
    /// <summary>
    /// Only the parameterless constructor applies these defaults. The copy, XML and deserialization
    /// constructors keep whatever values the source object or stored data carries.
    /// </summary>
    public ResultVarTextBox()
    {
        PlaceholderType = PlaceholderType.Custom;
        Autofit = Autofit.Shrink;
        VerticalAlign = Zaldaren.Enums.VerticalAlign.Top;
    }

    public ResultVarTextBox(ResultVarTextBox other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ResultVarTextBox(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private ResultVarTextBox(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public const string LocalName = "resltVarTextBox";
    protected override XName XName => LocalName;
    public override bool DefaultWrapText => true;
    public override Size DefaultSize => new(250, 100);
    /// <summary>
    /// This override is deliberately empty. No text blocks are added, so the content of this box is
    /// never offered to the spell checker.
    /// </summary>
    public override void AddBlocksToSpellCheck(BlockCollection blocks)
    {
    }
}
