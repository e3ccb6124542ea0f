/*
 * Models a radio-button shape with a style setting and a second appearance for the button part,
 * registered under the "RadioButton" key. That appearance is kept apart from the shape's own
 * appearance. Layout values such as margins, minimum size and the radio's left offset depend on
 * the style, the OldIndent flag and right-to-left mode. Style and button-appearance reads are
 * routed through shape states, so a state shape or a shape with states reads the owning or
 * default-state radio rather than its own field. Both fields are saved in XML and binary form.
 * After cloning or deserializing, InitializeAfterClone rebinds the appearance callback, and the
 * nested callback forwards to the owning shape.
 */
namespace Zaldaren.Design.Shapes.Simple.Buttons;

using Zaldaren.History;
using Zaldaren.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Resources;

using Zaldaren.Timeline.Model;
using Zaldaren.Drawing;
using Zaldaren.Design.Ai;
using Properties;
using Publish.Player;
using Undo;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;

/// <summary>
/// On top of the base checked-button data it holds _style and buttonappearance, and the copy
/// constructor, XML writer and binary writer each carry both.
/// </summary>
[Serializable]
public class RadioButtonShape : CheckedButtonBase, IRadioButtonShape, IButtonAppearanceWithStyle<RadioButtonStyle>, ISerializable
{
    /// <summary>
    /// Local name of the XML element, returned by the XName override.
    /// </summary>
    public const string LocalName = "radio";
    /// <summary>
    /// Key prefixes; the full keys get a style suffix from GetKeyNameFromStyle, and lookups compare
    /// by ordinal StartsWith so suffixed keys still match.
    /// </summary>
    public const string RadioBackgroundKeyName = "RadioBackground";
    public const string RadioButtonKeyName = "RadioButton";

    /// <summary>
    /// Stored style, read directly only by serialization and as the last fallback of the Style
    /// getter.
    /// </summary>
    RadioButtonStyle _style = RadioButtonStyle.Style1;
    /// <summary>
    /// Button-part appearance; it is created by Initialize, the copy constructor and
    /// InitializeAfterClone, and set to null by ReadXElement when no btnBg element exists.
    /// </summary>
    IAppearance buttonappearance;

    #region Constructors

    /// <summary>
    /// Leaves buttonappearance null until Initialize or InitializeAfterClone creates it.
    /// </summary>
    public RadioButtonShape()
    {
    }

    /// <summary>
    /// Clones the other shape's button appearance with the same copy options, then
    /// InitializeAfterClone rebinds its callback to this shape and registers it as a child
    /// appearance.
    /// </summary>
    public RadioButtonShape(RadioButtonShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        _style = other.Style;
        buttonappearance = ObjectCloner.CloneMember(other.buttonappearance, copyOptions);
        InitializeAfterClone();
    }

    public RadioButtonShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    #endregion Constructors

    protected override XName XName => LocalName;

    public override Size DefaultSize => new(200, 43);

    public override bool ShowUICues => true;

    /// <summary>
    /// In right-to-left mode left and right are swapped, e.g. left 30 and right 5 become left 5 and
    /// right 30, so the radio space moves to the other side.
    /// </summary>
    public override IMargins GetMargins(RectangleF bounds)
    {
        var margins = base.GetMargins(bounds);

        // swap sides for RTL
        if (RightToLeft)
        {
            margins = new Margins(margins.Right, margins.Left, margins.Top, margins.Bottom);
        }
        return margins;
    }

    /// <summary>
    /// Swaps the left and right text margin properties for right-to-left and keeps base behaviour
    /// otherwise.
    /// </summary>
    public override IMargins GetTextMargins()
    {
        if (RightToLeft)
        {
            return new Margins(TextMarginRight, TextMarginLeft, TextMarginTop, TextMarginBottom);
        }
        return base.GetTextMargins();
    }

