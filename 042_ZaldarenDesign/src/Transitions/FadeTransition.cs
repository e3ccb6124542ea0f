/*
 * Fade transition whose FadeType chooses between a plain fade and a fade through black, which sets
 * both the TransitionType and the default duration. FadeType travels through the copy constructor,
 * the type XML attribute and the fadeType serialization entry, alongside what Transition itself
 * handles. The IFadeTransition members report a fade in, whether the owning slide counts as first,
 * and a color duration equal to Duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class FadeTransition : Transition, IFadeTransition
{
    public const string LocalName = "fade";

    public override XName XName => LocalName;

    public override SlideTransition SlideTransition => SlideTransition.Fade;

    public override TransitionType TransitionType => this.FadeType == FadeType.ThroughBlack
        ? TransitionType.FadeBlack
        : TransitionType.Fade;

    /// <summary>
    /// Example: ThroughBlack gives 1000 ms; any other FadeType, including the enum default of a new
    /// instance, gives 700 ms.
    /// </summary>
    public override TimeSpan DefaultDuration => this.FadeType == FadeType.ThroughBlack
        ? TimeSpan.FromMilliseconds(1000)
        : TimeSpan.FromMilliseconds(700);

    public FadeType FadeType { get; set; }

    public FadeTransition()
    {
    }

    public FadeTransition(FadeTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.FadeType = other.FadeType;
    }

    public FadeTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal FadeTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        XElement xe = base.CreateXElement(writer, name);
        xe.Add(EnumValue.ToXAttribute("type", this.FadeType));
        return xe;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        this.FadeType = xelement.Attribute<FadeType>("type");
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("fadeType", this.FadeType);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Transition sees the entry first, and only entries it does not claim are checked for
        // fadeType.
        if (base.SetObjectData(entry, c, context))
            return true;

        object value;
        if ((value = entry.GetValue("fadeType")) != null)
        {
            this.FadeType = (FadeType) value;
            return true;
        }
        return false;
    }

    public bool FadeIn => true;

    /// <summary>
    /// False when no slide is attached; otherwise true for the slide equal to
    /// Project.Primary.Primary or for any ISubSlide.
    /// </summary>
    public bool FirstSlide => this.Slide is not null
        && (this.Slide == this.Slide.Project.Primary.Primary || this.Slide is ISubSlide);

    public TimeSpan TransitionToColorDuration => this.Duration;
}
