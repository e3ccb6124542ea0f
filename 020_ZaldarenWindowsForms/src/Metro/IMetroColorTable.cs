/*
 * Declares the palette a Metro theme must supply, and every member is get-only, so consumers read
 * colors through it and can't change them via this interface. An implementer must also provide
 * every member of ICaptionColors, IComboBoxColors and ISyntaxColors, which it inherits. Most
 * members are single Color values named for a control and a state. Two members are collections
 * instead: a float-and-color array for the start page, and a dictionary of color pairs keyed by
 * check box state. The interface fixes no relation between any two members.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    /// <summary>
    /// Code that needs only syntax, caption or combo box colors can take the narrower base
    /// interface, and any IMetroColorTable converts to each of them implicitly.
    /// </summary>
    public interface IMetroColorTable : ICaptionColors, IComboBoxColors, ISyntaxColors
    {
        /// <summary>
        /// Color is a value type, so none of these getters can return null. An implementation that
        /// leaves a color unset returns default(Color), which equals Color.Empty and has alpha 0.
        /// </summary>
        Color BaseColor { get; }
        Color SeparatorLightColor { get; }
        Color WindowContrastTopColor { get; }
        Color WindowContrastBottomColor { get; }
        Color WindowDisabledTextColor { get; }
        Color WindowBottomPanelColor { get; }
        Color SplashStatusFontColor { get; }
        Color BetaButtonFontColor { get; }

        /// <summary>
        /// Normal buttons get a fill and a border color for each of the normal, hover, down and
        /// disabled states, plus focused borders with no matching fill. All are separate members,
        /// so one state can change without touching the others.
        /// </summary>
        Color ButtonNormalColor { get; }
        Color ButtonNormalBorderColor { get; }
        Color ButtonNormalHoverColor { get; }
        Color ButtonNormalHoverBorderColor { get; }
        Color ButtonNormalFocusedBorderColor { get; }
        Color ButtonDefaultFocusedBorderColor { get; }
        Color ButtonNormalDownColor { get; }
        Color ButtonNormalDownBorderColor { get; }
        Color ButtonNormalDisabledColor { get; }
        Color ButtonNormalDisabledBorderColor { get; }

        /// <summary>
        /// Default buttons have only fill colors here, one per state. Their focused border is
        /// ButtonDefaultFocusedBorderColor in the group above.
        /// </summary>
        Color ButtonDefaultColor { get; }
        Color ButtonDefaultHoverColor { get; }
        Color ButtonDefaultDownColor { get; }
        Color ButtonDefaultDisabledColor { get; }

        /// <summary>
        /// ButtonTextColor, ButtonNormalTextColor, ButtonTextDisabledColor and
        /// ButtonDisabledTextColor are four distinct members, so an implementation must supply each
        /// one even if it returns the same color.
        /// </summary>
        Color ButtonTextColor { get; }
        Color LearnMoreColor { get; }
        Color AltTextErrorColor { get; }
        Color StatusBarBackgroundColor { get; }
        Color StatusBarTextColor { get; }

        Color NonActiveDropDownArrowColor { get; }
        Color StageSplitterColor { get; }

        Color SplitterColor { get; }
        Color TabColor { get; }
        Color TabSelectedColor { get; }
        Color TabHoverColor { get; }
        Color TabStripColor { get; }
        Color LabelTextColor { get; }

        Color StageBackgroundColor { get; }
        Color ScenesListBackgroundColor { get; }
        Color TriggerLinkColor { get; }
        Color TriggerLinkSelectedColor { get; }
        Color TriggerLinkUnassignedColor { get; }
        Color TriggerSeparatorColor { get; }

        Color ToolButtonNormalColor { get; }
        Color ToolButtonDisabledColor { get; }
        Color SlideOutlineColor { get; }
        Color SlideOutlineShadowColor { get; }
        Color SlideOutlineBottomColor { get; }

        /// <summary>
        /// Tool buttons take fill colors for down and hover here and for normal and disabled above.
        /// Each border member matches one of those states, and ToolButtonTextColor is a single text
        /// member with no per-state variant.
        /// </summary>
        Color ToolButtonDownColor { get; }
        Color ToolButtonHoverColor { get; }
        Color RibbonControlBorderColor { get; }
        Color ToolButtonBorderColor { get; }
        Color ToolButtonBorderDisabledColor { get; }
        Color ToolButtonBorderDownColor { get; }
        Color ToolButtonBorderHoverColor { get; }
        Color ToolButtonTextColor { get; }
        /// <summary>
        /// Toggle buttons split into selected and unselected sets, each with back, hover and fore
        /// colors. Only the unselected side has a border member.
        /// </summary>
        Color ToggleButtonSelectedBackColor { get; }
        Color ToggleButtonSelectedHoverColor { get; }
        Color ToggleButtonUnselectedBackColor { get; }
        Color ToggleButtonUnselectedHoverColor { get; }
        Color ToggleButtonSelectedForeColor { get; }
        Color ToggleButtonUnselectedForeColor { get; }
        Color ToggleButtonUnselectedBorderColor { get; }

        Color TrackBarChannelColor { get; }
        Color TrackBarThumbColor { get; }

        Color ButtonTextDisabledColor { get; }
        /// <summary>
        /// These single check box colors sit alongside the CheckBoxColors dictionary further down,
        /// and the interface doesn't say which one a control reads.
        /// </summary>
        Color CheckBoxHoverBackground { get; }
        Color CheckBoxBackground { get; }
        Color CheckBoxDisabledBackground { get; }
        Color CheckBoxActiveColor { get; }
        Color CheckBoxInactiveColor { get; }
        Color CheckBoxDownBackground { get; }
        Color ErrorListBackgroundColor { get; }
        /// <summary>
        /// Radio buttons have an outer fill and border that vary by state. After those comes a
        /// check mark with its own fill and border, each in an enabled and a disabled form.
        /// </summary>
        Color RadioButtonFillColor { get; }
        Color RadioButtonFillColorDisabled { get; }
        Color RadioButtonBorderColor { get; }
        Color RadioButtonBorderHoverColor { get; }
        Color RadioButtonBorderDownColor { get; }
        Color RadioButtonBorderDisabledColor { get; }
        Color RadioButtonHoverFillColor { get; }
        Color RadioButtonDownFillColor { get; }
        Color RadioButtonCheckFillColor { get; }
        Color RadioButtonCheckFillDisabledColor { get; }
        Color RadioButtonCheckBorderColor { get; }
        Color RadioButtonCheckBorderDisabledColor { get; }

        Color StatesPanelHoverColor { get; }
        Color StatesPanelSelectedColor { get; }
        Color TabTextColor { get; }
        Color TabTextSelectedColor { get; }
        Color QuizTabTextColor { get; }

        Color TimelineRulerColor { get; }
        Color TimelineSplitterColor { get; }
        Color TimelineCollapseButtonColor { get; }
        Color TimelineTabStripBackColor { get; }
        Color TimelineTabStripBorderColor { get; }
        Color ThumbnailBackgroundColor { get; }

        /// <summary>
        /// Layer and label members come in plain and selected pairs, such as
        /// TimelineLayerOutlineColor and TimelineLayerSelectedOutlineColor.
        /// TimelineLayerSelectedRowBackgroundColor is a third background beside the plain and
        /// selected ones.
        /// </summary>
        Color TimelineLayerOutlineColor { get; }
        Color TimelineLayerSelectedOutlineColor { get; }
        Color TimelinePlayheadSelectionColor { get; }
        Color TimelinePlayheadColor { get; }
        Color TimelineMarkerColor { get; }
        Color TimelineHeaderBackground { get; }
        Color TimelineIconOutline { get; }
        Color TimelineIconOutlineSelected { get; }
        Color TimelineLabelTextColor { get; }
        Color TimelineLabelSelectedTextColor { get; }
        Color TimelineLayerDividerLineColor { get; }
        Color TimelineDividerLineColor { get; }
        Color TimelineHeaderDividerLineColor { get; }
        Color TimelineLayerSelectedDividerLineColor { get; }
        Color TimelineLayerBackgroundColor { get; }
        Color TimelineLayerSelectedBackgroundColor { get; }
        Color TimelineLayerSelectedRowBackgroundColor { get; }
        /// <summary>
        /// Trimming uses three position colors, original, active and inactive, which stay distinct
        /// members even if an implementation returns one value for all.
        /// </summary>
        Color TrimmingOriginalPositionColor { get; }
        Color TrimmingActivePositionColor { get; }
        Color TrimmingInactivePositionColor { get; }

        Color LightBorderLine { get; }

        Color GridListSelectedColor { get; }
        Color GridListBorderOuterColor { get; }
        Color GridListBorderMainColor { get; }
        Color GridlistHeaderBackColor { get; }
        Color GridListDragWindowColor { get; }

        /// <summary>
        /// The numeric up-down text area has normal and disabled backgrounds, its border has normal
        /// and hover colors, and its buttons have normal, hover and down colors.
        /// </summary>
        Color NumericUpDownTextBackgroundColor { get; }
        Color NumericUpDownTextBackgroundDisabledColor { get; }
        Color NumericUpDownBorderColor { get; }
        Color NumericUpDownBorderHoverColor { get; }
        Color NumericUpDownButtonColor { get; }
        Color NumericUpDownButtonHoverColor { get; }
        Color NumericUpDownButtonDownColor { get; }

        Color TimelineZoomSliderColor { get; }
        Color WaveColor { get; }
        Color WaveSelectedColor { get; }

        /// <summary>
        /// These are flat text box colors; the gradient pairs further down give a start and an end
        /// color per state for the same kind of control.
        /// </summary>
        Color TextBoxForegroundDisabledColor { get; }
        Color TextBoxBackgroundColor { get; }
        Color TextBoxBackgroundDisabledColor { get; }
        Color TextBoxBorderColor { get; }
        Color TextBoxBorderColorFocused { get; }
        Color TextBoxBorderColorHover { get; }

        Color RibbonHoverBorder { get; }
        Color RibbonPopupHeading { get; }
        Color RibbonPopupBackgroundColor { get; }
        Color ProgressBarForegroundShadowColor { get; }
        Color ProgressBarShadowColor { get; }

        Color TriggerSelectedColor { get; }
        Color TriggerHoverColor { get; }
        Color ControlBorderColor { get; }
        Color ControlHoverColor { get; }
        Color ControlSelectedColor { get; }

        Color RibbonBackground { get; }
        Color RibbonTabStripBackground { get; }
        Color RibbonTabBorder { get; }
        Color RibbonSelectedTabText { get; }
        Color RibbonTabText { get; }
        Color CollapsedChunkBackground { get; }
        Color CollapsedChunkBorder { get; }
        Color RibbonArrowDisabled { get; }
        Color RibbonArrow { get; }
        Color RibbonChunkTextColor { get; }
        Color RibbonTextStyleModifiedColor { get; }
        Color RibbonTextStyleModifiedColorLight { get; }

        Color SlideThumbnailHoverColor { get; }
        Color SlideThumbnailSelectedColor { get; }

        Color SceneFrameColor { get; }
        Color SceneBackGroundColor { get; }
        Color SceneHeaderBackGroundColor { get; }
        Color SceneSelectedFrameColor { get; }

        Color FloatingWindowArrowNormalColor { get; }
        Color FormViewBackColor { get; }

        Color FormViewTopBorderColor { get; }
        Color FormViewBackgroundColor { get; }
        Color FormViewBackgroundShadowColor { get; }
        Color ControlBorderGradientStartColor { get; }
        Color ControlBorderGradientEndColor { get; }
        Color RibbonContextualTabColor { get; }
        Color BaseLayerSeparatorColor { get; }
        Color SlideLayersButtonSeparatorColor { get; }
        Color SlideLayersButtonPanelColor { get; }

        /// <summary>
        /// Each state, normal, hover and focused, has a start and an end member. The interface
        /// lists End before Start for two of them, which has no effect, since member order in an
        /// interface carries no meaning.
        /// </summary>
        Color TextBoxGradientNormalEndColor { get; }
        Color TextBoxGradientNormalStartColor { get; }
        Color TextBoxGradientHoverEndColor { get; }
        Color TextBoxGradientHoverStartColor { get; }
        Color TextBoxGradientFocusedStartColor { get; }
        Color TextBoxGradientFocusedEndColor { get; }

        Color SlidePropertiesIconColor { get; }
        Color SlidePropertiesIconHoverColor { get; }
        Color SlidePropertiesIconRowHoverColor { get; }

        Color ControlDropShadowDarkColor { get; }
        Color ControlDropShadowLightColor { get; }

        /// <summary>
        /// Rows have two background members plus one for selection, and text has a plain and a
        /// selected member.
        /// </summary>
        Color TableRowColorOne { get; }
        Color TableRowColorTwo { get; }
        Color TableRowSelected { get; }
        Color TableOutlineColor { get; }
        Color TableHeaderColor { get; }
        Color TableSelectedTextColor { get; }
        Color TableTextColor { get; }

        Color StartPageColor { get; }
        /// <summary>
        /// Each entry pairs a float (Item1) with a color (Item2), and the type fixes no length,
        /// order or range for the floats. Under the enabled nullable context the array is declared
        /// non-null. The property type doesn't stop a caller from writing into the array it gets.
        /// </summary>
        Tuple<float, Color>[] StartPageGradient { get; }
        Color StartPageHighlightColor { get; }
        Color StartPageLinkTextNormalColor { get; }
        Color StartPageLinkTextHoverColor { get; }
        Color StartPageImageBorderColor { get; }
        Color MediaButtonDisabledColor { get; }
        Color MediaButtonNormalColor { get; }
        Color MediaButtonHoverColor { get; }
        Color MediaButtonDownColor { get; }

        Color RibbonApplicationMenuBackground { get; }

        Color ToolTipBackgroundColor { get; }
        Color ToolTipBorderColor { get; }
        Color ButtonDisabledTextColor { get; }
        Color ControlDisabledBackColor { get; }
        Color WindowBorderColor { get; }
        Color FormBottomPanelSeperatorColor { get; }
        Color WindowColor { get; }
        Color WindowTextColor { get; }
        Color WindowTitleColor { get; }
        Color WindowTitleBackgroundColor { get; }
        Color ButtonNormalTextColor { get; }
        Color ButtonDisabledFillColor { get; }
        Color ButtonDownFillColor { get; }
        Color ButtonHoverFillColor { get; }
        Color ButtonNormalFillColor { get; }
        Color ButtonDefaultStrokeColor { get; }
        Color TabNormalTextColor { get; }
        Color TabSelectedTextColor { get; }
        Color PanelBorderColor { get; }
        Color ProgressBarBackgroundColor { get; }
        Color ProgressBarBorderColor { get; }
        Color ProgressBarForegroundColor { get; }
        Color SidePanelBackColor { get; }
        Color TabDisabledTextColor { get; }
        Color TableBackColor { get; }
        Color TableForeColor { get; }
        /// <summary>
        /// Table items have four states, focused, hover, selected and unfocused. Each state has two
        /// back gradient colors, a border and two stroke gradient colors, which makes twenty
        /// members, plus the single TableItemTextColor.
        /// </summary>
        Color TableItemFocusedBackGradientOneColor { get; }
        Color TableItemFocusedBackGradientTwoColor { get; }
        Color TableItemFocusedBorderColor { get; }
        Color TableItemFocusedStrokeGradientOneColor { get; }
        Color TableItemFocusedStrokeGradientTwoColor { get; }
        Color TableItemHoverBackGradientOneColor { get; }
        Color TableItemHoverBackGradientTwoColor { get; }
        Color TableItemHoverBorderColor { get; }
        Color TableItemHoverStrokeGradientOneColor { get; }
        Color TableItemHoverStrokeGradientTwoColor { get; }
        Color TableItemSelectedBackGradientOneColor { get; }
        Color TableItemSelectedBackGradientTwoColor { get; }
        Color TableItemSelectedBorderColor { get; }
        Color TableItemSelectedStrokeGradientOneColor { get; }
        Color TableItemSelectedStrokeGradientTwoColor { get; }
        Color TableItemTextColor { get; }
        Color TableItemUnfocusedBackGradientOneColor { get; }
        Color TableItemUnfocusedBackGradientTwoColor { get; }
        Color TableItemUnfocusedBorderColor { get; }
        Color TableItemUnfocusedStrokeGradientOneColor { get; }
        Color TableItemUnfocusedStrokeGradientTwoColor { get; }

        /// <summary>
        /// Maps System.Windows.Forms.VisualStyles.CheckBoxState, an enum of twelve states, to pairs
        /// of colors, and the interface doesn't require all twelve keys. Reading a missing key
        /// through the indexer throws KeyNotFoundException, while TryGetValue returns false. This
        /// declaration doesn't set which of Item1 and Item2 is used for what.
        /// </summary>
        IDictionary<CheckBoxState, Tuple<Color, Color>> CheckBoxColors { get; }

        /// <summary>
        /// Indicator colors are named for queued, downloading, hover, complete, available and
        /// generic failure states, and for loading-thumbnail borders in dark and light forms.
        /// </summary>
        Color IndicatorAvailableBackgroundColor { get; }
        Color IndicatorDownloadBackgroundColor { get; }
        Color IndicatorDownloadCompleteBackgroundColor { get; }
        Color IndicatorDownloadForegroundColor { get; }
        Color IndicatorDownloadHoverBackgroundColor { get; }
        Color IndicatorDownloadHoverBorderColor { get; }
        Color IndicatorDownloadHoverForegroundColor { get; }
        Color IndicatorGenericFailureBackgroundColor { get; }
        Color IndicatorQueuedBackgroundColor { get; }
        Color IndicatorQueuedBorderColor { get; }
        Color IndicatorQueuedForegroundColor { get; }
        Color IndicatorThumbnailLoadingDarkBorderColor { get; }
        Color IndicatorThumbnailLoadingLightBorderColor { get; }

        Color IndicatorCenterBackgroundColor { get; }
        Color IndicatorCenterBackgroundHoverColor { get; }
        Color IndicatorMagnifyingGlassStrokeColor { get; }

        Color LabelBackColor { get; }
        Color LabelForeColor { get; }
        Color LighterLabelTextColor { get; }
        Color TemplateDownloadCountLabelTextColor { get; }

        /// <summary>
        /// Form borders have one member each for top, bottom and sides, plus separate left and
        /// right accent colors.
        /// </summary>
        Color FormRightBorderAccentColor { get; }
        Color FormLeftBorderAccentColor { get; }
        Color FormSideBorderColor { get; }
        Color FormBottomBorderColor { get; }
        Color FormTopBorderColor { get; }

        Color PadlockColor { get; }
        Color PadlockBackgroundColor { get; }

        Color SecondarySelectedColor { get; }
        Color TableHeaderDividerLineDark { get; }
        Color TableHeaderDividerLineLight { get; }
        Color TableInsertUnselectedCellBorderColor { get; }
        Color TableInsertSelectedCellBorderColor { get; }
        Color TableInsertSelectedCellFillColor { get; }

        Color TableDragSplitterColor { get; }
        Color TableCellSelectionColor { get; }
        Color GuideLineColor { get; }
        Color ShapeAdornerBackgroundColor { get; }
        Color ShapeAdornerTextColor { get; }
        Color MenuItemHeaderBackgroundColor { get; }
        /// <summary>
        /// Timeline animation colors come as dark and light pairs, with a second pair for the
        /// selected case. Motion paths have a plain and a selected color.
        /// </summary>
        Color TimelineAnimationDarkColor { get; }
        Color TimelineAnimationLightColor { get; }
        Color TimelineAnimationSelectedDarkColor { get; }
        Color TimelineAnimationSelectedLightColor { get; }

        Color TimelineMotionPathColor { get; }
        Color TimelineMotionPathSelectedColor { get; }

        Color DummySlideLayerBackgroundColor { get; }
        Color DummySlideLayerTextColor { get; }

        Color VoiceComboBoxNewBadgeBackgroundColor { get; }
        Color VoiceComboBoxSeparatorColor { get; }

        Color CollapsibleTabsControlBackgroundColor { get; }

        Color SimpleButtonBackgroundColor { get; }
        Color SimpleButtonBorderColor { get; }
        Color SimpleButtonTextColor { get; }

        Color TeamMediaMediumOpacityMask { get; }

        Color ForegroundMain { get; }
        Color ForegroundMainLight { get; }
        /// <summary>
        /// These are two corner colors, top right and bottom left, and the interface gives no stops
        /// or angle for blending them.
        /// </summary>
        Color AiGradientTopRight { get; }
        Color AiGradientBottomLeft { get; }

        Color DialogBannerBackground { get; }
        Color BackgroundLight { get; }
        Color ErrorListFeedbackCheckedColor { get; }
    }
}