    /// <summary>
    /// Width is fixed at 61; height is a per-style base plus the top and bottom text margins, e.g.
    /// Style2 with margins 5 and 5 gives 31 + 10 = 41, and unlisted styles fall back to 43.
    /// </summary>
    public override Size MinimumSize
    {
        get
        {
            var vm = TextMarginTop + TextMarginBottom;

            var min = 43; // default
            switch (Style)
            {
                case RadioButtonStyle.Style1:
                    min = 27;
                    break;

                case RadioButtonStyle.Style2:
                    min = 31;
                    break;

                case RadioButtonStyle.Style3:
                    min = 31;
                    break;

                case RadioButtonStyle.Style4:
                    min = 15;
                    break;
            }

            min += vm;

            return new Size(61, min);
        }
    }

    /// <summary>
    /// Export is never suppressed for this shape, whatever state is passed.
    /// </summary>
    protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject,
        IShapeStateInfo shapeState)
    {
        return true;
    }

    /// <summary>
    /// Copies GroupId onto the exported stage object as its radio group.
    /// </summary>
    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);

        args.StageObject.RadioGroup = GroupId;
    }

    /// <summary>
    /// Shapes that belong to a state cannot be copied.
    /// </summary>
    public override bool CanCopy => !IsStateShape;

    /// <summary>
    /// Horizontal offset of the radio; OldIndent uses fixed values, otherwise the value depends on
    /// the radio size for the current style and the shape's smaller side.
    /// </summary>
    public virtual int RadioLeftMargin
    {
        get
        {
            const int defaultMargin = 23;

            if (OldIndent)
            {
                // Fixed legacy offsets: 24, or 30 for Style4.
                var margin = 24;
                if (Style == RadioButtonStyle.Style4)
                {
                    margin = 30;
                }
                if (RightToLeft)
                {
                    // In right-to-left mode the offset is measured from the right edge, e.g.
                    // VisibleWidth 200 and margin 24 give 176.
                    margin = (int)(VisibleWidth - margin);
                }
                return margin;
            }

            var radioSize = RadioButtonShapeRenderer.GetRadioSize(Style, (int)Math.Min(Width, Height));

            var newMargin = defaultMargin;
            // Centers the radio on the 23-pixel default with integer division, e.g. a radio size
            // of 14 gives 23 - 7 = 16.
            newMargin -= radioSize / 2;

            if (RightToLeft)
            {
                newMargin = (int)(VisibleWidth - newMargin);
            }

            return newMargin;
        }
    }

    public override bool CanChangeShapeType => false;

    protected override IMargins GetDefaultMargins()
    {
        // Legacy indent adds 18 pixels to the left margin on top of the radio width and alignment
        // adjustment.
        var indent = OldIndent ? 18 : 0;

        return new Margins(
            bwMargins.RADIO_WIDTH + bwMargins.RADIO_ALIGN_ADJUST + indent,
            bwMargins.RADIO_MARGIN_RIGHT,
            bwMargins.RADIO_MARGIN_TOP,
            bwMargins.RADIO_MARGIN_BOTTOM);
    }

    /// <summary>
    /// Left and right come from the base margins, but top and bottom are replaced by one value per
    /// style: 7 for Styles 1 to 3 and 0 for Style4. An unlisted style copies the base top into
    /// both, so the base bottom is not used.
    /// </summary>
    public override IMargins Margins
    {
        get
        {
            var margins = base.Margins;

            var topBottom = margins.Top;
            switch (Style)
            {
                case RadioButtonStyle.Style1:
                    topBottom = 7;
                    break;

                case RadioButtonStyle.Style2:
                    topBottom = 7;
                    break;

                case RadioButtonStyle.Style3:
                    topBottom = 7;
                    break;

                case RadioButtonStyle.Style4:
                    topBottom = 0;
                    break;
            }

            return new Margins(margins.Left, margins.Right, topBottom, topBottom);
        }
        set
        {
            // The setter stores the value unchanged, so a later read may return different top and
            // bottom values from the ones written.
            base.Margins = value;
        }
    }

    public override bool ShouldApplyTransparentFill(VectorDataArgs e)
    {
        return true;
    }

    public override bool DefaultWrapText => false;

    #region IRadioButtonShape Members

    /// <summary>
    /// Resolution order: a live-preview quick style mapped back to a style, then the style of the
    /// radio that owns this state shape, then _style.
    /// </summary>
    public RadioButtonStyle Style
    {
        get
        {
            if (LivePreviewing && ButtonAppearance.QuickStyle != null)
            {
                return RadioButtonShapeRenderer.QuickStyleToRadioStyle(ButtonAppearance.QuickStyle);
            }

            if (Slide is IShapeState { Shape: IRadioButtonShape radio })
            {
                return radio.Style;
            }

            return _style;
        }
        set
        {
            // State shapes forward writes to the owning radio, so only the owner's _style changes;
            // an unchanged value does nothing.
            if (Slide is IShapeState { Shape: IRadioButtonShape radio })
            {
                radio.Style = value;
            }
            else if (_style != value)
            {
                // History is recorded before _style changes so the old value can be restored.
                AddHistory(Resources.Style);
                _style = value;
                InvalidateStates();
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// A null appearance yields 0 rather than null.
    /// </summary>
    public override float? StrokeWidth => Appearance?.StrokeWidthInPixels ?? 0;

    #endregion IRadioButtonShape Members

    #region Overrides

    /// <summary>
    /// Forwards to the owning radio when this is a state shape, then marks each state's default
    /// shape dirty so it redraws.
    /// </summary>
    public void InvalidateStates()
    {
        if (Slide is IShapeState { Shape: IRadioButtonShape radio })
        {
            radio.InvalidateStates();
        }
        if (HasStates)
        {
            foreach (var state in States)
            {
                state.DefaultShape?.MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Resets the private button appearance of every state shape except the default state's, which
    /// stays as the reference the others fall back to.
    /// </summary>
    public void ResetStates()
    {
        if (!HasStates)
        {
            return;
        }

        foreach (var t in States)
        {
            if (t.IsDefault)
            {
                continue;
            }

            if (t.DefaultShape is IRadioButtonShape radio)
            {
                ((IButtonAppearance)radio).PrivateButtonAppearance.Reset();
                ((IShape)radio).MakeDirty(true);
            }
        }
    }

    public override void OnBeginLivePreview()
    {
        base.OnBeginLivePreview();
        // Forwards the start to the button appearance, whose QuickStyle the Style getter reads
        // while previewing.
        ButtonAppearance.BeginLivePreview();
    }

    public override void OnEndLivePreview()
    {
        var a = ButtonAppearance;

        //stop preview first to apply the quickstyle
        a.EndLivePreview();

        base.OnEndLivePreview();
    }

    public override string DefaultText => "";

    protected override Autofit LegacyDefaultAutofit => Autofit.None;

    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    /// <summary>
    /// Background keys get no fill and a solid line; button keys get the quick style that matches
    /// the current style; any other key gets the appearance unchanged.
    /// </summary>
    protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
    {
        var a = AppearanceCreator.Create(null);

        var cat = key.ToString();

        if (cat.StartsWith(RadioBackgroundKeyName, StringComparison.Ordinal))
        {
            a.FillType = FillType.None;
            a.LineType = LineType.Solid;
        }
        else if (cat.StartsWith(RadioButtonKeyName, StringComparison.Ordinal))
        {
            a.QuickStyle = GetQuickStyleFromRadioStyle(Style);
        }

        return a;
    }

    #endregion Overrides

    /// <summary>
    /// Loads the quick-style collection on each call; Style1 Accent1 is also the result for
    /// unlisted styles.
    /// </summary>
    public static IQuickStyle GetQuickStyleFromRadioStyle(RadioButtonStyle radioStyle)
    {
        var quickStyles = QuickStyles.Load();

        //style1 is the default
        var q = quickStyles[QuickStyles.RadioStyle1Accent1];

        switch (radioStyle)
        {
            case RadioButtonStyle.Style1:
                q = quickStyles[QuickStyles.RadioStyle1Accent1];
                break;

            case RadioButtonStyle.Style2:
                q = quickStyles[QuickStyles.RadioStyle2Accent1];
                break;

            case RadioButtonStyle.Style3:
                q = quickStyles[QuickStyles.RadioStyle3Custom2];
                break;

            case RadioButtonStyle.Style4:
                q = quickStyles[QuickStyles.RadioStyle4Custom2];
                break;
        }

        return q;
    }

    /// <summary>
    /// Unlisted styles return keyName unchanged.
    /// </summary>
    public static string GetKeyNameFromStyle(string keyName, RadioButtonStyle radioStyle)
    {
        // Example: "RadioButton" with Style3 gives "RadioButtonStyle3".
        switch (radioStyle)
        {
            case RadioButtonStyle.Style1:
                return keyName + "Style1";

            case RadioButtonStyle.Style2:
                return keyName + "Style2";

            case RadioButtonStyle.Style3:
                return keyName + "Style3";

            case RadioButtonStyle.Style4:
                return keyName + "Style4";
        }

        return keyName;
    }

    /// <summary>
    /// Returns the background key first, then the button key, both suffixed with the current style.
    /// </summary>
    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        return
            [
                GetKeyNameFromStyle(RadioBackgroundKeyName, Style),
                GetKeyNameFromStyle(RadioButtonKeyName, Style),
            ];
    }

    /// <summary>
    /// Button keys resolve to the default state's radio: through the owning shape when this is a
    /// state shape, else through this shape's own states, else ButtonAppearance; other keys go to
    /// the base.
    /// </summary>
    protected override IAppearance GetAppearanceFromKey(object key)
    {
        if (key.ToString().StartsWith(RadioButtonKeyName, StringComparison.Ordinal))
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState { Shape.States.Default.DefaultShape: IRadioButtonShape radio })
                {
                    return ((IButtonAppearance)radio).PrivateButtonAppearance;
                }
            }

            if (HasStates && States.Default.DefaultShape is IRadioButtonShape radio1)
            {
                return ((IButtonAppearance)radio1).PrivateButtonAppearance;
            }

            return ButtonAppearance;
        }
        return (base.GetAppearanceFromKey(key));
    }

    public override IAppearance GetDefaultShapeAppearance(object key)
    {
        // Each call also stores the current style as the project's default radio style, whatever
        // the key.
        Project.DefaultRadioStyle = Style;

        if (key.ToString().StartsWith(RadioButtonKeyName, StringComparison.Ordinal))
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState { Shape.States.Default.DefaultShape: IRadioButtonShape radio })
                {
                    return ((IButtonAppearance)radio).PrivateButtonAppearance;
                }
            }

            if (HasStates && States.Default.DefaultShape is IRadioButtonShape radio1)
            {
                return ((IButtonAppearance)radio1).PrivateButtonAppearance;
            }

            return ButtonAppearance;
        }
        return (base.GetDefaultShapeAppearance(key));
    }

    /// <summary>
    /// Reads and writes the button appearance's fore color; writing invalidates states so state
    /// shapes redraw.
    /// </summary>
    public ThemeColor RadioColor
    {
        get => ButtonAppearance.ForeColor;
        set
        {
            ButtonAppearance.ForeColor = value;
            InvalidateStates();
        }
    }

    #region IButtonAppearanceWithStyle

    /// <summary>
    /// Returns the raw field without the state routing of ButtonAppearance; other shapes cast to
    /// IButtonAppearance to reach each other's own appearance this way.
    /// </summary>
    IAppearance IButtonAppearance.PrivateButtonAppearance => buttonappearance;

    /// <summary>
    /// The editing-context state returns its own field. A state shape, or any shape in a project
    /// with shape states, returns the appearance of the editing context's shape. Otherwise it uses
    /// the default state's radio, and last its own field.
    /// </summary>
    public IAppearance ButtonAppearance
    {
        get
        {
            //the editing context state works for the slides and properties dialog
            if (this == EditingContextState)
            {
                return buttonappearance;
            }

            //handle shape states as well
            if (IsStateShape || Project.Supports(ProjectFeature.ShapeStates))
            {
                if (EditingContextState.ShapeOnState is IRadioButtonShape radio)
                {
                    return ((IButtonAppearance)radio).PrivateButtonAppearance;
                }
            }

            if (HasStates && States.Default.DefaultShape != null)
            {
                if (States.Default.DefaultShape is IRadioButtonShape d)
                {
                    return ((IButtonAppearance)d).PrivateButtonAppearance;
                }
            }

            return buttonappearance;
        }
    }

    public virtual IAppearance GetButtonAppearanceFromPaintState(PaintState pstate)
    {
        var a = ButtonAppearance;

        // The bitmask test matches any paint state that includes HotLight; in that case the
        // default state's shape supplies the appearance.
        if ((pstate & PaintState.HotLight) == PaintState.HotLight && HasStates)
        {
            if (GetDefaultState().ShapeOnState is IRadioButtonShape d)
            {
                return d.ButtonAppearance;
            }
        }
        return a;
    }

    #endregion IButtonAppearanceWithStyle

    /// <summary>
    /// After the base copies the painter state, the button appearance is deep-cloned from the
    /// painter's shape when it is a radio.
    /// </summary>
    public override void SetPainterState(PainterState pstate)
    {
        base.SetPainterState(pstate);

        if (pstate.Shape is IRadioButtonShape radio)
        {
            CopyButtonAppearance(radio);
        }
    }

    #region ShapeState

    public override IShapeState CreateShapeStateInstance(string stateName)
    {
        return new RadioButtonShapeState(this, stateName);
    }

    public override IShapeState CreateShapeStateInstance(XElement xElement, IXContext xContext)
    {
        return new RadioButtonShapeState(xElement, xContext);
    }

    /// <summary>
    /// A deep clone keeps the two shapes from sharing one appearance, and the new callback sends
    /// change notifications to this shape.
    /// </summary>
    public void CopyButtonAppearance(IRadioButtonShape radio)
    {
        buttonappearance = ((IButtonAppearance)radio).PrivateButtonAppearance.DeepClone();
        buttonappearance.Callback = new ButtonAppearanceCallback(this);
    }

    /// <summary>
    /// Finds or creates the Hover, Down, Disabled and Selected states, resets each state's
    /// appearance and its shape's button appearance, then gives Hover a special look. The editing
    /// context is then set back to the default state.
    /// </summary>
    public override void SetDefaultShapeAppearance()
    {
        var q = QuickStyles.Load();

        var ss = States;
        var def = ss.Default;

        var states = ss.AsReadOnly();

        #region MouseOver State

        // The name match ignores case, so an existing "hover" state is reused instead of adding a
        // second one.
        var state = states.FirstOrDefault(state => state.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase))
            ?? ss.Add("Hover");

        state.Appearance.Reset();
        state.Appearance.FillType = FillType.Solid;
        // Hover gets a solid Accent4 fill with tint parameter 25000 and an Accent4 glow on the
        // button part.
        state.Appearance.SolidFill.Color = ThemeColor.FromTheme(ThemeColorType.Accent4, 25000);

        // The state's shape has its own button appearance, separate from the state's appearance
        // set above.
        var button = (IButtonAppearance)(((IShapeStateInfo)state).ShapeOnState as IRadioButtonShape);

        button.ButtonAppearance.Reset();
        button.ButtonAppearance.GlowType = GlowType.Accent4_11px;

        #endregion MouseOver State

        #region Press State

        state = states.FirstOrDefault(state => state.Name.Equals("Down", StringComparison.OrdinalIgnoreCase))
            ?? ss.Add("Down");

        state.Appearance.Reset();

        button = (IButtonAppearance)(((IShapeStateInfo)state).ShapeOnState as IRadioButtonShape);
        button.ButtonAppearance.Reset();

        #endregion Press State

        #region Disabled State

        state = states.FirstOrDefault(state => state.Name.Equals("Disabled", StringComparison.OrdinalIgnoreCase))
            ?? ss.Add("Disabled");

        state.Appearance.Reset();

        button = (IButtonAppearance)(state.ShapeOnState as IRadioButtonShape);
        button.ButtonAppearance.Reset();

        #endregion Disabled State

        #region Selected State

        state = states.FirstOrDefault(state => state.Name.Equals("Selected", StringComparison.OrdinalIgnoreCase))
            ?? ss.Add("Selected");

        state.Appearance.Reset();

        button = (IButtonAppearance)(state.ShapeOnState as IRadioButtonShape);
        button.ButtonAppearance.Reset();

        #endregion Selected State

        base.SetDefaultShapeAppearance();

        // Put back last so later ButtonAppearance reads start from the default state.
        EditingContextState = ss.Default as IShapeStateInfo;
    }

    #endregion ShapeState

    public override bool CanHyperlink => false;

    public override string HotLinkId => string.Empty;

    public override eAccType DefaultAccType => eAccType.radio;

    public override void AssignAccessibility(bwIAccessibility accObj)
    {
        base.AssignAccessibility(accObj);

        // Accessibility tools get "onrelease" as the default action.
        accObj.AssignDefaultAction("onrelease");
    }

    protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
    {
        var data = base.CreateObjectDataInstance(e);
        if (data != null)
        {
            // Clears the hotlink id, matching CanHyperlink false and the empty HotLinkId.
            data.HotlinkId = string.Empty;
        }
        return data;
    }

    public override void Initialize(ISlideBase slide)
    {
        // The button appearance exists before base.Initialize runs, and is registered as a child
        // appearance only at the end.
        buttonappearance = AppearanceCreator.Create(new ButtonAppearanceCallback(this));

        base.Initialize(slide);

        name = DefaultTypeName;

        // An empty GroupId takes the group of the first radio on the slide that has one, so new
        // radios join that group; with no such radio or no slide it uses the default group id.
        if (string.IsNullOrEmpty(GroupId))
        {
            var groupId = Shape.DefaultGroupID;

            var checkBox = slide?.Shapes.Find(shape => shape is IRadioButtonShape && !string.IsNullOrEmpty(shape.GroupId));
            if (checkBox != null && !string.IsNullOrEmpty(checkBox.GroupId))
            {
                groupId = checkBox.GroupId;
            }

            GroupId = groupId;
        }

        InternalAppearance.AddChildAppearance(RadioButtonKeyName, buttonappearance);
    }

    public override string PluralTriggerDescription => Resources.TheRadioButtons;

    protected override string DefaultTypeName => Resources.RadioButton;

    protected override StockImages TimeLayerIconType => StockImages.ResourceRadio;

    public override ShapeGroup ShapeGroup => ShapeGroup.Button;

    protected override System.Type LayerType => typeof(RadioButtonShapeLayer);

    public override ShapeRendererType ShapeRendererType => ShapeRendererType.RadioButton;

    #region XML serialization methods

    protected override string GetInitialStateToPersist(StreamingContext context)
    {
        // see the comments of Shape.GetInitialStateToPersist
        if ((context.State & StreamingContextStates.Clone) > 0 && context.Context is IShapeClipboardData)
        {
            // A clone made for the clipboard records "Normal" as its initial state instead of the
            // base choice.
            return "Normal";
        }
        return base.GetInitialStateToPersist(context);
    }

    protected override void UpgradeText()
    {
        base.UpgradeText();
        // After the text upgrade, margins are reset to the style's defaults through the Margins
        // setter.
        this.Margins = GetDefaultMargins();
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        // A null button appearance adds null content, which XElement.Add ignores, so no btnBg
        // element is written.
        xelement.Add(
            EnumValue.ToXAttribute("style", _style),
            buttonappearance?.CreateXElement(writer, "btnBg")
        );

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        _style = xelement.Attribute<RadioButtonStyle>("style");

        // A missing btnBg element leaves the field null.
        buttonappearance = !xelement.HasElement("btnBg")
            ? null
            : AppearanceCreator.Create(xelement.Element("btnBg"), context);
    }

    #endregion XML serialization methods

    #region Binary Serialization

    /// <summary>
    /// Fields are filled entry by entry through SetObjectData, and OnDeserialization then completes
    /// setup.
    /// </summary>
    protected RadioButtonShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("style", _style);
        info.AddValue("buttonappearance", buttonappearance);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        object o;

        // Each entry is matched by name; a null value falls through to the base handler.
        if ((o = Serialization.GetValue(entry, "style")) != null)
        {
            _style = (RadioButtonStyle)o;
            return true;
        }
        if ((o = Serialization.GetValue(entry, "buttonappearance")) != null)
        {
            buttonappearance = (IAppearance)o;
            return true;
        }

        return base.SetObjectData(entry, c, context);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // Ensures a button appearance exists and is bound to this shape once the object graph is
        // complete.
        InitializeAfterClone();
    }

    private void InitializeAfterClone()
    {
        if (buttonappearance == null)
        {
            buttonappearance = AppearanceCreator.Create(new ButtonAppearanceCallback(this));
        }
        // A cloned or deserialized appearance may keep a callback bound to another shape, so it
        // is always bound to this shape.
        buttonappearance.Callback = new ButtonAppearanceCallback(this);

        // Registers the appearance as the child under the RadioButton key.
        InternalAppearance.AddChildAppearance(RadioButtonKeyName, buttonappearance);
    }

    #endregion Binary Serialization

    #region IAssetUser Members

    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        base.ReplaceAsset(replacementAssetInfo);

        ((IAssetUser)buttonappearance)?.ReplaceAsset(replacementAssetInfo);
    }

    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);

        ((IAssetUser)buttonappearance)?.AddAssetReference(calculator);
    }

    #endregion IAssetUser Members

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        // The field is nulled after disposal, so later null checks such as the asset methods skip
        // it.
        if (buttonappearance != null)
        {
            buttonappearance.Dispose();
            buttonappearance = null;
        }
    }

    #region ButtonAppearanceCallback Class

    /// <summary>
    /// Forwards undo, assets, theme, slide and change events to the owning shape; the pen alignment
    /// is fixed at outset and cap types pass through unchanged.
    /// </summary>
    public sealed class ButtonAppearanceCallback : IAppearanceCallback
    {
        private readonly IAppearanceCallback button;

        public ButtonAppearanceCallback(IAppearanceCallback button)
        {
            this.button = button;
        }

        #region IAppearanceCallback Members

        IUndoManager IAppearanceCallback.UndoManager => button.UndoManager;

        IAssets IAppearanceCallback.Assets => button.Assets;

        /// <summary>
        /// Only a shape that is the default shape of a shape-state slide gets a default. The
        /// default state uses the parent radio's appearance. Other states use the default state's
        /// radio, or the parent when that shape is not a radio.
        /// </summary>
        IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            if (((IShape)this.button).Slide is not IShapeState state || state.DefaultShape != (IShape)button)
            {
                return null;
            }

            if (state.IsDefault)
            {
                //return default system style appearance
                return ((IButtonAppearance)(state.Shape as IRadioButtonShape))?.PrivateButtonAppearance;
            }
            else if (state.ShapeStates != null)
            {
                if (state.ShapeStates.Default.DefaultShape is not IRadioButtonShape radio)
                {
                    return ((IButtonAppearance)(state.Shape as IRadioButtonShape)).PrivateButtonAppearance;
                }
                else
                {
                    //otherwise return the appearance of the default state
                    return ((IButtonAppearance)radio).PrivateButtonAppearance;
                }
            }

            return null;
        }

        IAppearance IAppearanceCallback.SlideAppearance => button.SlideAppearance;

        Size IAppearanceCallback.SlideSize => button.SlideSize;

        IThemeColors IAppearanceCallback.ThemeColors => button.ThemeColors;

        ThemeColorScheme IAppearanceCallback.ColorScheme => button.ColorScheme;

        PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Outset;

        bool IAppearanceCallback.IsShapeStateAppearance => button.IsShapeStateAppearance;

        public ISlideBase Slide => button.Slide;

        CapType IAppearanceCallback.GetCapType(CapType capType)
        {
            return capType;
        }

        /// <summary>
        /// Fill effects are allowed only as SolidFill, GradientFill, LinearGradient or plain Fill.
        /// Outline effects are allowed when all LineWidth bits are set or the effect is plain
        /// Outline. A value with fill bits never reaches the outline check.
        /// </summary>
        bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
        {
            if ((effect & VisualEffect.Fill) != 0)
            {
                switch (effect)
                {
                    case VisualEffect.SolidFill:
                    case VisualEffect.GradientFill:
                    case VisualEffect.LinearGradient:
                    case VisualEffect.Fill:
                        return true;
                }
            }
            else if ((effect & VisualEffect.Outline) != 0)
            {
                if ((effect & VisualEffect.LineWidth) == VisualEffect.LineWidth)
                {
                    return true;
                }
                if (effect == VisualEffect.Outline)
                {
                    return true;
                }
            }
            return false;
        }

        void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
        {
            button.OnAppearanceChanging(e);
        }

        void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
            button.OnAppearanceChanged(e);
        }

        #endregion IAppearanceCallback Members
    }

    #endregion ButtonAppearanceCallback Class
}
