using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using static Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// Define a class that represents <see cref="CheckBoxShape" />.
    /// </summary>
    [Serializable]
    public sealed class CheckBoxShape
        : CheckedButtonBase
            , ISerializable
            , ICheckBoxShape
    {
        #region Constants

        /// <summary>
        /// Defines the LocalName for this object.
        /// </summary>
        public const string LocalName = "checkBox";

        /// <summary>
        /// The CheckBackground key name.
        /// </summary>
        public const string CheckBackgroundKeyName = "CheckBackground";

        /// <summary>
        /// The CheckBox key name.
        /// </summary>
        public const string CheckBoxKeyName = "CheckBox";

        #endregion Constants

        #region Fields

        private IAppearance buttonappearance;

        #endregion Fields

        #region Xml

        /// <summary>
        /// Gets the XName to use when creating the XElement for this object.
        /// </summary>
        protected override XName XName
        {
            get
            {
                return LocalName;
            }
        }

        #endregion Xml

        #region Sizing

        /// <summary>
        /// Gets the default size of the IShape.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                return new Size(200, 43);
            }
        }

        /// <summary>
        /// Gets the minimum size for this button.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                // The text margins are added on top of the per-style box height, so for Style3
                // with top and bottom margins of 7 each the minimum height is 31 + 14 = 45; the
                // width never drops below 61.
                int topBottom = TextMarginTop + TextMarginBottom;
                // Any style not listed below keeps this 43 as its base height, the same as the
                // default height.
                int height = 43;

                switch (Style)
                {
                    case CheckBoxStyle.Style1:
                        height = 18 + 9;
                        break;

                    case CheckBoxStyle.Style2:
                        height = 31;
                        break;

                    case CheckBoxStyle.Style3:
                        height = 19 + 12; // 31
                        break;

                    case CheckBoxStyle.Style4:
                        height = 15;
                        break;
                }

                // Changed for Zaldaren.Design v2.51 due to padding round as well.
                // Need to account for text margins on top of below values.
                height += topBottom;

                return new Size(61, height);
            }
        }

        #endregion Sizing

        /// <summary>
        /// Gets a value indicating if the shape should show UI cues.
        /// </summary>
        public override bool ShowUICues
        {
            get
            {
                return true;
            }
        }

        #region Margins

        /// <summary>
        /// Gets the margins.
        /// </summary>
        /// <param name="bounds">The bounds to use for calculation.</param>
        public override IMargins GetMargins(RectangleF bounds)
        {
            // The base margins are computed as if the box sat on the left, so for right-to-left
            // the left and right values are swapped here.
            IMargins margins = base.GetMargins(bounds);

            // SWITCH for RTL when appropriate.
            // Because bwDrawingBase does not know about flip.
            if (RightToLeft)
            {
                margins = new Margins(
                    margins.Right,
                    margins.Left,
                    margins.Top,
                    margins.Bottom);
            }

            return margins;
        }

        /// <summary>
        /// Gets the text margins.
        /// </summary>
        public override IMargins GetTextMargins()
        {
            // Only the left and right text margins trade places; the top and bottom are passed
            // through unchanged.
            if (RightToLeft)
            {
                return new Margins(
                    TextMarginRight,
                    TextMarginLeft,
                    TextMarginTop,
                    TextMarginBottom);
            }

            return base.GetTextMargins();
        }

        #endregion Margins

        /// <summary>
        /// Gets a value indicating if the IShape can be copied.
        /// </summary>
        public override bool CanCopy
        {
            get
            {
                // Cannot copy shape states.
                return IsStateShape == false;
            }
        }

        /// <summary>
        /// Gets a value indicating if this <see cref="IShape"/> should export.
        /// </summary>
        /// <param name="service">The player service.</param>
        /// <param name="stageObject">The stage object.</param>
        /// <param name="shapeState">The shape state instance.</param>
        protected override bool ShouldExport(
            IPlayerService service,
            bwStageObject stageObject,
            IShapeStateInfo shapeState)
        {
            return true;
        }

        /// <summary>
        /// Upgrades text when reading shape if needed.
        /// </summary>
        protected override void UpgradeText()
        {
            base.UpgradeText();
            // The margins are reset to the defaults after the text upgrade, which replaces any
            // margins read with the shape.
            Margins = GetDefaultMargins();
        }

        /// <summary>
        /// Gets the left position of the checkbox relative to the size of the button.
        /// </summary>
        public int CheckBoxLeftMargin
        {
            get
            {
                int left;

                // OldIndent shapes keep fixed offsets per style and ignore the check size, so
                // their layout does not move.
                if (OldIndent)
                {
                    left = 24;

                    // Old shapes left alone so they look pixel perfect.
                    if (Style == CheckBoxStyle.Style2)
                    {
                        left = 16;
                    }
                    else if (Style == CheckBoxStyle.Style4)
                    {
                        left = 30;
                    }

                    // Use VisibleWidth to compensate for 
                    // effects that are applied at draw time (border width etc.).
                    if (RightToLeft)
                    {
                        // In right-to-left the value becomes the distance from the left edge to
                        // the right-hand end of the box, so the hit test subtracts the check size
                        // from it.
                        left = (int)(VisibleWidth - left);
                    }

                    return left;
                }

                // 18 Old visual offset + 5 New visual offset
                left = 23;

                // The check size comes from the smaller side, so the same style gives a smaller
                // box on a thin shape.
                int checkSize = CheckBoxShapeRenderer.GetCheckSize(Style, (int)Math.Min(Width, Height));
                int offsetFromCenter = checkSize / 2;

                // This centres the check on x = 23; for example, a check size of 14 gives 23 - 7 =
                // 16.
                left = left - offsetFromCenter;

                // Use VisibleWidth to compensate for 
                // effects that are applied at draw time (border width etc.).
                if (RightToLeft)
                {
                    left = (int)(VisibleWidth - left);
                }

                return left;
            }
        }

        /// <inheritdoc/>
        public override bool CanChangeShapeType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the default margins for the current Button.
        /// </summary>
        protected override IMargins GetDefaultMargins()
        {

            // Old-indent shapes get an extra 18 on the left margin, which matches the difference
            // between their left offset of 24 and the new centre of 23 minus half a check.
            int offset = OldIndent
                ? 18
                : 0;

            return new Margins(
                bwMargins.CHECKBOX_WIDTH + bwMargins.CHECKBOX_ALIGN_ADJUST + offset,
                bwMargins.CHECKBOX_MARGIN_RIGHT,
                bwMargins.CHECKBOX_MARGIN_TOP,
                bwMargins.CHECKBOX_MARGIN_BOTTOM);
        }

        /// <summary>
        /// Gets or sets the margins of the bwObject.
        /// </summary>
        public override IMargins Margins
        {
            get
            {
                var margins = base.Margins;

                // When OldIndent is off, the top and bottom margins come from the style and the
                // stored top and bottom are ignored; when it is on, the stored margins are
                // returned as they are.
                if (OldIndent)
                {
                    return margins;
                }

                int top = margins.Top;

                switch (Style)
                {
                    case CheckBoxStyle.Style1:
                        top = 7;
                        break;
                    case CheckBoxStyle.Style2:
                        top = 7;
                        break;
                    case CheckBoxStyle.Style3:
                        top = 7;
                        break;
                    case CheckBoxStyle.Style4:
                        top = 5;
                        break;
                }

                // The same value is used for top and bottom so the text stays centred vertically
                // against the box.
                return new Margins(
                    margins.Left,
                    margins.Right,
                    top,
                    top);
            }

            set
            {
                // Only the stored margins are set; the getter can still replace top and bottom
                // with the per-style value.
                base.Margins = value;
            }
        }

        /// <summary>
        /// Checks if a transparent fill should be applied.
        /// </summary>
        /// <param name="e">The vector data args.</param>
        public override bool ShouldApplyTransparentFill(VectorDataArgs e)
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether by default, wrap text is on.
        /// </summary>
        /// <value>
        /// <c>true</c> if default, this instance should wrap text by default; otherwise, <c>false</c>.
        /// </value>
        public override bool DefaultWrapText
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the border and fill of a button.
        /// </summary>
        public CheckBoxStyle Style
        {
            get
            {
                // During live preview the quick style being previewed decides the style, so the
                // box updates before anything is committed.
                if (LivePreviewing)
                {
                    if (ButtonAppearance.QuickStyle != null)
                    {
                        return CheckBoxShapeRenderer.QuickStyleToCheckStyle(ButtonAppearance.QuickStyle);
                    }
                }

                // A shape that lives on a state reads and writes the style of its parent checkbox,
                // so all states share one style.
                if (Slide is IShapeState state)
                {
                    if (state.Shape is ICheckBoxShape check)
                    {
                        return check.Style;
                    }
                }

                return _style;
            }

            set
            {
                if (Slide is IShapeState state)
                {
                    if (state.Shape is ICheckBoxShape check)
                    {
                        check.Style = value;

                        return;
                    }
                }

                // History, state invalidation and the dirty flag are only touched on a real
                // change, so setting the same value records no undo step.
                if (_style != value)
                {
                    AddHistory(Zaldaren.Design.Properties.Resources.Style);
                    _style = value;
                    InvalidateStates();
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Calling this method invalidates all states on the shape.
        /// States are re-created when needed.
        /// Should be called when adding new properties to a shape so
        /// they can be updated during upgrade or when <see cref="Enums.CheckBoxStyle"/> is changed.
        /// </summary>
        public void InvalidateStates()
        {
            if (Slide is IShapeState state)
            {
                if (state.Shape is ICheckBoxShape check)
                {
                    // Invalidation goes up to the parent checkbox as well, so changing a state
                    // shape also refreshes the parent's states.
                    check.InvalidateStates();
                }
            }

            if (HasStates)
            {
                foreach (IShapeState shapeState in States)
                {
                    // Marking each state's shape dirty makes it redraw with the new style or
                    // properties the next time it is needed.
                    shapeState.DefaultShape?.MakeDirty();
                }
            }
        }

        /// <summary>
        /// Resets all states back to original state.
        /// No longer needed as of v3.40.
        /// </summary>
        public void ResetStates()
        {
            if (HasStates)
            {
                foreach (var state in States)
                {
                    if (state.IsDefault == false)
                    {
                        if (state.DefaultShape is ICheckBoxShape check)
                        {
                            check.PrivateButtonAppearance.Reset();
                            check.MakeDirty();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acquires all resources needed for live preview.
        /// </summary>
        public override void OnBeginLivePreview()
        {
            base.OnBeginLivePreview();
            // Begin runs after the base and End runs before it, so the button appearance's preview
            // is nested inside the base preview.
            ButtonAppearance.BeginLivePreview();
        }

        /// <summary>
        /// Releases all resources needed for live preview.
        /// </summary>
        public override void OnEndLivePreview()
        {
            ButtonAppearance.EndLivePreview();
            base.OnEndLivePreview();
        }

        /// <summary>
        /// Define a value indicating the default value for the <see cref="ITextBoxBase.Text" /> property.
        /// </summary>
        public override string DefaultText
        {
            get
            {
                return "";
            }
        }

        /// <inheritdoc />
        protected override Autofit LegacyDefaultAutofit => Autofit.Resize;

        /// <inheritdoc />
        public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

        /// <summary>
        /// Checks if rendering should be done as emf or raw.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState) => false;

        /// <summary>
        /// Gets the shape appearance for a CheckBoxKeyName.
        /// </summary>
        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            IAppearance appearance = AppearanceCreator.Create(null);

            // Keys are matched by prefix because the stored keys carry a style suffix, such as
            // "CheckBoxStyle3" from GetKeyNameFromStyle.
            string keyString = key.ToString();

            // CheckBackground is tested first, because "CheckBackground" also starts with
            // "CheckBox" and would otherwise take the CheckBox branch.
            if (keyString.StartsWith(CheckBackgroundKeyName, StringComparison.Ordinal))
            {
                appearance.FillType = FillType.Solid;
                appearance.LineType = LineType.Solid;


            }
            else if (keyString.StartsWith(CheckBoxKeyName, StringComparison.Ordinal))
            {
                QuickStyles quickStyles = QuickStyles.Load();
                IQuickStyle selectedCheckbox = quickStyles[QuickStyles.CheckStyle1Accent1];

                switch (Style)
                {
                    case CheckBoxStyle.Style1:
                        selectedCheckbox = quickStyles[QuickStyles.CheckStyle1Accent1];
                        break;
                    case CheckBoxStyle.Style2:
                        selectedCheckbox = quickStyles[QuickStyles.CheckStyle2Accent1];
                        break;
                    case CheckBoxStyle.Style3:
                        selectedCheckbox = quickStyles[QuickStyles.CheckStyle3Custom2];
                        break;
                    case CheckBoxStyle.Style4:
                        selectedCheckbox = quickStyles[QuickStyles.CheckStyle4Dark1];
                        break;
                }
                appearance.QuickStyle = selectedCheckbox;
            }

            return appearance;
        }

        /// <summary>
        /// Gets the key name that is based soley on the provided style.
        /// </summary>
        public static string GetKeyNameFromStyle(string keyName, CheckBoxStyle checkStyle)
        {
            switch (checkStyle)
            {
                case CheckBoxStyle.Style1:
                    return keyName + "Style1";

                case CheckBoxStyle.Style2:
                    return keyName + "Style2";

                case CheckBoxStyle.Style3:
                    return keyName + "Style3";

                case CheckBoxStyle.Style4:
                    return keyName + "Style4";
            }

            // Any unlisted style maps to the bare key name with no suffix.
            return keyName;
        }
        /// <summary>
        /// Gets the default shape appearance keys.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new List<object>
            {
                GetKeyNameFromStyle(CheckBackgroundKeyName, Style),
                GetKeyNameFromStyle(CheckBoxKeyName, Style)
            };
        }
        /// <summary>
        /// Gets the appearance object from the given key.
        /// </summary>
        protected override IAppearance GetAppearanceFromKey(object key)
        {
            if (key.ToString().StartsWith(CheckBoxKeyName, StringComparison.Ordinal))
            {
                // A state shape gives back the parent's default-state appearance, so every state
                // edits one shared check appearance.
                if (IsStateShape)
                {
                    // Because we don't have a reference to a default button
                    // (on a state shape this will return null.)

                    if (Slide is IShapeState slideState)
                    {
                        if (slideState.Shape.States.Default.DefaultShape is ICheckBoxShape defaultButton)
                        {
                            return defaultButton.PrivateButtonAppearance;
                        }
                    }
                }

                if (HasStates)
                {
                    // Send to the Default state...
                    if (States.Default.DefaultShape is ICheckBoxShape defaultButton)
                    {
                        return defaultButton.PrivateButtonAppearance;
                    }
                }

                // Must be legacy button...
                return ButtonAppearance;
            }

            return base.GetAppearanceFromKey(key);
        }

        /// <summary>
        /// Gets the default shape appearance based on the given key.
        /// </summary>
        public override IAppearance GetDefaultShapeAppearance(object key)
        {
            // 3.30 moved CheckStyle to Project...
            Project.DefaultCheckStyle = Style;

            if (key.ToString().StartsWith(CheckBoxKeyName, StringComparison.Ordinal))
            {
                if (IsStateShape)
                {
                    // Because we don't have a reference to a default button
                    // (on a state shape this will return null.)

                    if (Slide is IShapeState slideState)
                    {
                        if (slideState.Shape.States.Default.DefaultShape is ICheckBoxShape defaultButton)
                        {
                            return defaultButton.PrivateButtonAppearance;
                        }
                    }
                }

                if (HasStates)
                {
                    // Send to the Default state...
                    if (States.Default.DefaultShape is ICheckBoxShape defaultButton)
                    {
                        return defaultButton.PrivateButtonAppearance;
                    }
                }

                // Must be legacy button...
                return ButtonAppearance;
            }

            return base.GetDefaultShapeAppearance(key);
        }

        /// <summary>
        /// Gets or sets the color for the Check portion of Button.
        /// </summary>
        public ThemeColor CheckColor
        {
            get
            {
                return ButtonAppearance.ForeColor;
            }

            set
            {

                // InvalidateStates is always called, even when the colour did not change, so the
                // states pick up the new check colour.
                ButtonAppearance.ForeColor = value;
                InvalidateStates();
            }
        }

        /// <summary>
        /// Used only for serialization.
        /// </summary>
        IAppearance IButtonAppearance.PrivateButtonAppearance
        {
            get
            {
                return buttonappearance;
            }
        }

        /// <summary>
        /// Gets the appearance of the main image of the bwButton.
        /// </summary>
        public IAppearance ButtonAppearance
        {
            get
            {
                // While this shape is the one being edited, its own appearance is used; otherwise
                // edits are sent to the state being edited.
                if (EditingContextState == this)
                {
                    return buttonappearance;
                }

                // If the shape being edited on the state is not a checkbox, the lookup falls
                // through to the default state's appearance.
                if (IsStateShape || Project.Supports(ProjectFeature.ShapeStates))
                {
                    if (EditingContextState.ShapeOnState is ICheckBoxShape check)
                    {
                        return check.PrivateButtonAppearance;
                    }
                }

                if (HasStates && States.Default.DefaultShape != null)
                {
                    // Send to the Default state...
                    if (States.Default.DefaultShape is ICheckBoxShape defaultButton)
                    {
                        return defaultButton.PrivateButtonAppearance;
                    }
                }

                return buttonappearance;
            }
        }

        /// <summary>
        /// Gets the button appearance information from the given paint state.
        /// Used only for rendering.
        /// </summary>
        public IAppearance GetButtonAppearanceFromPaintState(PaintState pstate)
        {
            IAppearance appearance = ButtonAppearance;

            // ShowDefaultState draws the default state's look, whatever state is being edited.
            if ((pstate & PaintState.ShowDefaultState) == PaintState.ShowDefaultState)
            {
                if (HasStates)
                {
                    if (GetDefaultState().ShapeOnState is ICheckBoxShape defaultButton)
                    {
                        return defaultButton.PrivateButtonAppearance;
                    }
                }
            }

            return appearance;
        }

        /// <summary>
        /// Updates the internal state of the shape.
        /// </summary>
        public override void SetPainterState(PainterState pstate)
        {
            base.SetPainterState(pstate);

            // If the painter has a reference to a CheckBoxShape, copy the button appearance from it...
            if (pstate.Shape is ICheckBoxShape check)
            {
                // The appearance is cloned, not shared, so changes made while painting never reach
                // the source checkbox.
                CopyButtonAppearance(check);
            }
        }

        /// <summary>
        /// Creates a shape state to use with this shape.
        /// </summary>
        /// <param name="stateName">The name to use.</param>
        public override IShapeState CreateShapeStateInstance(string stateName)
        {
            return new CheckBoxShapeState(this, stateName);
        }

        /// <summary>
        /// Reads the data from xelement and creates a new IShapeState base.
        /// </summary>
        /// <param name="xElement">The xml data.</param>
        /// <param name="xContext">The serialization context.</param>
        public override IShapeState CreateShapeStateInstance(XElement xElement, IXContext xContext)
        {
            return new CheckBoxShapeState(xElement, xContext);
        }
        /// <summary>
        /// Copies the button appearance from the provided checkbox.
        /// </summary>
        public void CopyButtonAppearance(ICheckBoxShape checkBox)
        {
            buttonappearance = checkBox.PrivateButtonAppearance.DeepClone();
            // The clone's callback is pointed at this shape so its changes and undo steps go
            // through this checkbox and not the source.
            buttonappearance.Callback = new ButtonAppearanceCallback(this);
        }

        /// <summary>
        /// Sets CheckBox to its default appearance.
        /// </summary>
        public override void SetDefaultShapeAppearance()
        {
            QuickStyles quickStyles = QuickStyles.Load();

            // States...
            IShapeStates states = States;
            IShapeState initialState = states.Default;

            // Hover state (use buttonappearance)...
            var readOnlyState = states.AsReadOnly();
            // Each state is reused by name, ignoring case, and only added if it is missing, so
            // calling this again does not create duplicate states.
            IShapeState hoverState = readOnlyState.FirstOrDefault(state => state.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase))
                ?? states.Add("Hover");
            hoverState.Appearance.Reset();
            hoverState.Appearance.FillType = FillType.Gradient;
            hoverState.Appearance.SolidFill.Color = ThemeColor.FromTheme(ThemeColorType.Accent1, 25000);

            // The cast assumes that a checkbox state's shape implements IButtonAppearance.
            IButtonAppearance hoverState_ca = (IButtonAppearance)((IShapeStateInfo)hoverState).ShapeOnState;
            hoverState_ca.ButtonAppearance.Reset();
            hoverState_ca.ButtonAppearance.GlowType = GlowType.None;

            // Down state (use buttonappearance)...
            IShapeState downState = readOnlyState.FirstOrDefault(state =>
                    state.Name.Equals("Down", StringComparison.OrdinalIgnoreCase))
                ?? states.Add("Down");
            downState.Appearance.Reset();

            IButtonAppearance downState_ca = (IButtonAppearance)((IShapeStateInfo)downState).ShapeOnState;
            downState_ca.ButtonAppearance.Reset();

            // Disabled state...
            IShapeState disabledState = readOnlyState.FirstOrDefault(state => state.Name.Equals("Disabled", StringComparison.OrdinalIgnoreCase))
                ?? states.Add("Disabled");
            disabledState.Appearance.Reset();

            IButtonAppearance disabledState_ca = (IButtonAppearance)((IShapeStateInfo)disabledState).ShapeOnState;
            disabledState_ca.ButtonAppearance.Reset();

            // Checked (old style - equal to disabled - so return back to normal so we don't have four states)
            IShapeState checkedState = readOnlyState.FirstOrDefault(state => state.Name.Equals("Selected", StringComparison.OrdinalIgnoreCase))
                ?? states.Add("Selected");
            checkedState.Appearance.Reset();

            IButtonAppearance checkedState_ca = (IButtonAppearance)((IShapeStateInfo)checkedState).ShapeOnState;
            checkedState_ca.ButtonAppearance.Reset();

            // Initial (since we cannot move the button)...
            base.SetDefaultShapeAppearance();

            // The initial state is made the editing context last, so later edits apply to the
            // default look.
            EditingContextState = initialState as IShapeStateInfo;
        }

        /// <summary>
        /// Gets a value indicating if the shape can be a hyperlink.
        /// </summary>
        public override bool CanHyperlink
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the unique id used for the hotlink.
        /// </summary>
        public override string HotLinkId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the accType for this player object.
        /// </summary>
        public override eAccType DefaultAccType
        {
            get
            {
                return eAccType.checkbox;
            }
        }

        /// <summary>
        /// Assigns accessibility to an accessibility object.
        /// </summary>
        public override void AssignAccessibility(bwIAccessibility accObj)
        {
            base.AssignAccessibility(accObj);
            // Screen readers are given "onrelease" as the default action, matching the toggle on
            // mouse up in the editor.
            accObj.AssignDefaultAction("onrelease");
        }

        /// <summary>
        /// Create the object data instance for this <see cref="IShape"/>.
        /// </summary>
        /// <param name="e">The event arguments necessary to setup a <see cref="IShape"/>.</param>
        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            bwObjectData data = base.CreateObjectDataInstance(e);

            if (data is not null)
                data.HotlinkId = string.Empty;

            return data;
        }

        /// <summary>
        /// Initializes the current instance.
        /// </summary>
        /// <param name="slide">The slide to which the current instance belongs to.</param>
        public override void Initialize(ISlideBase slide)
        {
            // The button appearance has to exist before the base initializes, because the base can
            // call back into the appearance getters.
            buttonappearance = AppearanceCreator.Create(new ButtonAppearanceCallback(this));

            // Base must still come AFTER setting up required properties.
            base.Initialize(slide);

            name = DefaultTypeName;

            // It is registered as a child of the main appearance under the CheckBox key, which is
            // the key that the appearance lookups above match.
            InternalAppearance.AddChildAppearance(CheckBoxKeyName, buttonappearance);
        }


        /// <summary>
        /// Gets a description of when this shape triggers. ie. When ITEM is clicked
        /// </summary>
        public override string PluralTriggerDescription
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.TheCheckBoxes;
            }
        }

        /// <summary>
        /// Gets the default type name for the current <see cref="IShape" />.
        /// </summary>
        protected override string DefaultTypeName
        {
            get { return Zaldaren.Design.Properties.Resources.EditingContextCheckBoxTools; }
        }
        #region Clone

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxShape" /> class.
        /// </summary>
        public CheckBoxShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxShape" /> class.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="copyOptions">The options to use when performing the copy.</param>
        public CheckBoxShape(CheckBoxShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            _style = other._style;
            // The copy keeps the stored style, not the resolved Style, so a state shape's parent
            // is not consulted here.
            buttonappearance = ObjectCloner.CloneMember(other.buttonappearance, copyOptions);

            // The cloned appearance still has its callback pointing at the source shape until
            // InitializeAfterClone replaces it.
            InitializeAfterClone();
        }

        #endregion Clone

        #region Serialization

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxShape" /> class.
        /// </summary>
        /// <param name="xelement">The <see cref="System.Xml.Linq.XElement" /> to use when initializing this <see cref="T:Xml.Linq.XObject" />.</param>
        /// <param name="context">The serialization context to use when serializing this object.</param>
        public CheckBoxShape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Gets the icon type to use on the time layer in the editor
        /// for this ITimeCollectionItem.
        /// </summary>
        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.CheckBox;
            }
        }

        /// <summary>
        /// Gets the shape group associated with this IShapeItem.
        /// </summary>
        public override ShapeGroup ShapeGroup
        {
            get
            {
                return ShapeGroup.Button;
            }
        }

        /// <summary>
        /// Gets the type of the layer associated with the IShapeItem.
        /// </summary>
        protected override Type LayerType
        {
            get
            {
                return typeof(CheckBoxShapeLayer);
            }
        }

        /// <summary>
        /// Gets the type of renderer associated with this shape.
        /// </summary>
        public override ShapeRendererType ShapeRendererType
        {
            get
            {
                return ShapeRendererType.CheckBox;
            }
        }

        /// <summary>
        /// Creates the XElement instance required to serialize the current object.
        /// </summary>
        /// <param name="writer">The writer instance.</param>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xelement = base.CreateXElement(writer);

            xelement.Add(
                // Available in v3.30
                EnumValue.ToXAttribute("style", _style),
                buttonappearance?.CreateXElement(writer, "btnBg")
            );

            return xelement;
        }

        /// <summary>
        /// Reads the Xml for this serializble object.
        /// </summary>
        /// <param name="xelement">The <see cref="XElement" /> containing the xml data used for deserialization.</param>
        /// <param name="context">The serialization context to use when deserializing this object.</param>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // When the attribute is missing, the style falls back to whatever Attribute returns by
            // default.
            _style = xelement.Attribute<CheckBoxStyle>("style");
            buttonappearance = xelement.HasElement("btnBg")
                ? AppearanceCreator.Create(xelement.Element("btnBg"), context)
                : null;
        }

        private void InitializeAfterClone()
        {
            // Just in case
            if (buttonappearance == null)
            {
                buttonappearance = AppearanceCreator.Create(new ButtonAppearanceCallback(this));
            }

            // A deserialized or cloned appearance may have no callback, or one bound to another
            // shape; this always binds it to this shape.
            buttonappearance.Callback = new ButtonAppearanceCallback(this);

            // The appearance is registered again because cloning and deserializing replace the
            // field instance.
            InternalAppearance.AddChildAppearance(CheckBoxKeyName, buttonappearance);
        }

        #endregion Serialization

        #region ISerializable


        private CheckBoxShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <inheritdoc/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("style", _style);
            info.AddValue("buttonappearance", buttonappearance);
        }

        /// <inheritdoc/>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry matches at most one key, so it returns as soon as a key matches, and any
            // entry not matched here goes to the base.
            if (Serialization.GetValue(entry, "style") is object style)
            {
                _style = (CheckBoxStyle)style;

                return true;
            }

            if (Serialization.GetValue(entry, "buttonappearance") is object btnbg)
            {
                buttonappearance = (IAppearance)btnbg;

                return true;
            }

            return base.SetObjectData(entry, c, context);
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            InitializeAfterClone();
        }
        #endregion ISerializable

        #region ReplaceAsset

        /// <inheritdoc/>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);
            (buttonappearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);
        }

        /// <inheritdoc/>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);
            (buttonappearance as IAssetUser)?.AddAssetReference(calculator);
        }

        #endregion ReplaceAsset

        #region ButtonAppearanceCallback...
        /// <summary>
        /// Defines a callback to use when creating a <see cref="IAppearance" /> object.
        /// </summary>
        public sealed class ButtonAppearanceCallback : IAppearanceCallback
        {
            private readonly IAppearanceCallback button;

            /// <summary>
            /// Initializes a new instance of the <see cref="ButtonAppearanceCallback"/> class.
            /// </summary>
            /// <param name="button">The parent button.</param>
            public ButtonAppearanceCallback(IAppearanceCallback button)
            {
                this.button = button;
            }

            /// <inheritdoc />
            Zaldaren.Undo.IUndoManager IAppearanceCallback.UndoManager
            {
                get { return button.UndoManager; }
            }

            /// <inheritdoc />
            IAssets IAppearanceCallback.Assets
            {
                get { return button.Assets; }
            }

            /// <summary>
            /// Gets the default appearance based on the given AppearanceDefault.Equals.
            /// </summary>
            /// <param name="sender">
            /// The original IAppearance instance calling back.
            /// </param>
            /// <param name="prop">The AppearanceDefault to get the default appearance for.</param>
            IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
            {
                if ((button as IShape).Slide is IShapeState imageShape)
                {
                    // Only the appearance belonging to the state's own default shape is resolved;
                    // any other sender gets null and so no inherited default.
                    if (imageShape.DefaultShape == button)
                    {
                        // If we are the default state...
                        if (imageShape.IsDefault)
                        {
                            // Make sure we get the base Default style...
                            return (imageShape.Shape as ICheckBoxShape)?.PrivateButtonAppearance;
                        }
                        else if (imageShape.ShapeStates != null)
                        {
                            // Otherwise, make sure to get the Default style...
                            // Because it "might" exist...
                            if (imageShape.ShapeStates.Default.DefaultShape is ICheckBoxShape defaultState)
                            {
                                // On a non-default state, the default state's resolved appearance
                                // is returned, so a state inherits whatever the default state has
                                // overridden.
                                return defaultState.ButtonAppearance;
                            }
                            else
                            {
                                // Return to default instance...
                                return (imageShape.Shape as ICheckBoxShape).PrivateButtonAppearance;
                            }
                        }
                    }
                }

                return null;
            }

            /// <inheritdoc />
            IAppearance IAppearanceCallback.SlideAppearance
            {
                get { return button.SlideAppearance; }
            }

            /// <inheritdoc />
            Size IAppearanceCallback.SlideSize
            {
                get { return button.SlideSize; }
            }

            /// <inheritdoc />
            Zaldaren.Drawing.Theme.IThemeColors IAppearanceCallback.ThemeColors
            {
                get { return button.ThemeColors; }
            }

            /// <inheritdoc />
            ThemeColorScheme IAppearanceCallback.ColorScheme
            {
                get { return button.ColorScheme; }
            }

            /// <summary>
            /// Gets the value indicating the default LineCap for this shape.
            /// </summary>
            /// <returns>
            /// A CapType which indicates the LineCap to use.
            /// </returns>
            CapType IAppearanceCallback.GetCapType(CapType capType)
            {

                return capType;
            }

            PenAlignment IAppearanceCallback.PenAlignment
            {
                // Outset alignment draws the box outline outside the shape edge.
                get { return PenAlignment.Outset; }
            }

            bool IAppearanceCallback.IsShapeStateAppearance
            {
                get
                {
                    return button.IsShapeStateAppearance;
                }
            }

            public ISlideBase Slide { get { return button.Slide; } }

            /// <summary>
            /// Checks if the appearance supports the given effect.
            /// </summary>
            /// <param name="effect">The visual effect to test.</param>
            bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
            {
                // Only solid, gradient, linear-gradient and plain fill are accepted, plus outline
                // and line width; effects such as glow are refused.
                if ((effect & VisualEffect.Fill) != 0)
                {
                    // Support all fill types
                    if (effect == VisualEffect.SolidFill)
                    {
                        return true;
                    }
                    else if (effect == VisualEffect.GradientFill)
                    {
                        return true;
                    }
                    else if (effect == VisualEffect.LinearGradient)
                    {
                        return true;
                    }
                    else if (effect == VisualEffect.Fill)
                    {
                        return true;
                    }
                }
                else if ((effect & VisualEffect.Outline) != 0)
                {
                    if ((effect & VisualEffect.LineWidth) == VisualEffect.LineWidth) return true;
                    if (effect == VisualEffect.Outline) return true;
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
        }

        #endregion

        /// <summary>
        /// Releases managed resources when IShape changes IDisposableState.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            if (buttonappearance != null)
            {
                buttonappearance.Dispose();
                // The field is set to null after disposal so the asset methods, which check for
                // null, skip it.
                buttonappearance = null;
            }
        }
        /// <summary>
        /// Define a private field to allow for proper serialization of this object.
        /// </summary>
        private CheckBoxStyle _style = CheckBoxStyle.Style1;
    }
}
