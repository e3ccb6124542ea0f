/*
 * The theme's color list element, tag clrLst. It holds a name attribute plus one child per color
 * slot, covering dark and light backgrounds, six accents, hyperlink and followed hyperlink,
 * control, two custom colors, and correct and incorrect feedback. Each slot property reads and
 * writes its child through GetElement and SetElement. When manifest features are gathered,
 * CustomFeedbackColors is added if either feedback color differs from its default.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Drawing;

[ChildElementInfo(typeof(ThemeColorDark1Model))]
[ChildElementInfo(typeof(ThemeColorLight1Model))]
[ChildElementInfo(typeof(ThemeColorDark2Model))]
[ChildElementInfo(typeof(ThemeColorLight2Model))]
[ChildElementInfo(typeof(ThemeColorAccent1Model))]
[ChildElementInfo(typeof(ThemeColorAccent2Model))]
[ChildElementInfo(typeof(ThemeColorAccent3Model))]
[ChildElementInfo(typeof(ThemeColorAccent4Model))]
[ChildElementInfo(typeof(ThemeColorAccent5Model))]
[ChildElementInfo(typeof(ThemeColorAccent6Model))]
[ChildElementInfo(typeof(ThemeColorHyperlinkModel))]
[ChildElementInfo(typeof(ThemeColorFollowedHyperlinkModel))]
[ChildElementInfo(typeof(ThemeColorControl1Model))]
[ChildElementInfo(typeof(ThemeColorCustom1Model))]
[ChildElementInfo(typeof(ThemeColorCustom2Model))]
[ChildElementInfo(typeof(ThemeColorCorrectModel))]
[ChildElementInfo(typeof(ThemeColorIncorrectModel))]
[Schema("clrLst")]
public class ThemeColorListModel : ModelCompositeElement
{
    [Schema("name")]
    public StringValue Name { get; set; } = "";

    /// <summary>
    /// Each slot property maps to the single child of that exact type; setting a slot replaces that
    /// child through SetElement.
    /// </summary>
    public ThemeColorDark1Model Dark1
    {
        get => GetElement<ThemeColorDark1Model>();
        set => SetElement(value);
    }

    public ThemeColorLight1Model Light1
    {
        get => GetElement<ThemeColorLight1Model>();
        set => SetElement(value);
    }

    public ThemeColorDark2Model Dark2
    {
        get => GetElement<ThemeColorDark2Model>();
        set => SetElement(value);
    }

    public ThemeColorLight2Model Light2
    {
        get => GetElement<ThemeColorLight2Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent1Model Accent1
    {
        get => GetElement<ThemeColorAccent1Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent2Model Accent2
    {
        get => GetElement<ThemeColorAccent2Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent3Model Accent3
    {
        get => GetElement<ThemeColorAccent3Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent4Model Accent4
    {
        get => GetElement<ThemeColorAccent4Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent5Model Accent5
    {
        get => GetElement<ThemeColorAccent5Model>();
        set => SetElement(value);
    }

    public ThemeColorAccent6Model Accent6
    {
        get => GetElement<ThemeColorAccent6Model>();
        set => SetElement(value);
    }

    public ThemeColorHyperlinkModel Hyperlink
    {
        get => GetElement<ThemeColorHyperlinkModel>();
        set => SetElement(value);
    }

    public ThemeColorFollowedHyperlinkModel FollowedHyperlink
    {
        get => GetElement<ThemeColorFollowedHyperlinkModel>();
        set => SetElement(value);
    }

    public ThemeColorControl1Model Control1
    {
        get => GetElement<ThemeColorControl1Model>();
        set => SetElement(value);
    }

    public ThemeColorCustom1Model Custom1
    {
        get => GetElement<ThemeColorCustom1Model>();
        set => SetElement(value);
    }

    public ThemeColorCustom2Model Custom2
    {
        get => GetElement<ThemeColorCustom2Model>();
        set => SetElement(value);
    }

    public ThemeColorCorrectModel Correct
    {
        get => GetElement<ThemeColorCorrectModel>();
        set => SetElement(value);
    }

    public ThemeColorIncorrectModel Incorrect
    {
        get => GetElement<ThemeColorIncorrectModel>();
        set => SetElement(value);
    }

    protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
    {
        // Correct and Incorrect bypass the base check and are always allowed as child content,
        // while every other slot follows the base decision.
        return childElement switch
        {
            ThemeColorCorrectModel or
            ThemeColorIncorrectModel
                => true,
            _
                => base.CanAddChildContent(childElement, writer)
        };
    }

    /// <summary>
    /// True as soon as either the Correct or the Incorrect sRGB color differs from its
    /// ThemeColorListItemModel default; both must match for it to be false.
    /// </summary>
    public bool IsUsingCustomFeedbackColors()
    {
        return Correct.SrgbColor?.Color != ThemeColorListItemModel.Defaults.CorrectColor ||
               Incorrect.SrgbColor?.Color != ThemeColorListItemModel.Defaults.IncorrectColor;
    }
    
    internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
    {
        // Base features are added first, and the feedback check can only add to them.
        base.AddManifestFeatureNames(modelWriterParticipant);

        // A theme whose feedback colors both equal the defaults adds nothing beyond the base
        // features.
        if (IsUsingCustomFeedbackColors()) modelWriterParticipant.AddManifestFeature(new[] { "CustomFeedbackColors" });
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorListModel>(deep);
    }
}
