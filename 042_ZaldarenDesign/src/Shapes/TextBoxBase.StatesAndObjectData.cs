/*
 * Produces a text-bearing shape's published player data and keeps its paragraphs current in the
 * editor. Paragraph building goes to the shape's TextBoxBaseLayer and runs for the default text
 * plus, in multilanguage projects, the display or publish language. At publish time,
 * CreateObjectDataInstance walks the shape's non-adornment states and builds text or vector data
 * for each. The default state's data is returned and the other states are added to the stage
 * object. Each state is then followed by generated adornment states such as hover or down, named
 * from the state and its flags. Show and hide actions and player shapes are also emitted per
 * publishable paragraph when first-level animations can be published.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using xml = Zaldaren.Xml;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Text;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Base class for shape that contain text (textbox and button)
/// </summary>
public abstract partial class TextBoxBase : Shape, ITextBoxBase
{
    /// <summary>
    /// Collects one reference item for each variable reference found in the text. The name comes
    /// from capture group 1 of the match. Names that do not resolve to a project variable are
    /// dropped. A variable referenced twice yields two items. Each item pairs the variable's guid
    /// with this shape's guid and display name.
    /// </summary>
    protected virtual List<VariableReferenceItem> GetVariablesUsedInText(string text)
    {
        var refs = new List<VariableReferenceItem>();

        // Skips the regex entirely when there is no '%' in the text. Null, empty or percent-free
        // text returns an empty list, never null.
        if (string.IsNullOrEmpty(text) || !text.Contains("%", StringComparison.Ordinal))
        {
            return refs;
        }

        var matches = Regex.Matches(text,
            Variables.VarRefRegex, RegexOptions.Multiline | RegexOptions.CultureInvariant);

        refs.AddRange(matches.Cast<Match>()
            .Select(m => Project.Variables.GetVariableByName(m.Groups.Count > 0
                ? m.Groups[1].Value
                : m.Groups[0].Value.Replace("%", string.Empty, StringComparison.Ordinal)))
            .Where(var => var != null)
            .Select(var => new VariableReferenceItem(var.Guid, Guid, DisplayName, this)));

        return refs;
    }

    /// <summary>
    /// Builds a the paragraphs of this text box by parsing this.Text. Any pre-existing Paragraph
    /// </summary>
    public void BuildParagraphs()
    {
        (Layer as TextBoxBaseLayer)?.BuildParagraphs();
    }

    /// <summary>
    /// Rebuilds through the layer only; a shape whose layer is not a TextBoxBaseLayer does nothing.
    /// A null language selects the default paragraphs.
    /// </summary>
    internal void BuildParagraphsIfNecessary(ILanguage language)
    {
        (Layer as TextBoxBaseLayer)?.BuildParagraphsIfNecessary(language);
    }

    /// <summary>
    /// Calls BuildParagraphsIfNecessary for the default paragraphs and, if the text box is in a multilanguage project, for the display language
    /// </summary>
    internal void RebuildParagraphsIfNecessary()
    {
        RebuildParagraphsIfNecessary(Layer as TextBoxBaseLayer);
    }

    /// <summary>
    /// The default paragraphs are built first with a null language. The display-language set is
    /// built only for multilanguage projects. The method returns without building when a rebuild is
    /// deferred.
    /// </summary>
    private void RebuildParagraphsIfNecessary(TextBoxBaseLayer layer)
    {
        if (ShouldDeferParagraphRebuild())
        {
            return;
        }

        layer?.BuildParagraphsIfNecessary(null);

        if (Project?.IsMultiLanguageProject ?? false)
        {
            layer?.BuildParagraphsIfNecessary(Project.Languages.DisplayLanguage);
        }
    }

    /// <summary>
    /// Deferral happens only when the default theme exists and has zero master slides. A null
    /// project or theme makes themeCount null, which does not equal 0, so the rebuild proceeds.
    /// </summary>
    private bool ShouldDeferParagraphRebuild()
    {
        var themeCount = Project?.DefaultTheme?.MasterSlides.Count;
        return themeCount == 0;
    }

    public override void Invalidate(DirtyReason reason)
    {
        // A display language switch rebuilds paragraphs for the new language before the base
        // invalidation runs, so the invalidation already sees the right text.
        if (reason == DirtyReason.DisplayLanguageChange)
        {
            BuildParagraphsIfNecessary(Project.Languages.DisplayLanguage);
        }

        base.Invalidate(reason);
    }

    /// <summary>
    /// Ensure the clone has valid paragraph guids
    /// </summary>
    protected override void OnGuidChanged(GuidChangedEventArgs e)
    {
        // Fresh guids are assigned to every primary and every localized paragraph. This stops a
        // clone's paragraphs from sharing guids with the source shape's. Iteration uses read-only
        // views of the paragraph lists.
        base.OnGuidChanged(e);

        foreach (var paragraph in PrimaryParagraphs.AsReadOnly())
        {
            paragraph.Guid = Guid.NewGuid();
        }

        // assign guids for any localized paragraphs
        foreach (var culture in LocalizedParagraphsProperty.Values)
        {
            foreach (var paragraph in culture.Value.AsReadOnly())
            {
                paragraph.Guid = Guid.NewGuid();
            }
        }
    }

    public override void ResetPlaceholderText()
    {
        Text = PlainText;
    }

    public override ITextFormatter GetTextFormatter(EditEventArgs e)
    {
        return this;
    }

    #region TextBounds

    /// <summary>
    /// Reads the bounds stored for the current editing context. When none are stored and this is a
    /// non-default state shape, it borrows the owning text box's bounds. If the owner has no
    /// states, the owner's own field is used. Otherwise the bounds come from the default state's
    /// shape, falling back to the empty result if that shape is unavailable.
    /// </summary>
    private RectangleF EditingContextTextBounds
    {
        get
        {
            var result = EditingContextState.GetTextBounds(textBounds);

            if (result.IsEmpty && IsStateShape && !IsDefaultShape && Slide is IShapeState { Shape: ITextBoxBase textBoxbase })
            {
                {
                    if (textBoxbase.States.Count == 0)
                    {
                        return textBoxbase.InternalTextBounds;
                    }

                    textBoxbase = (textBoxbase.States.Default as IShapeStateInfo)?.ShapeOnState as ITextBoxBase;
                    return textBoxbase?.InternalTextBounds ?? result;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Returns the raw field, bypassing the editing context. TextBounds may therefore return a
    /// different value than this.
    /// </summary>
    public RectangleF InternalTextBounds => textBounds;

    public virtual RectangleF TextBounds
    {
        get => EditingContextTextBounds;
        // Writes both the field and the editing context. The getter reads only the context, so the
        // two stay in step only through this setter.
        set
        {
            textBounds = value;
            EditingContextState.SetTextBounds(textBounds);
        }
    }

    #endregion

    public virtual bool CanFormatText => true;

    public override bool SupportsFontStyle(EditorFontStyle fstyle)
    {
        return true;
    }

    public override bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
    {
        return true;
    }

    /// <summary>
    /// Uses the plain text as the name when it is non-empty. If reading PlainText throws, or it is
    /// empty, the base name is used instead.
    /// </summary>
    public override string Name
    {
        get
        {
            try
            {
                if (!string.IsNullOrEmpty(PlainText))
                {
                    return PlainText;
                }
            }
            catch
            {
                return base.Name;
            }

            return base.Name;
        }
        set => base.Name = value;
    }

    /// <summary>
    /// With DoNotResize, only the position moves and the current width and height are kept. Every
    /// other autofit mode takes the whole layout rectangle, size included.
    /// </summary>
    public override void PerformLayout(RectangleF layoutRectangle)
    {
        if (DrawAutofit == Autofit.DoNotResize)
        {
            var location = Location;
            location.Location = layoutRectangle.Location;
            Location = location;
        }
        else
        {
            Location = layoutRectangle;
        }
    }

    #region Shape Overrides

    public override Size DefaultSize => new(ShapeDefaults.TextBoxWidth, ShapeDefaults.TextBoxHeight);

    protected override Type LayerType => typeof(TextBoxBaseLayer);

    protected override Type TimeLayerContextType => typeof(TextBoxTimeLayerContext);

    public override void AddBlocksToSpellCheck(BlockCollection blocks)
    {
        blocks.Add(new TextBlock(this));
    }

    /// <summary>
    /// Returns the base player shapes and then, when first-level animations can be published, each
    /// publishable paragraph as its own player shape. In combined-into-one-folder multilanguage
    /// output, paragraphs are built, validated and tagged for every published language. Otherwise a
    /// single language's paragraphs are used.
    /// </summary>
    public override List<IPlayerShape> GetPlayerShapes(IPlayerService service)
    {
        var items = new List<IPlayerShape>();

        items.AddRange(base.GetPlayerShapes(service));

        if (!CanPublishFirstLevelAnimations(service))
        {
            return items;
        }

        // Each language is built, validated and language-tagged before its paragraphs are added.
        // This keeps the per-language paragraph sets side by side in one item list.
        if (Project.IsMultiLanguageProject && service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            var layer = Layer as TextBoxBaseLayer;
            foreach(var culture in service.PublishSettings.Languages)
            {
                layer?.BuildParagraphsForLanguage(culture, false);

                var paragraphs = GetParagraphsForLanguage(culture);
                paragraphs.Validate(Slide.GetImageContext(), culture);

                // Assign languages explicitly
                foreach (var paragraph in paragraphs.OfType<ParagraphShape>())
                {
                    paragraph.Language = culture;
                }
                

                items.AddRange(paragraphs.Where(paragraph => paragraph.CanPublish)
                                         .Select(paragraph => paragraph as IPlayerShape));
            }
        }
        else
        {
            // Non izumi builds regenerate the paragraphs multiple times. We just need to ensure the paragraphs are initialized at least once
            var displayLanguage = Project.IsMultiLanguageProject ? Project.Languages.DisplayLanguage : null;
            // Any output type other than None publishes the language from the publish settings
            // instead of the editor's display language.
            if (service.LanguageOutputType != LanguageOutputType.None)
            {
                // Example: a multilanguage project displaying one language but publishing another
                // with a non-None output type validates the publish settings language, not the
                // display one. In a single-language project, None output leaves the language null.
                displayLanguage = service.PublishSettings.Language;
            }

            BuildParagraphsIfNecessary(displayLanguage);
            var paragraphs = Paragraphs;
            if (Project.IsMultiLanguageProject)
            {
                // Only multilanguage projects switch to the language-specific set. Single-language
                // projects keep the default Paragraphs.
                paragraphs = GetParagraphsForLanguage(displayLanguage);
            }
            
            paragraphs.Validate(Slide.GetImageContext(), displayLanguage);

            // Assign languages explicitly
            if (!(displayLanguage is null) && service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder && Features.DefaultModernPlayerToCombinedIntoOneFolder.IsAvailable())
            {
                // Languages are tagged here only when there is a language, the output is combined
                // into one folder and the feature is available.
                foreach (var paragraph in paragraphs.OfType<ParagraphShape>())
                {
                    paragraph.Language = displayLanguage;
                }
            }

            items.AddRange(paragraphs.Where(paragraph => paragraph.CanPublish)
                .Select(paragraph => paragraph as IPlayerShape));
        }


        return items;
    }

    /// <summary>
    /// Emits the base show actions for the shape, then one show action set per publishable
    /// paragraph when first-level animations can be published. The paragraphs are addressed as
    /// siblings of the shape.
    /// </summary>
    public override IList<bwAction> CreateShowActions(IPlayerService service, bwStageObject stageObject, string relativeId)
    {
        var actions = new List<bwAction>(base.CreateShowActions(service, stageObject, relativeId));

        if (CanPublishFirstLevelAnimations(service))
        {
            // Drops the last dot-separated segment so paragraph paths sit beside the shape.
            // Example: "slide.layer.txt1" becomes "slide.layer", and a paragraph key is then
            // appended. An id with no dot becomes an empty string.
            var pathParts = relativeId.Split('.');

            relativeId = string.Join(".", pathParts, 0, pathParts.Length - 1);
            
            foreach (var paragraph in Paragraphs)
            {
                if (paragraph.CanPublish)
                {
                    actions.AddRange(base.CreateShowActions(service, stageObject,
                        PlayerUtils.BuildPath(relativeId, paragraph.UniqueKey)));
                }
            }
        }

        return actions;
    }
    
    /// <summary>
    /// Mirrors CreateShowActions: the shape's own hide actions come first, then hide actions for
    /// each publishable paragraph under the trimmed parent path.
    /// </summary>
    public override IList<bwAction> CreateHideActions(IPlayerService service, bwStageObject stageObject, string relativeId)
    {
        var actions = new List<bwAction>(base.CreateHideActions(service, stageObject, relativeId));

        if (CanPublishFirstLevelAnimations(service))
        {
            var pathParts = relativeId.Split('.');

            relativeId = string.Join(".", pathParts, 0, pathParts.Length - 1);
            
            foreach (var paragraph in Paragraphs)
            {
                if (paragraph.CanPublish)
                {
                    actions.AddRange(base.CreateHideActions(service, stageObject,
                        PlayerUtils.BuildPath(relativeId, paragraph.UniqueKey)));
                }
            }
        }

        return actions;
    }
    
    /// <summary>
    /// Text boxes are always instantiated on stage as vector shapes, with the slide's drawing theme
    /// passed through OverrideDrawingTheme.
    /// </summary>
    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        return new bwVectorShape(OverrideDrawingTheme(slide.DrawingTheme));
    }

    public override string NameForAltText
    {
        get
        {
            if (!string.IsNullOrEmpty(PlainText))
            {
                return PlainText;
            }

            return base.NameForAltText;
        }
    }

    /// <summary>
    /// Alt text for a language prefers that language's plain text and falls back to the base name
    /// only when the text is null or empty.
    /// </summary>
    public override string GetNameForAltTextForLanguage(ILanguage language)
    {
        var plainText = GetPlainTextForLanguage(language);
        if (!string.IsNullOrEmpty(plainText))
        {
            return plainText;
        }

        return base.GetNameForAltTextForLanguage(language);
    }

    /// <summary>
    /// A shape with any plain text is exported even when the base rule would skip it.
    /// </summary>
    protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
    {
        return base.ShouldExport(service, stageObject, shapeState) || !string.IsNullOrEmpty(PlainText);
    }
    #endregion

    #region Add Shape States
    /// <summary>
    /// Builds one adornment state and adds it to the stage object. The state is returned so the
    /// caller can attach state shapes to it. The id "txt_{stateName}_{stage id}" keys both the
    /// vector data lookup and the HTML5 data lookup. Example: state "_default_Hover" on stage
    /// object "s7" gives "txt__default_Hover_s7".
    /// </summary>
    private bwObjectState AddAdornmentState(ObjectDataEventArgs2 e, RectangleF textRect,
        string stateName, ShapeStateAdornment adornment)
    {
        var altText = GetAltText(e.Service, out bool hotspotOverridden);
        var id = "txt_" + stateName + "_" + e.StageObj.Id;

        var objectData = new bwObjectData();

        // Only the Hover, Down and Disabled flags map to accessibility states. The other adornment
        // flags leave AccState untouched.
        if ((adornment & ShapeStateAdornment.Hover) > 0)
        {
            objectData.AccState |= AccState.MouseOver;
        }

        if ((adornment & ShapeStateAdornment.Down) > 0)
        {
            objectData.AccState |= AccState.MouseDown;
        }

        if ((adornment & ShapeStateAdornment.Disabled) > 0)
        {
            objectData.AccState |= AccState.Disabled;
        }

        if (e.StageObj is bwVectorShape)
        {
            // The stage object returns the vector data stored under this id, creating it with the
            // supplied factory when absent. Alt text is filled only when it is empty, so existing
            // alt text wins.
            var vectorData = e.StageObj.GetVectorData(() => new bwVectorData(), id);
            
            // Ensure that alttext get's set for each state (this is a compromise fix, one State may have a VectorImage or may have none. The complete fix would be to apply the AltText to the stage object that has the HTML5 image)
            if (string.IsNullOrEmpty(vectorData?.AltText) && vectorData is not null)
            {
                vectorData.AltText = altText;
            }

            objectData.VectorData = vectorData;
        }
        else
        {
            // The float sizes are truncated by the int casts. Example: a 120.7 by 40.9 rectangle
            // gives 120 by 40.
            var textData = new bwTextData
            {
                LinkId = id,
                Width = (int)textRect.Width,
                Height = (int)textRect.Height,
                AltText = altText
            };

            if (RightToLeft)
            {
                e.Service.SupportRightToLeft = true;
            }

            objectData.TextData = textData;

            var hotspotIndex = e.StageObj.GetHotSpriteIndex(id);
            // The literal "{empty}" index yields an empty hotlink id. Any other index gives
            // "@{id}:{index}". With no index, the id plus "_hot" is used.
            if (!string.IsNullOrEmpty(hotspotIndex))
            {
                objectData.HotlinkId = hotspotIndex == "{empty}" ? string.Empty : $"@{id}:{hotspotIndex}";
            } else
            {
                objectData.HotlinkId = id + "_hot";
            }

            textData.ShadowIndex = e.StageObj.ShadowSpriteIndex;
        }

        if (e.Service.Html5)
        {
            // The mobile offsets are copied only when both image data and HTML5 data exist.
            objectData.Html5Data = e.StageObj.GetHtml5Data(id);

            if (objectData.ImageData != null && objectData.Html5Data != null)
            {
                objectData.ImageData.FullAsset.MobileXOffset = objectData.Html5Data.XPos;
                objectData.ImageData.FullAsset.MobileYOffset = objectData.Html5Data.YPos;
            }
        }

        var s = new bwObjectState
        {
            Name = stateName, 
            Data = objectData
        };

        e.StageObj.AddState(s);

        return s;
    }

    /// <summary>
    /// Creates one stage state per adornment combination. A null or empty list does nothing. The
    /// state name appends each set flag in a fixed order: Hover, Down, Visited, Selected, Disabled,
    /// Drag Over, Drop Correct, Drop Incorrect, Review. Example: initial state "_default" with
    /// Hover and Selected set gives "_default_Hover_Selected".
    /// </summary>
    private void AddAdornmentStates(ObjectDataEventArgs2 e, RectangleF textRect, 
        string initialState, List<ShapeStateAdornment> adornments)
    {
        if (adornments is not {Count: > 0})
        {
            return;
        }
        
        foreach (var adornment in adornments)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(initialState);
            
            if ((adornment & ShapeStateAdornment.Hover) > 0)
            {
                sb.Append("_");
                sb.Append("Hover");
            }

            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                sb.Append("_");
                sb.Append("Down");
            }

            if ((adornment & ShapeStateAdornment.Visited) > 0)
            {
                sb.Append("_");
                sb.Append("Visited");
            }

            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                sb.Append("_");
                sb.Append("Selected");
            }

            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                sb.Append("_");
                sb.Append("Disabled");
            }

            if ((adornment & ShapeStateAdornment.DragOver) > 0)
            {
                sb.Append("_");
                sb.Append("Drag Over");
            }

            if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
            {
                sb.Append("_");
                sb.Append("Drop Correct");
            }

            if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
            {
                sb.Append("_");
                sb.Append("Drop Incorrect");
            }
            
            if ((adornment & ShapeStateAdornment.Review) > 0)
            {
                sb.Append("_");
                sb.Append("Review");
            }

            // The state must exist before AddStateShapes runs, because the shapes are attached to
            // the returned state object.
            var state = AddAdornmentState(e, textRect, sb.ToString(), adornment);

            var textshape = this;

            // State shapes are attached once per set flag, using the same labels as the name
            // suffixes.
            if ((adornment & ShapeStateAdornment.Hover) > 0)
            {
                AddStateShapes(state, textshape, "Hover");
            }

            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                AddStateShapes(state, textshape, "Selected");
            }

            if ((adornment & ShapeStateAdornment.Visited) > 0)
            {
                AddStateShapes(state, textshape, "Visited");
            }

            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                AddStateShapes(state, textshape, "Down");
            }

            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                AddStateShapes(state, textshape, "Disabled");
            }

            if ((adornment & ShapeStateAdornment.DragOver) > 0)
            {
                AddStateShapes(state, textshape, "Drag Over");
            }

            if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
            {
                AddStateShapes(state, textshape, "Drop Correct");
            }

            if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
            {
                AddStateShapes(state, textshape, "Drop Incorrect");
            }
        }
    }
    #endregion

    #region Update Object Data
    /// <summary>
    /// The vector data a state's text starts from on a vector shape that has none for it yet.
    /// </summary>
    private static bwVectorData CreateState() => new bwVectorData();

    /// <summary>
    /// Builds the player data for one shape state. The default state's data goes to defaultData by
    /// reference, and any other state is added to the stage object as a named state. Every call
    /// then appends that state's adornment states. States that are not exported, or are adornments,
    /// still get an empty data entry so the state exists on stage.
    /// </summary>
    private void CreateObjectDataInstance(ObjectDataEventArgs2 e, IShapeStateInfo state, ref bwObjectData defaultData)
    {
        var stateName = state.Name;
        // "Normal" is published as "_default". This name feeds the text link id and the adornment
        // state names, while the custom stage state keeps state.Name.
        if (stateName == "Normal")
        {
            stateName = "_default";
        }

        var isNonDefault = !state.IsDefault;
        
        // get shape bounds, subtract outer margins
        RectangleF bounds = Location;

        // deflate margins to calculate interior margin area.
        var textRect = GetMargins(bounds).Deflate(bounds);

        // deflate interior margin (we use interior because it's greater than zero (whereas outer margin is -0.05f for shadows)
        var margins = GetTextMargins();
        // Example: a deflated rectangle of (0, 0, 200, 100) with text margins Left 4, Top 2, Width
        // 8 and Height 4 becomes (4, 2, 192, 96). The result sets both the published text size and
        // the adornment rectangle.
        textRect.X += margins.Left;
        textRect.Y += margins.Top;
        textRect.Width -= margins.Width;
        textRect.Height -= margins.Height;

        var objectData = new bwObjectData();
        var vs = e.StageObj as bwVectorShape;

        if (ShouldExport(e.Service, e.StageObj, state) && !state.IsAdornment)
        {
            // there is a name as the autoshape has a valid link associated with
            // it.  Create the text object to go inside the button.
            var textData = new bwTextData();
            // The device font setting is applied only for variable text or
            // combined-into-one-folder output. Otherwise bwTextData keeps its own default.
            if (HasVariableText || e.Service?.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                textData.UseDeviceFont = UseDeviceFont();
            }

            textData.LinkId = "txt_" + stateName + "_" + e.StageObj.Id;
            textData.Width = (int)textRect.Width;
            textData.Height = (int)textRect.Height;

            textData.AltText = GetAltText(e.Service, out bool altTextOverridesText);
            textData.AltTextOverridesText = altTextOverridesText;

            if (e.Service?.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                // The accessibility offsets are stored relative to the text data's current
                // position, so they hold the difference, not an absolute point.
                var point = CalcAccTextOffset(bounds, this);

                textData.XAccOffset = point.X - textData.XPos;
                textData.YAccOffset = point.Y - textData.YPos;

                textData.Type = TextType.Unicode;

                var thisPath = Slide.RootSlide.GetAbsoluteKey(Slide);
                var visibleVariableInfo = Project.Variables.GetVisibleVariableInfo(Slide.RootSlide, true);
                // The text reference is produced through a callback run per language. Each
                // language receives HTML built from this shape, its text data and the slide's
                // visible variables. Language HTML text is requested for every non-default state,
                // or for the default state only when the language is exported.
                textData.VarTextRef = Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageHtml5TextReference(e.Service, vs, e.Slide.Slide,
                    language =>
                    {
                        var htmlLanguageText = isNonDefault || e.Service.PublishSettings.HasExportedLanguage(language);
                        return (Html5LanguageHtml5String)TextBoxHtml5Export.GetTextBoxHtml5(e.Service, this, textData,
                            thisPath, vs, language, visibleVariableInfo, htmlLanguageText);
                    });
            }

            if (RightToLeft)
            {
                e.Service?.SupportRightToLeft = true;
            }
            
            objectData.TextData = textData;

            // VECTOR image
            if (vs != null)
            {
                // Vector shapes publish through vector data only. The text data is dropped after
                // its LinkId is used for the lookup, although the language callback above still
                // holds it.
                objectData.VectorData = e.StageObj.GetVectorData(CreateState, textData.LinkId);
                objectData.TextData = null;
            }
            // TEXT object
            else
            {
                // The same hotlink rules as for adornment states apply: "{empty}" gives an empty
                // id, another index gives "@{link}:{index}", and no index gives the link plus
                // "_hot".
                var hotspotIndex = e.StageObj.GetHotSpriteIndex(textData.LinkId);
                if (!string.IsNullOrEmpty(hotspotIndex))
                {
                    objectData.HotlinkId = hotspotIndex == "{empty}" ? string.Empty: $"@{textData.LinkId}:{hotspotIndex}";
                } else
                {
                    objectData.HotlinkId = textData.LinkId + "_hot";
                }
                // The Buttons' ShadowIndex is not set here, as click events explicitly hide/show objects.
                // If hover state displayed the shadow image, the shadow would display when the object is hidden,
                // while the initial state does not. This would result in the shadow not transitioning smoothly when the object is shown
                textData.ShadowIndex = e.StageObj.ShadowSpriteIndex;

                // Add text on state
                if (this is ITextBox textbox)
                {
                    // Only ITextBox shapes add hyperlinks, and they do so with an empty rectangle.
                    textbox.AddHyperlinks(e.StageObj, textData, textbox.Hyperlinks, new RectangleF());
                }   
            }

            if (e.Service.Html5)
            {
                objectData.Html5Data = e.StageObj.GetHtml5Data(textData.LinkId);

                // When the stage object has no HTML5 data for this link id, it is computed from
                // the vector data or the state's shape bounds. Only existing HTML5 data gets the
                // mobile offsets copied onto image data.
                if (objectData.Html5Data is null)
                {
                    objectData.Html5Data = CreateHtml5Data(objectData, state);
                }
                else if (objectData.ImageData != null)
                {
                    objectData.ImageData.FullAsset.MobileXOffset = objectData.Html5Data.XPos;
                    objectData.ImageData.FullAsset.MobileYOffset = objectData.Html5Data.YPos;
                }
            }
        }
        else if (vs != null)
        {
            // A vector shape with nothing to export still gets vector data with a finished empty
            // fill rather than none at all.
            objectData.VectorData = new bwVectorData();
            objectData.VectorData.EndFill();
        }
        else
        {
            objectData.TextData = new bwTextData();
        }

        // Add Default State
        if (state.IsDefault)
        {
            defaultData = objectData;
        }
        else
        {
            // Add Custom State
            var bos = new bwObjectState {Name = state.Name, Data = objectData};
            e.StageObj.AddState(bos);
        }

        // adornments (hover, visited, selected, down, etc.)
        var adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
        // Adornments follow every state, exported or not, using the published state name.
        AddAdornmentStates(e, textRect, stateName, adornments);
    }

    /// <summary>
    /// Vector data gives exact integer extents and its maximum line width. Otherwise the state
    /// shape's bounding rectangle is used, with sizes rounded up and positions truncated. Example:
    /// 10.2 by 5.5 at (3.7, 1.2) gives Width 11, Height 6, X 3, Y 1. The border width falls back
    /// from StrokeWidth to the appearance stroke width, then to 0.
    /// </summary>
    private bwHtml5Data CreateHtml5Data(bwObjectData objectData, IShapeStateInfo state)
    {
        if (objectData?.VectorData is { } vectorData)
        {
            return new()
            {
                Height = vectorData.Bottom - vectorData.Top,
                Width = vectorData.Right - vectorData.Left,
                XPos = vectorData.Left,
                YPos = vectorData.Top,
                BorderWidth = vectorData.MaxLineWidth
            };
        }

        var size = state.ShapeOnState?.BoundingRectangle ?? Rectangle.Empty;
        return new()
        {
            Height = (int)Math.Ceiling(size.Height),
            Width = (int)Math.Ceiling(size.Width),
            XPos = (int)size.X,
            YPos = (int)size.Y,
            BorderWidth = (int)(StrokeWidth ?? Appearance?.StrokeWidthInPixels ?? 0)
        };
    }

    /// <summary>
    /// Returns the default state's data, or null if no non-adornment state is the default.
    /// Adornment states in the list are skipped, because each real state generates its own
    /// adornment states. A shape without states treats itself as its only state.
    /// </summary>
    protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
    {
        bwObjectData defaultData = null;
        var states = States;
        var shapeStates = states.AsReadOnly();
        if (shapeStates.Count > 0)
        {
            foreach (var state in shapeStates)
            {
                if (state.IsAdornment)
                {
                    continue;
                }
                
                CreateObjectDataInstance(e, state as IShapeStateInfo, ref defaultData);
            }

            // States are assigned only after every state's stage entry has been added.
            AssignObjectStates(states, e);
        }
        else
        {
            CreateObjectDataInstance(e, this, ref defaultData);
        }

        return defaultData;
    }
    #endregion
}
