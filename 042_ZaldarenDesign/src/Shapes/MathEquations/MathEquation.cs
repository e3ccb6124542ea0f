/*
 * A vector-graphic shape that carries math markup, the markup language name and a localized long
 * description, and exposes them for editing, persistence, translation and publishing. The three
 * values are written and read as XML attributes in CreateXElement and ReadXElement, and as binary
 * entries in GetObjectData and SetObjectData. The long description is held in a lazily created
 * localized-string wrapper, which also stores its per-language data in both formats. Rendered SVG
 * arrives as text, is written to a temporary .svg file and becomes the shape's vector asset.
 * Publishing sends markup, language, description and the resolved fore color to the player through
 * GetSvgExtensions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes.MathEquations;

[Serializable]
public class MathEquation : VectorGraphic, IMathEquation
{
    /// <summary>
    /// Keys shared by the XML attributes and the binary serialization entries; changing one stops
    /// existing saved data from being read back under that key.
    /// </summary>
    private static class SerializationConstants
    {
        public const string MarkupLanguage = "markupLanguage";
        public const string Markup = "markup";
        public const string LongDescription = "longDescription";
        /// <summary>
        /// Same text as the literal key that GetLongDescriptionProperty passes to the wrapper.
        /// </summary>
        public const string LangLongDescription = "langLongDescription";
    }

    public const string MarkupLanguageLatex = "latex";
    public const string DefaultMarkupLanguage = MarkupLanguageLatex;
    public const string LocalName = "mathExpression";

    private const string LongDescriptionPropertyName = "LongDescription";
    /// <summary>
    /// Stays null until LongDescriptionWrapper is first read, so a shape whose description was
    /// never touched has no wrapper.
    /// </summary>
    private Zaldaren.Design.Localization.Properties.LocalizedStringWrapper longDescriptionWrapper;
    public string MarkupLanguage { get; set; }

    public string Markup { get; set; }

    /// <summary>
    /// Every access to the long description goes through here and creates the wrapper on first use,
    /// with an empty initial value.
    /// </summary>
    private Zaldaren.Design.Localization.Properties.LocalizedStringWrapper LongDescriptionWrapper =>
        longDescriptionWrapper ?? (longDescriptionWrapper = GetLongDescriptionProperty());

    /// <summary>
    /// Reads and writes the display-language value, while binary serialization and translation
    /// export use the primary-language value.
    /// </summary>
    public string LongDescription
    {
        get => LongDescriptionWrapper.DisplayLanguageValue;
        set => LongDescriptionWrapper.SetDisplayLanguageValue(value);
    }

    protected override XName XName => LocalName;
    public override string Name => ShapeName;

    protected override Type LayerType => typeof(MathEquationLayer);
    /// <summary>
    /// Falls back to TypeName when AltText is null or empty.
    /// </summary>
    public override string NameForAltText
    {
        get
        {
            var altText = AltText;
            return !string.IsNullOrEmpty(altText) ? altText : TypeName;
        }
    }

    public override Image TimeLayerImage => StockResources
        .GetSharedImage(StockImages.MATH_FORMULA_16X16);

    protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.MathExpressionDefaultTypeName;

    public MathEquation()
    {
    }

    /// <summary>
    /// Checks the source's backing field rather than its property, so copying never creates a
    /// wrapper on the source; if the source has none, this copy's wrapper is also created only on
    /// first use.
    /// </summary>
    public MathEquation(MathEquation other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        MarkupLanguage = other.MarkupLanguage;
        Markup = other.Markup;
        if (other.longDescriptionWrapper != null)
        {
            LongDescriptionWrapper.InitializeFromOther(other.longDescriptionWrapper);
        }
    }

    public MathEquation(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected MathEquation(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Each attribute is optional, and a missing one leaves the current value. The primary-language
    /// description is set before ReadLocalizedStringFromElement reads the per-language data, and
    /// that last call always runs, so reading always creates the wrapper.
    /// </summary>
    public override void ReadXElement(XElement element, IXContext context)
    {
        base.ReadXElement(element, context);
        if (element.HasAttribute(SerializationConstants.MarkupLanguage))
        {
            MarkupLanguage = (string)element.Attribute(SerializationConstants.MarkupLanguage);
        }
        if (element.HasAttribute(SerializationConstants.Markup))
        {
            Markup = (string)element.Attribute(SerializationConstants.Markup);
        }
        if (element.HasAttribute(SerializationConstants.LongDescription))
        {
            LongDescriptionWrapper.SetPrimaryLanguageValue((string)element
                .Attribute(SerializationConstants.LongDescription));
        }

        LongDescriptionWrapper.ReadLocalizedStringFromElement(element, context);
    }

    /// <summary>
    /// MarkupLanguage and Markup must be non-null here, because XAttribute rejects a null value.
    /// Unlike the binary form, the longDescription attribute holds the value for the writer's
    /// language.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute(SerializationConstants.MarkupLanguage, MarkupLanguage));
        element.Add(new XAttribute(SerializationConstants.Markup, Markup));
        element.Add(new XAttribute(SerializationConstants.LongDescription, LongDescriptionWrapper.GetLanguageValue(writer.Language)));
        LongDescriptionWrapper.WriteLocalizedStringToElement(writer, element);

        ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.MathExpressions.FeatureName);

        return element;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.MarkupLanguage, MarkupLanguage);
        info.AddValue(SerializationConstants.Markup, Markup);
        // Stores the primary-language value under the same key that SetObjectData reads back into
        // the primary language.
        info.AddValue(SerializationConstants.LongDescription, LongDescriptionWrapper.PrimaryLanguageValue);
        LongDescriptionWrapper.GetLocalizedStringObjectData(info, context);
    }

    /// <summary>
    /// Called once per serialized entry and returns true when the entry was consumed. The base gets
    /// the first chance, then the three keys are tried in turn. Anything left over goes to the
    /// wrapper's localized data, and false means the entry belongs to none of them.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c,
        StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.MarkupLanguage, out string markupLanguage))
        {
            MarkupLanguage = markupLanguage;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.Markup, out string markup))
        {
            Markup = markup;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.LongDescription, out string longDescription))
        {
            LongDescriptionWrapper.SetPrimaryLanguageValue(longDescription);
            return true;
        }

        if (LongDescriptionWrapper.SetLocalizedStringObjectData(entry))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Initialize must finish with the temporary file inside the using block, before the file
    /// reference is disposed.
    /// </summary>
    public void InitializeFromSvg(ISlideBase slide, string svgText)
    {
        using (var file = GetTempSvgFile(svgText))
        {
            Initialize(slide, file.Path);
        }
    }

    /// <summary>
    /// Needs Slide and its project to be set. A new vector asset is created from the temporary file
    /// and replaces the current one, and the same instance is returned.
    /// </summary>
    public IMathEquation ReplaceWithSvg(string svgText)
    {
        using (var file = GetTempSvgFile(svgText))
        {
            //Replace default asset, 
            Asset = Slide.Project.Assets.CreateVectorAsset(file.Path, null);
            return this;
        }
    }

    public override IEnumerable<IProjectNode> GetNodes()
    {
        // Always exposes the long-description unit for the Output target as a project node, even
        // when the description is empty.
        return base.GetNodes().Append((IProjectNode)GetLongDescriptionTranslationItem(TranslationTarget.Output));
    }

    public override void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
    {
        // Only a left click on the Edit button runs the edit command, and nothing happens if no
        // command is registered under that name. All other clicks go to the base handler.
        if (e.Button == ShapeButton.Edit && e.MouseButtons == MouseButtons.Left)
        {
            //Trigger edit action
            Command.GetCommand("EditMathEquation")?.Execute();
        }
        else
        {
            base.OnShapeButtonClicked(e);
        }
    }

    protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
        TranslationTarget target, ILanguage language)
    {
        // Base units, then trigger units, then the long-description unit for the requested target;
        // the language argument is not used for the long description.
        return base.GetTranslationTextItemsForTarget(target, language)
            .Concat(GetTranslatableTriggerUnits(target, language))
            .Append(GetLongDescriptionTranslationItem(target));
    }

    private ITranslationTextUnit GetLongDescriptionTranslationItem(TranslationTarget target)
    {
        // The unit is keyed by UniqueKey and the "LongDescription" property name. Its source text
        // is the primary-language value, with the slide's display name as context and a label
        // built from DisplayName.
        return TranslatableStringFactory.Create(this,
            UniqueKey,
            LongDescriptionPropertyName,
            LongDescriptionWrapper.PrimaryLanguageValue,
            Slide.DisplayName,
            string.Format(Zaldaren.Design.Properties.Resources.LongDescriptionForFormatString, DisplayName),
            target, LongDescriptionWrapper.LocalizedString, false,
            TranslationsPathFactory.Create(Zaldaren.Globalization.HumanTranslationReview.PlayerObjectType.MathExpression, Slide, UniqueKey))
        ;
    }

    private Zaldaren.Design.Localization.Properties.LocalizedStringWrapper
        GetLongDescriptionProperty()
    {
        return new Zaldaren.Design.Localization.Properties.LocalizedStringWrapper(string.Empty, this, "langLongDescription");
    }

    protected override bwSvgExtensions GetSvgExtensions(IPlayerService service, bwSlide slide)
    {
        // ThemeColor.Empty is used when Appearance is null. The theme color is resolved against
        // the current theme colors and color scheme, then sent to the player as an HTML color
        // string.
        var lineColor = Appearance?.ForeColor ?? ThemeColor.Empty;
        var color = lineColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
        return new bwSvgExtensions
        {
            MathExpression = new bwMathExpression
            {
                Markup = Markup,
                MarkupLanguage = MarkupLanguage,
                LongDescription = LongDescriptionWrapper.GetPublishTimeLanguageValue(service),
                LongDescriptionReference = LongDescriptionWrapper.GetPublishTimeLanguageReference(service, slide),
                DefaultColor = color.ToHtml()
            }
        };
    }

    private static Zaldaren.IO.TempFileReference GetTempSvgFile(string svgText)
    {
        // Gives the temporary file an .svg extension and fills it with svgText.
        return Zaldaren.IO.TempFileReference.FromContents(Zaldaren.IO.PathHelper.GetTempFileName(".svg"), svgText);
    }
}
