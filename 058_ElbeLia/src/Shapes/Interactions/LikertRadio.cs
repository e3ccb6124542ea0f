/*
 * Publishes one radio button of a likert statement as a player stage object, plus a tooltip bubble
 * shape that appears when the pointer rolls over it. The constructor takes a snapshot of the radio
 * shape's style and button appearance. GetStageObject puts that snapshot back onto the radio
 * shape, adds a hover glow, renders the stage object, and sets its radio group and id from the
 * parent statement. It also wires a release action group that unchecks the statement's other
 * radios, then calls CreateToolTip to build and position the bubble and its show, move and hide
 * events. The appearance copy is disposed at the end of GetStageObject, so each instance serves
 * one publish. AddPlayerEvents later shows the radio, addressing it with the same key pattern used
 * for its id.
 */
using Drawing = Zaldaren.Drawing;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Design.Publish;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using ElbeLia.Properties;
using Zaldaren.Text.Forms;
using Zaldaren.Translation;
using Zaldaren.Collections;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A single likert radio button shape on the slide.
/// </summary>
internal sealed class LikertRadio : IPlayerShape
{
    /// <summary>
    /// Appended to the radio stage object's id to form the tooltip shape's id.
    /// </summary>
    public const string toolTipIdSuffix = @"_tooltip";
    /// <summary>
    /// Parent statement; supplies the radio group, the key prefix, depth, slide, sibling radio
    /// guids and start time.
    /// </summary>
    private readonly ILikertStatementShape statement;
    private readonly Rectangle bounds;
    /// <summary>
    /// Tells this radio apart from its siblings in statement.RadioGuids and forms the second half
    /// of the stage object id.
    /// </summary>
    private readonly Guid radioGuid;
    /// <summary>
    /// GetStageObject changes this shape's style, appearance, size and states before rendering from
    /// it, which is why the snapshot fields below are put back onto it first.
    /// </summary>
    private readonly IRadioButtonShape radioShape;
    private readonly int tabIndex;
    /// <summary>
    /// Called per language to get the tooltip text: for the primary or publish language, when
    /// measuring the bubble width, and when building language references.
    /// </summary>
    private readonly Func<ILanguage, string> getTooltipForLanguageFunc;
    /// <summary>
    /// A separate copy of the radio's button appearance taken at construction; it is disposed at
    /// the end of GetStageObject.
    /// </summary>
    private readonly IAppearance buttonAppearance;
    private readonly RadioButtonStyle buttonStyle;
    /// <summary>
    /// In player screen coordinates and used only to place the tooltip; the rounded bounds field is
    /// relative to the parent.
    /// </summary>
    private readonly RectangleF absoluteBounds;
    /// <summary>
    /// Not readonly because GetStageObject replaces it with language-specific text before
    /// CreateToolTip and the alt text read it.
    /// </summary>
    private string tooltip;

    /// <summary>
    /// Initializes a new instance of the <see cref="LikertRadio"/> class.
    /// </summary>
    /// <param name="statement">The parent likert statement.</param>
    /// <param name="bounds">The bounds relative to the parent.</param>
    /// <param name="absoluteBounds">The bounds relative to the player screen.</param>
    /// <param name="radioGuid">The radio guid.</param>
    /// <param name="radioShape">The radio shape used to render this radio button.</param>
    /// <param name="toolTip">The default tooltip for this radio.</param>
    /// <param name="tabIndex">The zero-based tab index, is it included in the tab order of the player.</param>
    /// <param name="getTooltipForLanguageFunc">Returns the tooltip specific to a language.</param>
    public LikertRadio(ILikertStatementShape statement, RectangleF bounds, RectangleF absoluteBounds, 
        Guid radioGuid, IRadioButtonShape radioShape, string toolTip, 
        int tabIndex, Func<ILanguage, string> getTooltipForLanguageFunc)
    {
        this.statement = statement;
        // Rectangle.Round rounds X, Y, Width and Height separately; this rounded rectangle gives
        // the stage object's position and size.
        this.bounds = Rectangle.Round(bounds);
        this.radioGuid = radioGuid;
        this.radioShape = radioShape;
        this.getTooltipForLanguageFunc = getTooltipForLanguageFunc;
        this.buttonStyle = radioShape.Style;
        // The appearance is created empty and then filled from the radio, so the values at
        // construction can be put back later.
        this.buttonAppearance = AppearanceCreator.Create(null);
        this.buttonAppearance.CopyFrom(radioShape.ButtonAppearance);
        this.tooltip = toolTip;
        this.absoluteBounds = absoluteBounds;
        this.tabIndex = tabIndex;
    }

