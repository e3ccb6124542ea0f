/*
 * Abstract base for list-style controls. Its constructors pass new, copied, XML-loaded and
 * binary-deserialized instances straight to Control, and it supplies button-sized defaults,
 * left/middle text alignment and ListControlLayer as the layer type.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using System;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public abstract class ListControl : Control
{
    #region Constructors
    protected ListControl()
    {
        
    }
    protected ListControl(ListControl other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        
    }
    protected ListControl(XElement xelement, IXContext context) : base(xelement, context) { }

    protected ListControl(SerializationInfo info, StreamingContext context) : base(info, context) { }
    #endregion

    #region Default Properties

    /// <summary>
    /// Uses the same width and height as a button, taken from ShapeDefaults.
    /// </summary>
    public override System.Drawing.Size DefaultSize
    {
        get { return new System.Drawing.Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight); }
    }
    // use left/middle alignment
    public override HorizontalAlign DefaultHorizontalAlign
    {
        get { return HorizontalAlign.Left; }
    }

    public override VerticalAlign DefaultVerticalAlign
    {
        get { return VerticalAlign.Middle; }
    }
    #endregion
    /// <summary>
    /// Names ListControlLayer as the layer type for every subclass that does not override it.
    /// </summary>
    protected override Type LayerType => typeof(ListControlLayer);




}
