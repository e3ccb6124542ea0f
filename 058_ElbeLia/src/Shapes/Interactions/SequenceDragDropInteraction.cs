/*
 * Implements the sequence drag-and-drop quiz interaction. In the designer it creates its draggable
 * choice items and lays them out uniformly. At publish time it emits one player list control that
 * holds those items, rather than a stage object of its own. GetStageObject resets the shared pos
 * counter and returns null, PublishSequenceControlAndBindings builds the list, its colors, its
 * review-mode actions and its per-item text, and PublishAddResponseDefinition pairs each choice
 * with a list position variable. ListId links the control id, the publish path and the names of
 * those position variables.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Design.Publish;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public class SequenceDragDropInteraction : SequenceInteractionBase, ISequenceDragDropInteractionShape, IWordBankList
{
    /// <summary>
    /// Running index of the next list position used by PublishAddResponseDefinition. GetStageObject
    /// sets it back to 0, so each publish pass numbers positions from _pos0 again.
    /// </summary>
    private int pos;

    public SequenceDragDropInteraction()
    {
    }

    public SequenceDragDropInteraction(SequenceDragDropInteraction other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public SequenceDragDropInteraction(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected SequenceDragDropInteraction(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public const string LocalName = "seqDragDropIntr";
    protected override XName XName => LocalName;
    public override Boolean IsInteractionAccessible => false;

    public override ThemeColor DefaultForeColor
    {
        // The default text color always comes from the theme's choice fore color at 100000,
        // whatever was stored. The setter still writes through to the base.
        get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor, 100000);
        set => base.DefaultForeColor = value;
    }

    public override bwAction GetSubmitAction(ITrigger itrigger, String relativePath)
    {
        // When no relative path is given, the evaluate action targets InteractionID directly.
        // Otherwise it targets the path built from relativePath and InteractionID.
        return new bwActEvalInteraction((String.IsNullOrEmpty(relativePath)) ? InteractionID : PlayerUtils.BuildPath(relativePath, InteractionID));
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // This runs after base.Initialize, so its value is the one in effect: 15 units of vertical
        // auto-scroll margin and none horizontally.
        AutoScrollMargin = new SizeF(0, 15);
    }

    public override InteractionType InteractionType => InteractionType.SequenceDragDrop;

    protected override Type LayerType => typeof(SequenceDragDropInteractionLayer);

    protected override String DefaultName => CaptureResources.Resources.DefaultNameSequenceDragAndDrop;

    protected override String InteractionTypeId => "Sequence Drag and Drop";

    protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
    {
        // New choices are SequenceDragDropItem shapes on the interaction's slide. The caller's
        // initializer runs last, so it can override Editable, ShowInTimeline or RightToLeft.
        return ShapeFactory.Create<SequenceDragDropItem>(Slide, choice =>
        {
            choice.Editable = true;
            choice.ShowInTimeline = false;

            // Explicitly set this shapes RTL property. Can be overridden by interaction layout property
            choice.RightToLeft = RightToLeft;
            initializeAction?.Invoke(choice);
        });
    }

    protected override IMargins GetChoiceOuterMargins(IShape choice = null)
    {
        // Worked example: with 12 choices the wide margin is 40, and with 9 or fewer it stays 30.
        // A left-to-right choice gets Margins(40, 4, 12, 2) and a right-to-left one gets
        // Margins(4, 40, 12, 2), so the wide side swaps with text direction.
        int rightMargin = 30;
        if (Choices.Count > 9)
        {
            rightMargin += 10;
        }

        // A text-box choice's own RightToLeft takes precedence. With no choice passed, or a choice
        // that is not a text box, the interaction's setting is used.
        Boolean isRightToLeft = RightToLeft;
        if (choice is Zaldaren.Design.Shapes.ITextBoxBase textBoxBase)
            isRightToLeft = textBoxBase.RightToLeft;

        if (!isRightToLeft)
        {
            return new Margins(rightMargin, 4, 12, 2);
        }

        return new Margins(4, rightMargin, 12, 2);
    }
               
  
    protected override Boolean AdjustRightMarginForVScroll => true;

    protected override Boolean UsesUniformLayout => true;

    public override void DoUniformLayout()
    {
        base.DoUniformLayout();

        // Override the TextMarginLeft/Right of every choice after uniform layout.
        foreach (ITextBoxBase itextBoxBase in ChoiceShapes)
        {
            // Items taller than 28 get 20 on each side, all others get 10. For example, an item
            // exactly 28 high gets 10 and one 29 high gets 20.
            if (itextBoxBase.Height > 28)
            {
                itextBoxBase.TextMarginLeft = itextBoxBase.TextMarginRight = 20;
            }
            else
            {
                itextBoxBase.TextMarginLeft = itextBoxBase.TextMarginRight = 10;
            }
        }
    }

    /// <summary>
    /// Left empty, so moving a single choice causes no layout here. This interaction declares
    /// UsesUniformLayout and re-lays its items through DoUniformLayout.
    /// </summary>
    protected override void LayoutChoices(IShape movedShape)
    {
    }

    /// <summary>
    /// Uniform item heights are kept between 24 and 56.
    /// </summary>
    protected override Single MaxUniformItemHeight => 56f;

    protected override Single MinUniformItemHeight => Convert.ToSingle(24f);

    /// <summary>
    /// Notify the interaction that the item text changed which might require updating the whole layout.
    /// </summary>
    public void NotifyItemTextChanged()
    {
        // Rebuilds the whole uniform layout, which also reapplies the height-based text margins to
        // every choice.
        DoUniformLayout();
    }

    /// <summary>
    /// Gets the color used for drawing select questions number text
    /// </summary>
    public Color NumberTextColor => ThemeColors.GetColor(ThemeColorType.Light1, ColorScheme);

    #region Handle Review and Retry Modes

    public override void PublishAddResponseDefinition(String relativeShapeId, String choiceId, bwInteraction interaction)
    {
        // Each call pairs the choice's statements.<choiceId> value with the position variable for
        // the current pos. After a reset, the first call binds to list_<key>._pos0 and the second
        // to _pos1, so the order of calls decides which position each choice is compared with.
        interaction.ResponseDefinition.AddAction(new bwActAddPairResponse(interaction.Id, "statements." + choiceId, $"{ListId}._pos{pos}", eValueType.str, eValueType.var));
        pos++;
    }

    public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
    {
        // Ensure the display pos variable starts at 0
        pos = 0;
        base.GetStageObject(service, slidebase);

        // Null is returned because the list control is not handed back as a stage object.
        // PublishSequenceControlAndBindings adds it to the slide directly through slide.AddObject.
        return null;
    }

    protected override List<IShape> GetShapesForReviewMode()
    {
        // Not required. We let the users drag the final correct positions
        // of the box instead. It's not as desirable but the shapes cannot
        // easily change flow type. A way around this may be to for instance
        // make them text boxes and layout custom things
        return new List<IShape>();
    }
    #endregion

    /// <summary>
    /// Replaces question base method to that nothing is done here as
    /// the positions don't need to be sent for drag and drop
    /// </summary>
    /// <param name="service"></param>
    /// <param name="timeLine"></param>
    /// <param name="stageObj"></param>
    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
    }

    /// <summary>
    /// Don't use base test content auto generation as we do it in different way elsewhere.
    /// </summary>
    protected override Boolean ExportText => false;

    private Boolean HasRightToLeftChoices
    {
        get
        {
            // True when any child is a sequence item whose text runs right to left. Each such
            // child is read through ITextBoxBase to get the flag.
            IEnumerable<IShape> childs = Children.AsReadOnly();
            return childs.Any(childShape =>
            {
                return childShape is ISequenceDragDropItemShape childNode &&
                       ((ITextBoxBase)childNode).RightToLeft;
            });
        }
    }

    /// <summary>
    /// Built as list_ plus the shape's UniqueKey. The same string serves as the publish path, the
    /// player control id and the prefix of the position variables in response definitions, so all
    /// three stay in step.
    /// </summary>
    private String ListId => "list_" + UniqueKey;

    public override String GetPublishPath()
    {
        return ListId;
    }

    protected override void PublishSequenceControlAndBindings(IPlayerService service, bwSlide slide, bwInteraction interactionobj, Int32 tabIndex, Boolean tabEnabled)
    {
        // The list is marked right-to-left if either the interaction or any single item is right
        // to left.
        bwObjSequenceControl list = new()
        {
            TabIndex = tabIndex,
            TabEnabled = tabEnabled,
            Resume = true,
            RTL = RightToLeft || HasRightToLeftChoices
        };

        // A background is published only when the interaction has a line or a fill. Vectored
        // shapes embed vector data, while others reference an image asset named
        // Shape<UniqueKey>.swf in the content folder, sized to the shape.
        if (Appearance.LineType != LineType.None || Appearance.FillType != FillType.None)
        {
            if (IsVectored)
            {
                // Add vector shape
                bwVectorShape shape = new(OverrideDrawingTheme(slide.DrawingTheme));
                ExportMetafile(slide, service, this, ShapeStateAdornment.None, string.Empty, UniqueKey, null, shape,
                    PaintState.StaticScale, null, null);
                list.Background = new(shape.GetVectorData(() => new(), UniqueKey));
            }
            else
            {
                // Fall back to publishing as a SWF
                String tempFile = UniqueKey;
                String pictureUrl = "Shape" + tempFile + ".swf";
                bwImageData id = new()
                {
                    Asset = new bwAsset(bwAssetType.Image, null)
                    {
                        Url = service.ContentFolderName + "/" + pictureUrl, Width = (Int32)Width, Height = (Int32)Height
                    }
                };

                list.Background = new(id);
            }
        } 

        // Add number text color to player
        bwColor numberStedTextColor = new("number_text",
            new(NumberTextColor, 90, eFillType.linear));
        // Registered under number_text at 90 with a linear fill, using the Light1 theme color that
        // NumberTextColor returns.
        list.AddColor(numberStedTextColor);

        PlayerColors playerColors = new(ThemeColors);
        // Add colors for drag & drop items. Even if the default drag item
        // colors are the same as regular items we need to add this so we
        // update the color state. 
        bwFill dragItemHoverFill = new();
        dragItemHoverFill.AddColorStop(playerColors.DragItemHover1, 0);
        dragItemHoverFill.AddColorStop(playerColors.DragItemHover2, 100);
        
        // The hover fill runs from DragItemHover1 at stop 0 to DragItemHover2 at stop 100.
        list.AddColor("hover", dragItemHoverFill);

        list.Id = ListId;

        // The four mode action groups are looked up on the slide first, so the review colors and
        // the state actions below can be attached to them.
        bwActionGroup showReviewMode = TriggerPublish.FindActionGroup(slide, ReviewModeActGroup, true);
        bwActionGroup showCorrectIncorrectMode = TriggerPublish.FindActionGroup(slide, ReviewModeShowCorrectIncorrectActGroup, true);
        bwActionGroup showAnsweredMode = TriggerPublish.FindActionGroup(slide, AnsweredModeActGroup, true);
        bwActionGroup showDisabledChoicesMode = TriggerPublish.FindActionGroup(slide, DisableChoicesActGroup, true);

        String listId = list.Id;

        AddReviewColors(list);

        // Disable when interaction become individually shown in review mode.
        // We still show the reference answer, but just don't draggable in this mode
        if (!IsSurvey)
        {
            // Skipped for surveys. For every other interaction, the correct/incorrect group
            // switches the list into review mode.
            bwActSetReviewMode show = new(eValueType.str, listId, eValueType.boolean, "true");
            showCorrectIncorrectMode.AddAction(show);
        }

        bwActSetEnabled disableOn = new(eValueType.str, listId, eValueType.boolean, "false");
        // In review, answered and disabled-choices modes, each group gets its own action that
        // disables the list, so each mode disables it independently of the others.
        showReviewMode.AddAction(disableOn);

        bwActSetEnabled disableOnShowMode = new(eValueType.str, listId, eValueType.boolean, "false");
        showAnsweredMode.AddAction(disableOnShowMode);

        bwActSetEnabled disableChoices = new(eValueType.str, listId, eValueType.boolean, "false");
        showDisabledChoicesMode.AddAction(disableChoices);

        // Position and size are truncated to whole numbers for the player.
        list.XPos = (Int32)Location.Left;
        list.YPos = (Int32)Location.Top;

        list.Width = (Int32)Size.Width;
        list.Height = (Int32)Size.Height;

        // The rotation point is the shape's center. For example, a 300 by 200 shape rotates about
        // (150, 100).
        list.RotateXPos = Math.Abs(Location.Width / 2);
        list.RotateYPos = Math.Abs(Location.Height / 2);

        // Depth grows by 100 per layer. For example, StartingDepth 1000 with LayerIndex 2 gives
        // 1300.
        list.Depth = Slide.StartingDepth + (LayerIndex + 1) * 100;

        list.TabEnabled = IsAccessible;

        slide.AddObject(list);
        // The list is shown at the interaction's StartTime on the slide timeline.
        slide.Timeline.AddAction(StartTime, PlayerUtils.GetShowAction(list.Id, string.Empty));

        // Add list items
        bwObjectData objData = new()
        {
            ItemList = new()
        };

        // Each choice becomes one list item. Its text id is the item's path id when one exists,
        // otherwise the item's own id, and its item data is choices.<choiceId>.
        foreach (ISequenceDragDropItemShape item in ChoiceShapes)
        {
            bwListItemData data = new()
            {
                TextData = new(((ITranslationTextUnit)item).Path?.Id ?? ((ITranslationTextUnit)item).Id, null, null),
                ItemData = $"choices.{ChoiceIdFromShape(item)}"
            };

            if (item.RightToLeft)
            {
                // Ensure player supports bidi
                service.SupportRightToLeft = true;
            }

            // Only add picture if they choose non theme item list 
            if (item.Appearance.LineType is not LineType.None || item.Appearance.FillType is not FillType.None ||
                item.Appearance.Shadow.Visible || item.Appearance.GlowType != GlowType.None)
            {
                // The item picture follows the same Shape<UniqueKey>.swf naming as the list
                // background and is sized to the item.
                String tempFile = item.UniqueKey;
                String pictureUrl = "Shape" + tempFile + ".swf";
                bwImageData id = new()
                {
                    Asset = new bwAsset(bwAssetType.Image, null)
                    {
                        Url = service.ContentFolderName + "/" + pictureUrl, Width = (Int32)item.Width, Height = (Int32)item.Height
                    }
                };

                data.Background = new(id);
            }

            // Text width is the item width minus both text margins. A 200-wide item with margins
            // of 10 and 10 gives 180, and a right-to-left item in a list of fewer than 10 choices
            // loses 10 more, giving 170.
            Int32 width = (Int32)item.Width - item.TextMarginLeft - item.TextMarginRight;
            // For RTL support, add back in white space
            if (item.RightToLeft && ChoiceShapes.Count < 10)
            {
                // Match the designer
                width -= 10;
            }

            var height = (Int32)item.Height;
            // txt_ plus the item key links the measured text pane to this item's text data.
            String linkid = "txt_" + item.UniqueKey;

            Size textSize = new(width, height);

            // The alt text, and whether it replaces the visible text, are set on both the text
            // data and its vector text.
            String altText = item.GetAltText(service, out Boolean altTextOverridesText);
            data.TextData.AltText = altText;
            data.TextData.AltTextOverridesText = altTextOverridesText;
            data.TextData.VectorText = new()
            {
                AltText = altText
            };

            // Selects the plain text reported to the LMS. It uses the publish language for
            // single-language output, the project's primary language when all languages share one
            // folder, and otherwise the item's current plain text.
            String text = item.PlainText;
            if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
            {
                text = item.GetPlainTextForLanguage(service.PublishSettings.Language);
            }
            else if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                text = item.GetPlainTextForLanguage(Project.Languages.PrimaryLanguage);
            }
            // The same text is written to both the vector text and the item text data.
            data.TextData.VectorText.LMSText = data.TextData.LMSText = text;


            String defaultFontrtf;
            // The RTF is built from item.Text in the default control font and black. The font is
            // disposed once the RTF string has been produced.
            using (GdiFont defaultFont = GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont))
            {
                defaultFontrtf =
                    Answer.GetRTF(item.Text, defaultFont, Color.Black, false, false);
            }

            Rectangle bounds = new(0, 0, textSize.Width, textSize.Height);
            // neededHeight starts at the item height, so when nothing is measured the vertical
            // offset below works out to 0.
            Int32 neededHeight = height;

            IVarTextData vtd = GetTextForPublish(service, defaultFontrtf, linkid, width, item.DocumentScaleFactor,
                item as ITextBaseFormat, bounds);
            data.TextData.VarTextData = vtd;
            data.TextData.UseDeviceFont = false; // want fallback if font not preset

            // Text can be empty. In that case, just use the height we calculated.
            if (bounds is {Height:>0, Width: > 0})
            {
                // Measurement needs a positive width and height. If the width is at or below zero,
                // for example because the margins are wider than the item, both the natural-height
                // measurement and service.AddText are skipped.
                using (TextEditor ed = new((item as ITextBaseFormat)))
                {
                    ed.LoadRtfOrState(defaultFontrtf, null, null);
                    ed.Control.Document.Scale = item.DocumentScaleFactor;
                    ed.Control.LayoutBounds = bounds;
                    ed.Control.Autofit = TextAutofit.Resize;
                    // The natural height at the text width, using resize autofit and the item's
                    // document scale, gives the real height of the text.
                    neededHeight = ed.Control.GetNaturalHeight(width);

                    service.AddText(ed.Control as TextPane, linkid, linkid, data.TextData);
                }
            }

            // For RTL support, add back in white space by using an offset of 0 position. The flow object plays catch up and adjusts the width of listitem group seemingly automaticalluy. Hence in RTL it always works.
            data.TextData.XPos = item.RightToLeft ? 0 : item.TextMarginLeft;
            // Centers the text vertically. A height of 40 with a needed height of 20 gives YPos
            // 10, and text taller than the item gives a negative offset.
            data.TextData.YPos = (height - neededHeight) / 2;

            data.TextData.Width = width;
            data.TextData.Height = height;

            if (service?.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                // When all languages share one folder, the text is marked as accessible text at
                // the same offsets and gets a per-language reference. For each language, the
                // display text has its variables wrapped against the list and the root slide's
                // visible variables, then is rendered at the same width and scale.
                data.TextData.XAccOffset = data.TextData.XPos;
                data.TextData.YAccOffset = data.TextData.YPos;
                data.TextData.Type = TextType.acctext;

                var path = Slide.RootSlide.GetAbsoluteKey(Slide);
                var infos = Project.Variables.GetVisibleVariableInfo(Slide.RootSlide, true);
                data.TextData.VarTextRef = LanguageReferenceHelper.CreateLanguageHtml5TextReference(service, slide.Slide, language =>
                {
                    string displayText = item.GetDisplayTextForLanguage(language);
                    bwStageObject stageObject = list;

                    Zaldaren.Design.Shapes.TextBox.WrapVariableText(infos, ref displayText, service, stageObject, path);

                    return GetTextForPublish(service, displayText, linkid, width,
                        item.DocumentScaleFactor).AsLanguageStringValue;

                }, null);
            }

            objData.ItemList.Add(data);
        }

        // The item list is attached to the control only after every choice has been added.
        list.Data = objData;
    }
}
