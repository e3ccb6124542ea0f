/*
 * Button shape model with a pictogram child, a style and a text-shadow flag.
 * AddManifestFeatureNames declares manifest features from style and pictogram; AddContentTo
 * ensures a button renderer exists before the base writes the element.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
[ChildElementInfo(typeof(ButtonPictogramModel))]
[Schema("btn")]
public class ButtonShapeModel : DrawingShapeModel
{
    public ButtonPictogramModel Pictogram
    {
        get => GetElement<ButtonPictogramModel>();
        set => SetElement(value);
    }

    /// <summary>
    /// Style
    /// </summary>
    [Schema("style")]
    public EnumValue<Enums.ButtonStyle> Style { get; set; } = Enums.ButtonStyle.Default;
    /// <summary>
    /// DefaultTextShadow
    /// </summary>
    [Schema("defTxtShdw")]
    public EnumBooleanValue DefaultTextShadow { get; set; } = false;

    /// <summary>
    /// Base features are added first; then ModernFlat style adds ModernButtonStyle, and the
    /// pictogram adds ChevronIcons or QuizReviewIcons but never both, since the checks form an
    /// else-if chain. For example, ModernFlat with QuizReviewFilled yields ModernButtonStyle and
    /// QuizReviewIcons.
    /// </summary>
    internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
    {
        base.AddManifestFeatureNames(modelWriterParticipant);

        if ((Enums.ButtonStyle)Style == Enums.ButtonStyle.ModernFlat)
        {
            modelWriterParticipant.AddManifestFeature(ManifestFeatureNames.ModernButtonStyle);
        }

        if (Pictogram.Pictogram.Value.IsChevron())
        {
            modelWriterParticipant.AddManifestFeature(ManifestFeatureNames.ChevronIcons);
        }
        else if (Pictogram.Pictogram.Value == Enums.Pictogram.QuizReview || Pictogram.Pictogram.Value == Enums.Pictogram.QuizReviewFilled)
        {
            modelWriterParticipant.AddManifestFeature(ManifestFeatureNames.QuizReviewIcons);
        }
    }

    public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
    {
        // Only an empty renderer gets a ButtonShapeRendererModel appended, so an existing renderer
        // child is kept; the append runs before base.AddContentTo, and writing thereby changes the
        // model.
        if (!Renderer.HasChildren)
        {
            Renderer.AppendChild(new ButtonShapeRendererModel());
        }

        base.AddContentTo(element, writerParticipant);
    }

    protected override ModelElement CloneModel(bool deep) => CloneModel<ButtonShapeModel>(deep);
}
