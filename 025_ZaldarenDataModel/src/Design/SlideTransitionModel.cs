/*
 * Slide transition element, tag trans. Its allowed child types are the fourteen transition models
 * listed in its attributes, and it also carries an optional duration attribute.
 */
using System;
using Zaldaren.DataModel.Transitions;

using System.Xml.Linq;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design;

[ChildElementInfo(typeof(BlindsTransitionModel))]
[ChildElementInfo(typeof(CheckerboardTransitionModel))]
[ChildElementInfo(typeof(ClockTransitionModel))]
[ChildElementInfo(typeof(CoverTransitionModel))]
[ChildElementInfo(typeof(DissolveTransitionModel))]
[ChildElementInfo(typeof(FadeTransitionModel))]
[ChildElementInfo(typeof(NewsflashTransitionModel))]
[ChildElementInfo(typeof(NoneTransitionModel))]
[ChildElementInfo(typeof(PushTransitionModel))]
[ChildElementInfo(typeof(RandomBarsTransitionModel))]
[ChildElementInfo(typeof(ShapeTransitionModel))]
[ChildElementInfo(typeof(SplitTransitionModel))]
[ChildElementInfo(typeof(UncoverTransitionModel))]
[ChildElementInfo(typeof(ZoomTransitionModel))]
[Schema("trans")]
public sealed class SlideTransitionModel : ModelCompositeElement
{
    /// <summary>
    /// Duration starts as a null TimeSpan and is marked NotRequired, so a transition without a set
    /// duration carries no value here.
    /// </summary>
    [Schema("dur")]
    [NotRequired]
    public TimeSpanValue Duration { get; set; } = default(TimeSpan?);

    public SlideTransitionModel()
    {
        
    }

    /// <summary>
    /// Lets an instance be built directly from an existing XElement instead of starting from the
    /// defaults.
    /// </summary>
    public SlideTransitionModel(XElement element) : base(element) { }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<SlideTransitionModel>(deep);
    }
}
