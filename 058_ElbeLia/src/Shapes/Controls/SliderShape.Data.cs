/*
 * Construction paths for the slider: a private parameterless constructor, an XML constructor that
 * hands the element straight to the base, and a copy constructor that copies the slider settings
 * and variable Guids and clones only the track appearance.
 */
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // Data
{
    private SliderShape()
    {
    }

    public SliderShape(SliderShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        style = other.style;
        startValue = other.startValue;
        endValue = other.endValue;
        tickFrequency = other.tickFrequency;
        tickStyle = other.tickStyle;
        updateAction = other.updateAction;
        trackAppearance = ObjectCloner.CloneMember(other.trackAppearance, copyOptions);
        variableGuid = other.variableGuid;
        defaultVariableGuid = other.defaultVariableGuid;
        // Runs after the field copies so the cloned track gets a callback and is registered under
        // the track key.
        InitializeAfterClone();
    }

    public SliderShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }
}