    /// <inheritdoc/>
    public bool CanPublish => true;

    /// <inheritdoc/>
    public bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
    {
        //We need to set the button states now.
        radioShape.Style = buttonStyle;
        // The snapshot is restored and the shape is resized to this radio's rounded bounds before
        // any state is edited or rendered.
        radioShape.ButtonAppearance.CopyFrom(buttonAppearance);
        radioShape.Width = bounds.Width;
        radioShape.Height = bounds.Height;
        // Only states whose on-state shape is a likert radio button are changed; other states keep
        // their own appearance.
        foreach (IShapeState shapeState in radioShape.States)
        {
            IShapeStateInfo info = (IShapeStateInfo)shapeState;
            if (info.ShapeOnState is ILikertRadioButtonShape inState)
            {
                inState.ButtonAppearance.CopyFrom(buttonAppearance);
                // The Hover state also gets a solid fill and a custom glow in the button's fore
                // color with spread 5.
                if (info.Name == @"Hover")
                {
                    inState.Appearance.FillType = FillType.Solid;
                    inState.ButtonAppearance.GlowColor = buttonAppearance.ForeColor;
                    inState.ButtonAppearance.GlowType = GlowType.Custom;
                    inState.ButtonAppearance.GlowSpread = 5;
                }
            }
        }

        // Called after all the state edits above and before rendering, so the stage object is
        // built from the edited states.
        radioShape.InvalidateStates();

        //Create the base object from the radio shape.
        //The rendering is done by the shape itself.
        //(the likert group shape is the parent).
        bwStageObject radioObject = radioShape.GetStageObject(service, slide);

        //Ensured unique key for likert statement, begins with slideid for uniqueness.
        radioObject.RadioGroup = ((ICollectionItem)statement).Guid.ToString();
        // The radio group is the statement's Guid, so all radios of one statement form one group.
        // The id is the statement key, "_" and the radio guid key. The same pattern builds the
        // sibling paths below and the path in AddPlayerEvents, so these must change together.
        radioObject.Id = ((ICollectionItem)statement).UniqueKey + @"_" + CommonUtils.GetUniqueKey(radioGuid);
        radioObject.XPos = bounds.Left;
        radioObject.YPos = bounds.Top;
        radioObject.Width = bounds.Width;
        radioObject.Height = bounds.Height;
        // Example: StartingDepth 1000 and LayerIndex 3 give depth 1301. The tooltip is later
        // placed 10000 above this, at 11301.
        radioObject.Depth = statement.Slide.StartingDepth + (statement.LayerIndex * 100) + 1;
        radioObject.TabIndex = this.tabIndex;

        //Findorcreate, based on radioObject.
        bwActionGroup uncheckGroup = radioObject.FindActionGroup(@"_uncheckgroup");
        // An existing group is reused so it is not added twice. Only a new group is also hooked
        // into ActGrpSetDownState, when that group exists.
        if (uncheckGroup == null)
        {
            uncheckGroup = new bwActionGroup(@"_uncheckgroup");
            radioObject.AddActionGroup(uncheckGroup);
            //Register it to release so we dont accidentally unstick.
            radioObject.FindActionGroup(@"ActGrpSetDownState")?.AddAction(new bwActExeActionGroup(uncheckGroup.Name));
        }

        //Build uncheck buttons.
        if (uncheckGroup != null)
        {
            // The actions are cleared and rebuilt, so the list always matches the statement's
            // current RadioGuids.
            uncheckGroup.Actions.Actions.Clear();
            foreach (string otherRadioString in statement.RadioGuids)
            {
                // new Guid(string) throws FormatException on a malformed guid string.
                Guid otherRadioGuid = new(otherRadioString);
                if (otherRadioGuid != radioGuid)
                {
                    //Build up the radio id path
                    string radioIdPath = PlayerUtils.BuildPath(@"_parent", ((ICollectionItem)statement).UniqueKey + @"_" + CommonUtils.GetUniqueKey(otherRadioGuid));
                    // Siblings share this radio's parent, so each one is reached through _parent.
                    // Its _checked variable is a string, which is why it is compared with "true".
                    string radioIdPath2 = PlayerUtils.BuildPath(radioIdPath, @"_checked");
                    bwActIfThen otherRadioGroup = new(new bwCondition(
                        new bwCompare
                        {
                            ValueA = radioIdPath2,
                            TypeA = eValueType.var,
                            ValueB = @"true",
                            TypeB = eValueType.str,
                            Operator = eCompareOp.eq
                        })
                    );
                    // When a sibling is checked, it is set to "false" and the player's _setstates
                    // group is run with the sibling's path.
                    otherRadioGroup.AddThenAction(new bwActAdjustVar(radioIdPath2, eVarOperator.assign, eValueType.str, @"false"));
                    otherRadioGroup.AddThenAction(new bwActExeActionGroup(PlayerUtils.BuildPath(@"_player", @"_setstates"), eValueType.str, radioIdPath));
                    uncheckGroup.AddAction(otherRadioGroup);
                }
            }

            // The uncheck call is inserted at index 0 of the first release event only, so siblings
            // are cleared before that event's other actions run.
            foreach (bwEvent bwEvent in radioObject.Events)
            {
                if (bwEvent is bwEvtRelease)
                {
                    bwEvent.InsertAction(0, new bwActExeActionGroup(@"_uncheckgroup"));
                    break;
                }
            }
        }

        //Language data.
        if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            // In combined output the tooltip uses the primary language and the alt text also gets
            // a reference covering all languages. In non-localized output the publish language is
            // used. Any other output type keeps the text passed to the constructor.
            tooltip = this.getTooltipForLanguageFunc.Invoke(service.PublishSettings.PrimaryLanguage);
            radioObject.Data.VectorData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide, this.getTooltipForLanguageFunc);
        }
        else if (service.LanguageOutputType == LanguageOutputType.NonLocalized)
        {
            tooltip = this.getTooltipForLanguageFunc.Invoke(service.PublishSettings.Language);
        }

        //Create the tooltip.
        CreateToolTip(service, slide, radioObject);

        // Set after CreateToolTip and copied to every state so the alt text is the same whatever
        // state is shown; AltTextRef is copied only in combined output.
        radioObject.Data.VectorData.AltText = tooltip;
        foreach (bwObjectState objectState in radioObject.States)
        {
            objectState.Data.VectorData.AltText = radioObject.Data.VectorData.AltText;
            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                objectState.Data.VectorData.AltTextRef = radioObject.Data.VectorData.AltTextRef;
            }
        }

        //Accessibility.
        if (radioObject is bwIAccessibility accessibleObject)
        {
            // Gives the object the radio accessibility role when it supports accessibility.
            accessibleObject.AssignAccType(eAccType.radio);
        }

        // The copy is disposed here, so a second GetStageObject call on this instance would read a
        // disposed appearance.
        this.buttonAppearance.Dispose();
        return radioObject;
    }

    /// <summary>
    /// Creates the tooltip for the radio button.
    /// </summary>
    private void CreateToolTip(IPlayerService playerService, bwSlideBase slide,
        bwStageObject radioObject)
    {
        //Tooltip id.
        string id = $"{radioObject.Id}{toolTipIdSuffix}";

        //Set up base format for rendering and starting with text.
        LikertRadioTextBaseFormat textBaseFormat = new LikertRadioTextBaseFormat(playerService.PlayerFrameData.FontName);

        //Create document for measuring.
#pragma warning disable U2U1005 // Do not use UI elements from non-UI code.
        using TextEditor editor = new TextEditor();

        //Get selection.
        ITextRange selection = editor.Control.Document.Selection;
        //Set default formatting.
        selection.Font.Name = textBaseFormat.DefaultFontName;
        //Tooltips are always 10 px, we wont mess with these.
        selection.Font.Size = 10;

        //For localization we take the maximum width, as wel 
        //are sizing the tooltip to the stage, we dont use the 
        //Shape to get the width to measure.
        int maxWidth = 0;

        // In combined output the width is the largest natural width across all published
        // languages, so the single bubble fits the longest translation; otherwise only the current
        // tooltip is measured.
        if (playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            foreach (ILanguage language in playerService.PublishSettings.Languages)
            {
                selection.Text = getTooltipForLanguageFunc.Invoke(language);
                maxWidth = Math.Max(maxWidth, editor.Control.GetNaturalWidth(100));
            }
        }
        else
        {
            selection.Text = tooltip;
            maxWidth = editor.Control.GetNaturalWidth(100);
        }
#pragma warning restore U2U1005 // Do not use UI elements from non-UI code.

        // Example: a natural width of 70 gives a 100 x 20 bubble; combined output adds 18 and 12,
        // giving 118 x 32.
        int width = maxWidth + 30;
        int height = 20;

        if (playerService.PublishSettings.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            width += 18;
            height += 12;
        }

        //Centered above the shape.
        int x = (int)(absoluteBounds.Left + (absoluteBounds.Width / 2) - (width / 2));
        int y = (int)(absoluteBounds.Top + (absoluteBounds.Height / 2) - height - 10);
        // Example: absoluteBounds (200, 300, 20, 20) and a 100 x 20 bubble give x = 200 + 10 - 50
        // = 160 and y = 300 + 10 - 20 - 10 = 280. The bubble's bottom sits 10 px above the radio's
        // vertical center.
        Rectangle tipBounds = new Rectangle(x, y, width, height);

        //Create the tool tip.
        bwVectorShape tip = new bwVectorShape(id, tipBounds.Left, tipBounds.Top, tipBounds.Width, tipBounds.Height, radioObject.Depth + 10000, false)
        {
            FriendlyName = CaptureResources.Resources.Tooltip,
            Data = new bwObjectData()
        };
        // Receives three fills in order: border, inner border, then gradient, each drawn over the
        // last.
        bwVectorData vectorData = new bwVectorData();
        tip.Data.VectorData = vectorData;

        //Simple appearance.
        Color borderColor = Color.FromArgb(248, 206, 47);
        // Fixed colors; the gradient alphas are both 255, so the opacity values computed below are
        // 100.
        Color innerBorderColor = Color.FromArgb(255, 255, 255);
        Color gradient1 = Color.FromArgb(255, 255, 182);
        Color gradient2 = Color.FromArgb(255, 255, 122);

        //Draw path please.
        Rectangle vectorBounds = new Rectangle(0, 0, tipBounds.Width, tipBounds.Height);
        using GraphicsPath path = new GraphicsPath();
        // Using the full height here makes both ends half-circles of diameter equal to the height.
        int triangleHeight = vectorBounds.Height;
        path.AddLine(triangleHeight, 0, vectorBounds.Width - triangleHeight, 0);
        path.AddArc(new Rectangle(vectorBounds.Width - triangleHeight, 0, triangleHeight, vectorBounds.Height), 270, 180);
        int midWidth = vectorBounds.Width / 2;
        // The bottom edge dips into a pointer centered on midWidth. For a 100 x 20 bubble the
        // pointer runs from (55,20) to (50,25) to (45,20), 5 px below the bubble's bounds.
        path.AddLine(vectorBounds.Width - triangleHeight, vectorBounds.Height, midWidth + 5, vectorBounds.Bottom);
        path.AddLine(midWidth + 5, vectorBounds.Bottom, midWidth, vectorBounds.Bottom + 5);
        path.AddLine(midWidth, vectorBounds.Bottom + 5, midWidth - 5, vectorBounds.Bottom);
        path.AddLine(midWidth - 5, vectorBounds.Height, triangleHeight, vectorBounds.Height);
        // The left half-circle joins the bottom edge back to the start of the top line.
        path.AddArc(new Rectangle(0, 0, triangleHeight, vectorBounds.Height), 90, 180);
        path.CloseAllFigures();

        // The outer yellow outline is the full-size path.
        vectorData.StartSolidFill(borderColor);
        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);

        //Inner border.
        RectangleF pathF = new RectangleF(vectorBounds.Location, vectorBounds.Size);
        RectangleF pathF2 = new RectangleF(vectorBounds.Location, vectorBounds.Size);
        // Shrinking by 1 on each side gives the inner scale; for 100 x 20 the scale is 0.98 by
        // 0.9.
        pathF2.Inflate(-1, -1);
        float scaleW = pathF2.Width / pathF.Width;
        float scaleH = pathF2.Height / pathF.Height;
        using Matrix matrix1 = new Matrix(scaleW, 0, 0, scaleH, 0, 0);
        // Translate uses the default Prepend order, so each point maps to ((x + 1) * scaleW, (y +
        // 1) * scaleH).
        matrix1.Translate(1, 1);
        path.Transform(matrix1);
        vectorData.StartSolidFill(innerBorderColor);
        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);

        //Gradient fill.
        pathF = new RectangleF(pathF2.Location, pathF2.Size);
        // The path is already scaled, so this pass scales relative to the shrunk rectangle. For
        // 100 x 20 that is 96/98 by 16/18, and the two scalings combine.
        pathF2.Inflate(-1, -1);
        scaleW = pathF2.Width / pathF.Width;
        scaleH = pathF2.Height / pathF.Height;
        using Matrix matrix2 = new Matrix(scaleW, 0, 0, scaleH, 0, 0);
        matrix2.Translate(1, 1);
        path.Transform(matrix2);
        Rectangle fill = vectorBounds;
        // A vertical (90) linear gradient over the full vector bounds with stops at ratios 0 and
        // 255. Each opacity is the rounded alpha fraction times 100.
        vectorData.StartGradientFill(eGradientType.linear, fill.Left, fill.Top, fill.Width, fill.Height, 90, new[] { gradient1.ToRgb(), gradient2.ToRgb() }, new[] { (int)Math.Round(gradient1.A / 255f) * 100, (int)Math.Round(gradient2.A / 255f) * 100 }, new[] { 0, 255 });
        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);

        //Text rect.
        Rectangle textrect = new Rectangle(0, 0, tipBounds.Width, tipBounds.Height);

        //Insert the text into the player shape.
        bwTextData textData = tip.AddTextData(id, string.Empty, (textId, linkId, translationUnitId) => new bwTextData(textId, linkId, translationUnitId));
        // Text gets its own vector data, separate from the bubble's drawing.
        textData.VectorText = new bwVectorData();
        // Registers the text id in the shape's vector data at the origin.
        vectorData.AddText(textData.Id, 0, 0); //We add to indicate text is supported.
        // Equal to the text rectangle's height, so YPos below works out to 0.
        int textVerticalOffset = vectorBounds.Height;
        using TextPane editor2 = TextPane.CreateTextProvider(textrect, tooltip, textBaseFormat.DefaultFontName, textBaseFormat.DefaultFontSize, textBaseFormat.DefaultForeColor.Color, textBaseFormat.DefaultFontStyle, textBaseFormat.DefaultTextAlign, Zaldaren.Enums.VerticalAlign.Middle, false);
        // Adds the rendered tooltip text under the tooltip id, using the black, regular 10 px
        // defaults of the format class.
        playerService.AddText(editor2, id, id, textData);

        // In combined output the text is also published as variable text: RTF for the primary
        // language, plus an HTML5 reference built by calling the same conversion per language.
        if (playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            //Done after text so it knows the friendly name.
            using Drawing.Text.GdiFont font = new Drawing.Text.GdiFont(textBaseFormat.DefaultFontName, textBaseFormat.DefaultFontSize, FontStyle.Regular);
            string rtf = Answer.GetRTF(tooltip, font, textBaseFormat.DefaultForeColor.Color, false, false);
            textData.VarTextData = radioShape.GetTextForPublish(playerService, rtf, id, textrect.Width, radioShape.DocumentScaleFactor, textBaseFormat, textrect);

            textData.UseDeviceFont = false;//Normally used for rendering in swf as they dont have embedded fonts.
            textData.XPos = 0;
            // Always (h - h) / 2 = 0, since textVerticalOffset was set to the rectangle height.
            textData.YPos = (textrect.Height - textVerticalOffset) / 2;
            textData.Width = textrect.Width;
            textData.Height = textrect.Height;
            // The accessibility offsets match the text position.
            textData.XAccOffset = textData.XPos;
            textData.YAccOffset = textData.YPos;
            textData.Type = TextType.plaintext;
            textData.VAlign = eVAlign.center;

            // Need to set the language refs
            textData.VarTextRef = LanguageReferenceHelper.CreateLanguageHtml5TextReference(playerService, slide.Slide, language => radioShape.GetTextForPublish(playerService, Answer.GetRTF(getTooltipForLanguageFunc.Invoke(language), font, textBaseFormat.DefaultForeColor.Color, false, false), id, textrect.Width, radioShape.DocumentScaleFactor, textBaseFormat, textrect).AsLanguageStringValue);
        }

        //Build up the path to the tool tip.
        string path1 = PlayerUtils.BuildPath(@"_parent", @"_parent", id);

        //Find the extra behaviour(Mouse rollover/rollout and show/hide animation).
        bwEvtRollover tooltipRollover = new bwEvtRollover();
        // The tooltip is added to the slide, not to the radio, so events on the radio reach it two
        // levels up. It fades in over 200 ms.
        bwActShow tooltipShow = PlayerUtils.GetShowAction(path1, ShapeAnimations.AddEntranceAnimation(tip, @"Entrance", ShapeAnimation.Fade, TimeSpan.FromMilliseconds(200), new Size(slide.Width, slide.Height)));
        tooltipRollover.AddAction(tooltipShow);

        //If we are in a interaction container we need to adjust the position to the current scroll position.
        float yscrollposition = 0;
        // Inside an interaction container the target Y is shifted by the negated scroll Y. For
        // example, a scroll Y of -40 moves the tooltip down 40.
        if (GetParentContainer is IInteractionBaseShape interactionContainer)
        {
            float scrollmultiplier = -1;
            yscrollposition = scrollmultiplier * interactionContainer.AutoScrollPosition.Y;
        }
        //We need to set the tooltip position.
        bwActMoveTo tooltipMoveTo = new bwActMoveTo()
        {
            //What are we moving.
            ObjectRef = new bwValueRef(eValueType.str, path1),
            //Absolute position of final target.
            XPos = new bwValueRef(eValueType.num, tip.XPos.ToString()),
            YPos = new bwValueRef(eValueType.num, (tip.YPos + yscrollposition).ToString()),

            //Offset from the target, used for wobble effects. We dont want to use this.
            YOffset = new bwValueRef(eValueType.property, PlayerUtils.BuildPath(@"_parent", @"Position")),
            XOffset = new bwValueRef(eValueType.num, "0"),
            AddXOffset = false,
            AddYOffset = false
        };
        // The rollover event shows the tooltip and then moves it to its stored position, adjusted
        // for scroll.
        tooltipRollover.AddAction(tooltipMoveTo);

        //Add it to the radio.
        radioObject.AddEvent(tooltipRollover);

        //So please do the mouse away behaviour now.
        bwEvtRollout tooltipRollout = new bwEvtRollout();
        // Rolling out hides the tooltip with a 200 ms fade exit animation on the same shape.
        bwActHide tooltipHide = PlayerUtils.GetHideAction(path1, ShapeAnimations.AddExitAnimation(tip, @"Exit", ShapeAnimation.Fade, TimeSpan.FromMilliseconds(200), new Size(slide.Width, slide.Height)));
        tooltipRollout.AddAction(tooltipHide);

        //Add it to the radio
        radioObject.AddEvent(tooltipRollout);

        //Add to the slide
        slide.AddObject(tip);
    }

    /// <inheritdoc />
    public IPlayerContainer GetParentContainer => statement.GetPlayerContainer;

    /// <inheritdoc />
    public void AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        // Builds the statement's key relative to the timeline plus "_" and the radio guid key, the
        // same suffix pattern as the stage object id.
        string path = statement.Slide.GetRelativeKey(statement, timeLine) + @"_" + CommonUtils.GetUniqueKey(radioGuid);
        // The radio is shown at the statement's start time with no animation name.
        timeLine.AddAction(statement.StartTime, PlayerUtils.GetShowAction(path, string.Empty));
    }

    /// <inheritdoc />
    void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
    {
        //Managed by group.
    }

    /// <inheritdoc />
    public void OnWrite(IPlayerService service, bwStageObject stageObj)
    {
        // Nothing to do
    }

    /// <summary>
    /// Fixed text defaults for the tooltip; only the font name varies, taken from the player frame
    /// data.
    /// </summary>
    private sealed class LikertRadioTextBaseFormat : ITextBaseFormat
    {
        public LikertRadioTextBaseFormat(string fontName)
        {
            DefaultFontName = fontName;
        }

        /// <summary>
        /// The values never change, so subscriptions are ignored.
        /// </summary>
        event EventHandler ITextBaseFormat.Changed
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Major and minor fonts are both the player font.
        /// </summary>
        public string MajorFontName => DefaultFontName;

        public string MinorFontName => DefaultFontName;

        /// <summary>
        /// There is no style or theme factory, so only the explicit defaults apply.
        /// </summary>
        public ITextStyleRef? DefaultTextStyle => null;

        public IThemeTextStyleFactory? ThemeTextStyleFactory => null;

        public string DefaultFontName { get; }
        /// <summary>
        /// Matches the size 10 used when measuring the tooltip width in CreateToolTip.
        /// </summary>
        public float DefaultFontSize => 10;

        public TextColor DefaultForeColor => System.Drawing.Color.Black;

        public Color DefaultLinkColor => System.Drawing.Color.Empty;

        public FontStyle DefaultFontStyle => FontStyle.Regular;

        public bool DefaultSmallCaps => false;

        public bool DefaultAllCaps => false;

        public TextAlign DefaultTextAlign => TextAlign.Left;

        public bool DefaultTextShadow => false;

        public float DefaultLineSpacing => 0;

        public LineSpacingRule DefaultLineSpacingRule => LineSpacingRule.Multiple;

        public float DefaultFirstLineMargin => 0;

        public float DefaultLeadingMargin => 0;

        public float DefaultSpacingBefore => 0;

        public float DefaultSpacingAfter => 0;

        /// <summary>
        /// Returns the color held by the text color, with no theme lookup.
        /// </summary>
        public System.Drawing.Color GetColor(TextColor textColor) => textColor.Color;
    }
}
