/*
 * Declares a radio button shape that is saved under its own XML element name and painted by
 * LikertRadioLayer. Copying, XML loading and binary deserialization are all handled by the base
 * constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public sealed class LikertRadio : RadioButtonShape
{
    public new const string LocalName = "likertRadio";

    protected override XName XName => LocalName;

    public LikertRadio()
    {
    }
    
    public LikertRadio(LikertRadio other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public LikertRadio( XElement xelement, IXContext context) : base(xelement, context)
    {
    }
    
    #region ·  Serialization Constructor  ·

    private LikertRadio(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
    
    protected override Type LayerType => typeof(LikertRadioLayer);

    /// <summary>
    /// Reads always return false, so these radios stay out of the timeline whatever value is
    /// assigned.
    /// </summary>
    public override bool ShowInTimeline { get => false; set => base.ShowInTimeline = value; }
}
