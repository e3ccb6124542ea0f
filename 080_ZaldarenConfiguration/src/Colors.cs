/*
 * Supplies the user interface palette as named hex color strings, grouped loosely by control or
 * screen: buttons, tabs, timeline, tables, ribbon, combo boxes, toasts and more. The class holds
 * data only, with no methods, no constructor and no changing state except its final member, so
 * there is no call order to respect. Nothing here parses or validates a value; each consumer
 * converts the string it reads. Values use either a six-digit form or an eight-digit form with one
 * extra leading byte, and many literals are repeated verbatim under several names instead of being
 * shared through one member.
 */
namespace Zaldaren.Configuration
{
  /// <summary>
  /// Being static, the class cannot be instantiated or derived from, and members are read as
  /// Colors.Name. Every member but the last is const, so its literal is copied into each caller's
  /// compiled code; after a value is edited here, assemblies that use it keep the old literal until
  /// they are rebuilt.
  /// </summary>
  public static class Colors
  {
    /// <summary>
    /// Each value is a plain string, so a malformed literal, such as one with a missing digit,
    /// still compiles and can only fail where a consumer parses it. In the six-digit form the pairs
    /// are red, green and blue: #227AC6 gives red 0x22 = 34, green 0x7A = 122 and blue 0xC6 = 198.
    /// </summary>
    public const string AccessibilityAndChatLinkText = "#227AC6";
    /// <summary>
    /// The hover value #DCEDF9 and pushed value #AFD6F1 reappear under many later names, for
    /// example ToolButtonHoverColor and ToolButtonDownColor, RadioButtonHoverFillColor and
    /// RadioButtonDownFillColor, and CheckBoxHoverBackground and CheckBoxDownBackground. They are
    /// copies, not references, so changing this pair restyles only code that reads these two
    /// members.
    /// </summary>
    public const string CaptionButtonHoverColor = "#DCEDF9";
    public const string CaptionButtonPushedColor = "#AFD6F1";
    public const string SeparatorLightColor = "#DCE2E6";
    public const string ButtonNormalTextColor = "#FFFFFF";
    public const string ButtonDisabledFillColor = "#D0E6F5";
    /// <summary>
    /// By channel values the pressed fill is the darkest of the three and the hover fill the
    /// lightest: red runs 0x0A for down, 0x14 for normal and 0x32 for hover, and green and blue
    /// rise in the same order.
    /// </summary>
    public const string ButtonDownFillColor = "#0A74BE";
    public const string ButtonHoverFillColor = "#3298E0";
    public const string ButtonNormalFillColor = "#1486D6";
    /// <summary>
    /// The four ButtonDefault members hold exactly the values of ButtonNormalFillColor,
    /// ButtonHoverFillColor, ButtonDownFillColor and ButtonDisabledFillColor: #1486D6, #3298E0,
    /// #0A74BE and #D0E6F5. They are independent constants, so editing one set leaves the other
    /// unchanged.
    /// </summary>
    public const string ButtonDefaultColor = "#1486D6";
    public const string ButtonDefaultHoverColor = "#3298E0";
    public const string ButtonDefaultDownColor = "#0A74BE";
    public const string ButtonDefaultDisabledColor = "#D0E6F5";
    public const string StatusBarBackgroundColor = "#39353D";
    public const string StatusBarTextColor = "#ACA9B1";
    public const string StatusBarSecondaryColor = "#615D64";
    /// <summary>
    /// StatusBarErrorColor is the same literal, #EB0000, as Critical and ToastCriticalIcon further
    /// down; IconRed carries it again with an explicit FF prefix.
    /// </summary>
    public const string StatusBarErrorColor = "#EB0000";
    public const string StageSplitterColor = "#DDE3E7";
    /// <summary>
    /// Three splitter values differ: SplitterColor #EAEAEA, which LightBorderLine repeats,
    /// StageSplitterColor #DDE3E7 just above, and TimelineSplitterColor #AEB2C2. Each splitter has
    /// to be changed through its own member.
    /// </summary>
    public const string SplitterColor = "#EAEAEA";
    public const string TabColor = "#FFFFFF";
    public const string TabSelectedColor = "#1486D6";
    public const string TabNormalTextColor = "#55676E";
    public const string TabSelectedTextColor = "#FFFFFF";
    public const string TabHoverColor = "#DCEDF9";
    /// <summary>
    /// #B9C1C7 is also the value of ThumbnailBackgroundColor, FormViewBackgroundColor and
    /// MediaButtonNormalColor. StoryboardBackgroundColor is #B9C0C7, one digit different, so an
    /// exact text search for either literal will not find the other.
    /// </summary>
    public const string StageBackgroundColor = "#B9C1C7";
    public const string ScenesListBackgroundColor = "#F2F5F7";
    public const string RibbonApplicationMenuBackground = "#FFFFFF";
    public const string ToolTipBackgroundColor = "#FFFFFF";
    public const string ToolTipBorderColor = "#DDE3E7";
    public const string RibbonChunkTextColor = "#535459";
    public const string ToolButtonTextColor = "#404040";
    public const string SlideOutlineColor = "#E0E0E0";
    public const string SlideOutlineShadowColor = "#E8E8E8";
    public const string SlideOutlineBottomColor = "#D5D5D5";
    /// <summary>
    /// The selected toggle state is white text on #1486D6, and the unselected state is #55676E text
    /// on white with a #DDE3E7 border. Hover moves the selected background to #3298E0 and the
    /// unselected one to #DCEDF9, so each state has its own hover value.
    /// </summary>
    public const string ToggleButtonSelectedBackColor = "#1486D6";
    public const string ToggleButtonSelectedHoverColor = "#3298E0";
    public const string ToggleButtonUnselectedBackColor = "#FFFFFF";
    public const string ToggleButtonUnselectedHoverColor = "#DCEDF9";
    public const string ToggleButtonSelectedForeColor = "#FFFFFF";
    public const string ToggleButtonUnselectedForeColor = "#55676E";
    public const string ToggleButtonUnselectedBorderColor = "#DDE3E7";
    public const string TrackBarChannelColor = "#DDE3E7";
    public const string TrackBarThumbColor = "#1486D6";
    public const string ButtonTextDisabledColor = "#A8A8A8";
    public const string CheckBoxBackground = "#FFFFFF";
    public const string CheckBoxDisabledBackground = "#F2F2F2";
    public const string CheckBoxInactiveColor = "#C7D0D6";
    public const string ErrorListBackgroundColor = "#F8F9F9";
    /// <summary>
    /// Column header backgrounds darken with interaction: #F2F2F2 at rest, #E8E8E8 on hover and
    /// #D5D5D5 when pressed. These are the same literals as SlideOutlineShadowColor and
    /// SlideOutlineBottomColor.
    /// </summary>
    public const string ErrorListColumnHeaderBackgroundColor = "#F2F2F2";
    public const string ErrorListColumnHeaderTopBorderColor = "#D8D8D8";
    public const string ErrorListColumnHeaderHoverBackgroundColor = "#E8E8E8";
    public const string ErrorListColumnHeaderPressedBackgroundColor = "#D5D5D5";
    public const string RadioButtonFillColor = "#FFFFFF";
    public const string RadioButtonFillColorDisabled = "#F2F2F2";
    /// <summary>
    /// Disabled radio buttons keep the normal border value #C7D0D6 and draw the check in that same
    /// value, so only RadioButtonFillColorDisabled (#F2F2F2 instead of #FFFFFF) changes the body.
    /// Hover and down share border #1486D6 and differ only by fill, #DCEDF9 against #AFD6F1.
    /// </summary>
    public const string RadioButtonBorderColor = "#C7D0D6";
    public const string RadioButtonBorderHoverColor = "#1486D6";
    public const string RadioButtonBorderDownColor = "#1486D6";
    public const string RadioButtonBorderDisabledColor = "#C7D0D6";
    public const string RadioButtonHoverFillColor = "#DCEDF9";
    public const string RadioButtonDownFillColor = "#AFD6F1";
    public const string RadioButtonCheckFillColor = "#1486D6";
    public const string RadioButtonCheckFillDisabledColor = "#C7D0D6";
    public const string RadioButtonCheckBorderDisabledColor = "#C7D0D6";
    public const string NumericUpDownTextBackgroundColor = "#FFFFFF";
    public const string NumericUpDownTextBackgroundDisabledColor = "#F2F2F2";
    public const string GridListBorderOuterColor = "#A9A9A9";
    public const string GridListBorderMainColor = "#DDE3E7";
    public const string GridlistHeaderBackColor = "#EDF0F2";
    public const string GridListDragWindowColor = "#1486D6";
    public const string NewFeatureCalloutBadgeBackgroundColor = "#0098EB";
    public const string NewFeatureCalloutBackgroundColor = "#F0FBFF";
    public const string NewFeatureCalloutBorderColor = "#00AFF0";
    public const string NewFeatureCalloutTextColor = "#000000";
    public const string NewFeatureCalloutPrimaryButtonHoverColor = "#4A4A4A";
    public const string NewFeatureCalloutSecondaryButtonHoverColor = "#DCE2E6";
    /// <summary>
    /// The numeric up-down border rests at #D2D2D2, the same as TextBoxBorderColor,
    /// ComboBoxBorderColor and ControlBorderColor. Its spin buttons step from #F5F5F5 through hover
    /// #DCEDF9 to pressed #AFD6F1.
    /// </summary>
    public const string NumericUpDownBorderColor = "#D2D2D2";
    public const string NumericUpDownBorderHoverColor = "#AFD6F1";
    public const string NumericUpDownButtonColor = "#F5F5F5";
    public const string NumericUpDownButtonHoverColor = "#DCEDF9";
    public const string NumericUpDownButtonDownColor = "#AFD6F1";
    public const string ThumbnailBackgroundColor = "#B9C1C7";
    public const string TimelineZoomSliderColor = "#929DA6";
    public const string TimelineRulerColor = "#C1CBD2";
    public const string TimelineLayerOutlineColor = "#CDD6DC";
    public const string TimelineLayerSelectedOutlineColor = "#1E7CC4";
    public const string TimelinePlayheadSelectionColor = "#2088D3";
    public const string TimelinePlayheadColor = "#1486D6";
    public const string TimelineMarkerColor = "#808080";
    public const string TimelineHeaderBackground = "#F2F5F7";
    public const string TimelineIconOutline = "#C7D0D6";
    public const string TimelineIconOutlineSelected = "#9DC1DC";
    public const string TimelineLabelTextColor = "#55676E";
    public const string TimelineLabelSelectedTextColor = "#FFFFFF";
    public const string TimelineLayerDividerLineColor = "#EDF0F2";
    public const string TimelineDividerLineColor = "#DDE3E7";
    public const string TimelineHeaderDividerLineColor = "#D4DCE1";
    public const string TimelineLayerSelectedDividerLineColor = "#9DC1DC";
    /// <summary>
    /// A selected layer's row uses the pale #D8EAF7, which TableInsertSelectedCellFillColor
    /// repeats, while TimelineLayerSelectedBackgroundColor is the full #1486D6. Label text switches
    /// from #55676E to white through TimelineLabelSelectedTextColor.
    /// </summary>
    public const string TimelineLayerSelectedRowBackgroundColor = "#D8EAF7";
    public const string TimelineLayerBackgroundColor = "#E8EDF0";
    public const string TimelineLayerSelectedBackgroundColor = "#1486D6";
    /// <summary>
    /// Unselected and selected animation bars each have their own dark and light pair, #CED4D8 and
    /// #DEE3E6 against #2A65A3 and #3378C2. Restyling the selected pair therefore leaves the
    /// unselected pair untouched.
    /// </summary>
    public const string TimelineAnimationDarkColor = "#CED4D8";
    public const string TimelineAnimationLightColor = "#DEE3E6";
    public const string TimelineAnimationSelectedDarkColor = "#2A65A3";
    public const string TimelineAnimationSelectedLightColor = "#3378C2";
    public const string TimelineMotionPathColor = "#7F8183";
    public const string TimelineMotionPathSelectedColor = "#1A4570";
    public const string TrimmingOriginalPositionColor = "#969696";
    public const string TrimmingActivePositionColor = "#1486D6";
    public const string TrimmingInactivePositionColor = "#787878";
    public const string WaveColor = "#808080";
    public const string WaveSelectedColor = "#FFFFFF";
    public const string TextBoxForegroundDisabledColor = "#F2F2F2";
    public const string TextBoxBackgroundColor = "#FFFFFF";
    public const string TextBoxBackgroundDisabledColor = "#F2F2F2";
    public const string TextBoxBorderColor = "#D2D2D2";
    public const string TextBoxBorderColorFocused = "#1486D6";
    public const string TextBoxBorderColorHover = "#DCEDF9";
    public const string RibbonPopupHeading = "#D8D8D8";
    public const string RibbonPopupBackgroundColor = "#FFFFFF";
    public const string PanelBorderColor = "#DDE3E7";
    public const string ProgressBarBorderColor = "#1486D6";
    public const string SidePanelBackColor = "#F2F5F7";
    public const string TabDisabledTextColor = "#BABABA";
    public const string TableBackColor = "#FFFFFF";
    public const string TableForeColor = "#55676E";
    /// <summary>
    /// Every table item state gives its start and end gradient stops the same literal, so a
    /// gradient drawn between a One and Two pair renders as a flat fill. A visible gradient for a
    /// state requires its two members to differ. Focused, selected and unfocused states also share
    /// every value, #AFD6F1, so among these members only hover, with #DCEDF9 fill and stroke and an
    /// #AFD6F1 border, is visually distinct.
    /// </summary>
    public const string TableItemFocusedBackGradientOneColor = "#AFD6F1";
    public const string TableItemFocusedBackGradientTwoColor = "#AFD6F1";
    public const string TableItemFocusedBorderColor = "#AFD6F1";
    public const string TableItemFocusedStrokeGradientOneColor = "#AFD6F1";
    public const string TableItemFocusedStrokeGradientTwoColor = "#AFD6F1";
    public const string TableItemHoverBackGradientOneColor = "#DCEDF9";
    public const string TableItemHoverBackGradientTwoColor = "#DCEDF9";
    public const string TableItemHoverBorderColor = "#AFD6F1";
    public const string TableItemHoverStrokeGradientOneColor = "#DCEDF9";
    public const string TableItemHoverStrokeGradientTwoColor = "#DCEDF9";
    public const string TableItemSelectedBackGradientOneColor = "#AFD6F1";
    public const string TableItemSelectedBackGradientTwoColor = "#AFD6F1";
    public const string TableItemSelectedBorderColor = "#AFD6F1";
    public const string TableItemSelectedStrokeGradientOneColor = "#AFD6F1";
    public const string TableItemSelectedStrokeGradientTwoColor = "#AFD6F1";
    public const string TableItemTextColor = "#55676E";
    public const string TableItemUnfocusedBackGradientOneColor = "#AFD6F1";
    public const string TableItemUnfocusedBackGradientTwoColor = "#AFD6F1";
    public const string TableItemUnfocusedBorderColor = "#AFD6F1";
    public const string TableItemUnfocusedStrokeGradientOneColor = "#AFD6F1";
    public const string TableItemUnfocusedStrokeGradientTwoColor = "#AFD6F1";
    public const string ProgressBarForegroundShadowColor = "#1486D6";
    public const string TriggerHoverColor = "#DCEDF9";
    public const string ControlBorderColor = "#D2D2D2";
    /// <summary>
    /// The control border gradient, #DCE2E6 to #C2CDD4, matches TextBoxGradientNormalStartColor and
    /// TextBoxGradientNormalEndColor. #C2CDD4 alone is also ControlBorder, ImageBorder,
    /// ToolButtonBorderColor and ScreenRecorderPillBorder.
    /// </summary>
    public const string ControlBorderGradientStartColor = "#DCE2E6";
    public const string ControlBorderGradientEndColor = "#C2CDD4";
    public const string ControlDisabledBackColor = "#F2F2F2";
    /// <summary>
    /// Available and download-complete indicators share green #009245, and a generic failure uses
    /// #F7931E. A download indicator shows white on #1486D6. On hover, background and foreground
    /// swap to #1486D6 on white with a #1486D6 border, the same combination the queued indicator
    /// uses at rest, so these values alone do not tell a hovered download from a queued one.
    /// </summary>
    public const string IndicatorAvailableBackgroundColor = "#009245";
    public const string IndicatorDownloadBackgroundColor = "#1486D6";
    public const string IndicatorDownloadCompleteBackgroundColor = "#009245";
    public const string IndicatorDownloadForegroundColor = "#FFFFFF";
    public const string IndicatorDownloadHoverBackgroundColor = "#FFFFFF";
    public const string IndicatorDownloadHoverBorderColor = "#1486D6";
    public const string IndicatorDownloadHoverForegroundColor = "#1486D6";
    public const string IndicatorGenericFailureBackgroundColor = "#F7931E";
    public const string IndicatorQueuedBackgroundColor = "#FFFFFF";
    public const string IndicatorQueuedBorderColor = "#1486D6";
    public const string IndicatorQueuedForegroundColor = "#1486D6";
    public const string IndicatorThumbnailLoadingDarkBorderColor = "#E5E7E9";
    public const string IndicatorThumbnailLoadingLightBorderColor = "#F2F1F1";
    public const string IndicatorCenterBackgroundColor = "#1486D6";
    public const string IndicatorCenterBackgroundHoverColor = "#FFFFFF";
    public const string IndicatorMagnifyingGlassStrokeColor = "#FFFFFF";
    public const string LabelForeColor = "#55676E";
    public const string RibbonArrowDisabled = "#A0A0A0";
    public const string RibbonArrow = "#808080";
    public const string FormViewBackColor = "#F2F5F7";
    public const string FormViewTopBorderColor = "#CDD4D9";
    public const string FormViewBackgroundColor = "#B9C1C7";
    public const string FormViewBackgroundShadowColor = "#ACB5BD";
    public const string StatesPanelSelectedColor = "#AFD6F1";
    public const string TabTextColor = "#55676E";
    public const string TabTextSelectedColor = "#1486D6";
    public const string TimelineTabStripBorderColor = "#DDE3E7";
    public const string TimelineTabStripBackColor = "#FFFFFF";
    public const string TimelineSplitterColor = "#AEB2C2";
    public const string TimelineCollapseButtonColor = "#B6BFC3";
    public const string SlideLayersButtonPanelColor = "#F2F5F7";
    public const string SlidePropertiesIconColor = "#FFFFFF";
    public const string SlidePropertiesIconHoverColor = "#C3E5FE";
    public const string SlidePropertiesIconRowHoverColor = "#1486D6";
    public const string ControlDropShadowDarkColor = "#DBE0E3";
    public const string ControlDropShadowLightColor = "#F3F5F6";
    public const string MediaButtonDisabledColor = "#D9DEE2";
    public const string MediaButtonNormalColor = "#B9C1C7";
    public const string MediaButtonHoverColor = "#A1ACB1";
    public const string MediaButtonDownColor = "#1486D6";
    public const string TableRowColorOne = "#F5F5F5";
    public const string TableRowColorTwo = "#FFFFFF";
    public const string TableRowSelected = "#1486D6";
    public const string TableOutlineColor = "#FFFFFF";
    public const string TableHeaderColor = "#FFFFFF";
    public const string TableSelectedTextColor = "#FFFFFF";
    public const string TableTextColor = "#55676E";
    public const string StoryboardBackgroundColor = "#B9C0C7";
    /// <summary>
    /// BaseColor holds #1486D6, the literal repeated by dozens of members such as TabSelectedColor,
    /// TimelinePlayheadColor, ProgressBarForegroundColor and TeamMediaLinkText. Those members
    /// repeat the literal rather than refer to BaseColor, so changing BaseColor alone recolors only
    /// code that reads BaseColor itself.
    /// </summary>
    public const string BaseColor = "#1486D6";
    public const string WindowColor = "#FFFFFF";
    public const string WindowContrastTopColor = "#F5F5F5";
    public const string WindowContrastBottomColor = "#F5F5F5";
    public const string WindowTitleColor = "#F2F5F7";
    public const string WindowTitleBackgroundColor = "#DDE3E7";
    public const string WindowBorderColor = "#DDE3E7";
    public const string FormBottomPanelSeperatorColor = "#DDE3E7";
    public const string WindowTextColor = "#55676E";
    public const string WindowDisabledTextColor = "#404040";
    public const string WindowBottomPanelColor = "#F5F5F5";
    public const string CaptionGlyphNormalColor = "#D3D3D3";
    /// <summary>
    /// CaptionGlyphHoverColor and CaptionGlyphPushedColor are both #2A8DD4, so the glyph alone does
    /// not separate hover from pushed. The distinct CaptionButtonHoverColor and
    /// CaptionButtonPushedColor near the top of the class do.
    /// </summary>
    public const string CaptionGlyphHoverColor = "#2A8DD4";
    public const string CaptionGlyphPushedColor = "#2A8DD4";
    public const string CaptionGlyphDisabledColor = "#E2E5E7";
    public const string CaptionButtonHighlight = "#FBFCFD";
    public const string CaptionButtonBackground = "#DEE6F2";
    public const string SplashStatusFontColor = "#B0BABF";
    public const string LighterLabelTextColor = "#BDBDBD";
    public const string LabelTextColor = "#55676E";
    public const string HyperlinkBlue = "#0000FF";
    public const string HyperlinkBlue2 = "#0084d9";
    public const string GridListSelectedColor = "#1486D6";
    public const string TabStripColor = "#1486D6";
    public const string CaptionButtonFontColor = "#4B4B4B";
    /// <summary>
    /// This ButtonNormal group is gray and separate from the blue ButtonNormalFillColor family near
    /// the top, despite the shared prefix: ButtonNormalColor is #929DA6 and ButtonNormalFillColor
    /// is #1486D6. Within the group, each state's fill and border are equal: #929DA6 at rest,
    /// #AAB4BC on hover, #76838D when down and #E2E5E7 when disabled. The focused border reuses the
    /// hover value.
    /// </summary>
    public const string ButtonNormalColor = "#929DA6";
    public const string ButtonNormalBorderColor = "#929DA6";
    public const string ButtonNormalHoverColor = "#AAB4BC";
    public const string ButtonNormalHoverBorderColor = "#AAB4BC";
    public const string ButtonNormalFocusedBorderColor = "#AAB4BC";
    public const string ButtonDefaultFocusedBorderColor = "#1486D6";
    public const string ButtonNormalDownColor = "#76838D";
    public const string ButtonNormalDownBorderColor = "#76838D";
    public const string ButtonNormalDisabledColor = "#E2E5E7";
    public const string ButtonNormalDisabledBorderColor = "#E2E5E7";
    public const string ButtonDisabledTextColor = "#BABABA";
    public const string ButtonDefaultStrokeColor = "#1486D6";
    public const string ButtonTextColor = "#FFFFFF";
    public const string LearnMoreColor = "#55676E";
    public const string AltTextErrorColor = "#990000";
    public const string ComboBoxBackgroundColor = "#FFFFFF";
    public const string ComboBoxBorderColor = "#D2D2D2";
    public const string ComboBoxArrowColor = "#404040";
    /// <summary>
    /// The combo box arrow inverts on hover: dark #404040 on a white background at rest, white on
    /// #439EDE when hovered.
    /// </summary>
    public const string ComboBoxArrowHoverColor = "#FFFFFF";
    public const string ComboBoxArrowHoverBackgroundColor = "#439EDE";
    public const string ComboBoxArrowBackgroundColor = "#FFFFFF";
    public const string ComboBoxItemHoverColor = "#AFD6F1";
    public const string ComboBoxDisabledBackColor = "#F2F2F2";
    public const string ComboBoxEditBackgroundColor = "#FFFFFF";
    public const string ComboBoxTextColor = "#55676E";
    public const string ComboBoxSelectedTextColor = "#55676E";
    public const string ComboBoxDisabledTextColor = "#BABABA";
    public const string ComboBoxDropDownHeaderBackgroundColor = "#DDE3E7";
    public const string ComboBoxDropDownItemBackgroundColor = "#DCEDF9";
    public const string NonActiveDropDownArrowColor = "#878787";
    public const string TriggerLinkColor = "#4EA4E0";
    public const string TriggerLinkSelectedColor = "#AEDCFC";
    public const string TriggerLinkUnassignedColor = "#F85E57";
    public const string TriggerSeparatorColor = "#F1F1F1";
    public const string TriggerSelectedColor = "#1486D6";
    public const string SecondarySelectedColor = "#309DE3";
    public const string ToolButtonNormalColor = "#FFFFFF";
    public const string ToolButtonHoverColor = "#DCEDF9";
    public const string ToolButtonDownColor = "#AFD6F1";
    public const string ToolButtonDisabledColor = "#F2F2F2";
    public const string RibbonControlBorderColor = "#6A6A6A";
    public const string ToolButtonBorderColor = "#C2CDD4";
    public const string ToolButtonBorderDisabledColor = "#B8B8B8";
    public const string ToolButtonBorderDownColor = "#1486D6";
    public const string ToolButtonBorderHoverColor = "#1486D6";
    public const string CheckBoxHoverBackground = "#DCEDF9";
    public const string CheckBoxActiveColor = "#1486D6";
    public const string CheckBoxDownBackground = "#AFD6F1";
    public const string LightBorderLine = "#EAEAEA";
    public const string RadioButtonCheckBorderColor = "#1486D6";
    public const string StatesPanelHoverColor = "#DCEDF9";
    public const string RibbonHoverBorder = "#AFD6F1";
    public const string ProgressBarBackgroundColor = "#F2F5F7";
    public const string ProgressBarForegroundColor = "#1486D6";
    public const string ProgressBarShadowColor = "#E7ECEF";
    public const string RibbonBackground = "#F2F5F7";
    public const string RibbonTabStripBackground = "#FFFFFF";
    public const string RibbonTabBorder = "#DCE2E6";
    public const string RibbonSelectedTabText = "#1486D6";
    public const string RibbonTabText = "#55676E";
    public const string RibbonTextStyleModifiedColor = "#000000";
    public const string RibbonTextStyleModifiedColorLight = "#FFFFFF";
    public const string CollapsedChunkBackground = "#F2F2F2";
    public const string CollapsedChunkBorder = "#979797";
    public const string ControlHoverColor = "#DCEDF9";
    public const string ControlSelectedColor = "#AFD6F1";
    public const string SlideThumbnailHoverColor = "#404040";
    public const string SlideThumbnailSelectedColor = "#1486D6";
    public const string SceneFrameColor = "#DDE3E7";
    public const string SceneBackGroundColor = "#FFFFFF";
    public const string SceneHeaderBackGroundColor = "#F2F5F7";
    public const string SceneSelectedFrameColor = "#1486D6";
    public const string FloatingWindowArrowNormalColor = "#B0BABF";
    public const string RibbonContextualTabColor = "#AFD3ED";
    public const string BaseLayerSeparatorColor = "#DCE2E6";
    public const string SlideLayersButtonSeparatorColor = "#E1E3E4";
    /// <summary>
    /// Text box border gradients go from #DCE2E6 to #C2CDD4 normally and from #CFD6DC to #B1BDC5 on
    /// hover. The focused pair is #1486D6 at both stops, so the focused border is a flat fill.
    /// </summary>
    public const string TextBoxGradientNormalStartColor = "#DCE2E6";
    public const string TextBoxGradientNormalEndColor = "#C2CDD4";
    public const string TextBoxGradientHoverStartColor = "#CFD6DC";
    public const string TextBoxGradientHoverEndColor = "#B1BDC5";
    public const string TextBoxGradientFocusedStartColor = "#1486D6";
    public const string TextBoxGradientFocusedEndColor = "#1486D6";
    public const string TemplateDownloadCountLabelTextColor = "#808080";
    public const string FormRightBorderAccentColor = "#808080";
    public const string FormLeftBorderAccentColor = "#ACACAC";
    public const string FormSideBorderColor = "#999999";
    public const string FormBottomBorderColor = "#D1D1D1";
    public const string FormTopBorderColor = "#E6E6E6";
    public const string PadlockColor = "#FFFFFF";
    public const string PadlockBackgroundColor = "#1486D6";
    public const string TableHeaderDividerLineDark = "#D3D3D3";
    public const string TableHeaderDividerLineLight = "#EDEDED";
    public const string TableInsertUnselectedCellBorderColor = "#D5D5D5";
    public const string TableInsertSelectedCellBorderColor = "#89A7BB";
    public const string TableInsertSelectedCellFillColor = "#D8EAF7";
    public const string TableDragSplitterColor = "#00008B";
    public const string TableCellSelectionColor = "#787878";
    public const string ShapeAdornerBackgroundColor = "#656565";
    public const string ShapeAdornerTextColor = "#EDEDED";
    /// <summary>
    /// By value, GrayText (#C1C1C1) is the lighter of the two gray text members and LightGrayText
    /// (#636363) the darker. ToastStatusButtonPressedForeground repeats #636363.
    /// </summary>
    public const string BackgroundLight = "#EFEFEF";
    public const string BackgroundVeryLight = "#FAFAFA";
    /// <summary>
    /// ForegroundMain is #54676E, one digit away from the #55676E used by LabelForeColor,
    /// TabNormalTextColor, TableTextColor and many other text members. ScreenRecorderText repeats
    /// #54676E, so the two literals form separate groups when searching.
    /// </summary>
    public const string ForegroundMain = "#54676E";
    public const string ForegroundMainLight = "#D8D8D8";
    public const string ForegroundVeryDark = "#000000";
    public const string ForegroundLight = "#FFFFFF";
    public const string GrayText = "#C1C1C1";
    public const string LightGrayText = "#636363";
    public const string WindowTitleBarBackground = "#F2F5F7";
    public const string WindowTitleBarForeground = "#33545D";
    public const string WindowTitleBorder = "#DDE3E7";
    public const string ListViewHeaderBorder = "#E2E7EA";
    public const string TabForeground = "#55676E";
    public const string TabSelectedForeground = "#1486D6";
    public const string ControlDisabledBackground = "#F2F2F2";
    public const string ControlDisabledLightBackground = "#FAFAFA";
    public const string ControlDisabledBorder = "#B8B8B8";
    public const string ControlDisabledLightBorder = "#E1E1E1";
    public const string ControlSelectedBackground = "#AFD6F1";
    public const string ControlSelectedForeground = "#FFFFFF";
    public const string ControlSelectedBorder = "#BCC5CC";
    public const string ControlHoveredBackground = "#DCEDF9";
    public const string ControlHoveredBorder = "#AFD6F1";
    public const string PillDropdownSelectedBackground = "#D7EAF8";
    public const string ControlBorder = "#C2CDD4";
    public const string ImageBorder = "#C2CDD4";
    public const string ToolButtonBackground = "#FFFFFF";
    public const string PropertiesPanelBackground = "#F2F5F7";
    public const string AssetOutOfDateMarkerBackground = "#FFDF00";
    public const string VideoPlayerButton = "#FFFFFF";
    public const string AudioPlayerForeground = "#88856F";
    public const string AudioPlayerBackground = "#E7E8D6";
    public const string AudioPlayerBorderBackground = "#FFFFEF";
    public const string AudioPlayerBorderForeground = "#D1D0BE";
    public const string AudioGridRowVolumeMeterForeground = "#FFFFFF";
    public const string AudioGridRowVolumeMeterUnfocusedForeground = "#88856F";
    public const string AudioGridRowVolumeMeterBorder = "#909090";
    /// <summary>
    /// Selected data grid rows start at #1484D3, close to but not equal to BaseColor #1486D6. They
    /// darken to #0A74BE on hover, the ButtonDownFillColor literal, and to #0065B2 when pressed,
    /// the Blue700 literal.
    /// </summary>
    public const string DataGridRowSelectedBackground = "#1484D3";
    public const string DataGridRowSelectedHoverBackground = "#0A74BE";
    public const string DataGridRowSelectedPressedBackground = "#0065B2";
    public const string DataGridRowSelectedForeground = "#FFFFFF";
    public const string DataGridRowGroupItemBackground = "#DCEDF9";
    public const string DataGridRowGroupItemBorder = "#C7DBED";
    public const string PreviewBorder = "#D8D8D8";
    public const string PreviewBackground = "#E9EBED";
    /// <summary>
    /// ButtonTextDisabled repeats the value of ButtonTextDisabledColor, #A8A8A8, while the
    /// similarly named ButtonDisabledTextColor is #BABABA. The three are separate constants and are
    /// chosen by exact name.
    /// </summary>
    public const string ButtonTextDisabled = "#A8A8A8";
    public const string MenuItemHeaderBackgroundColor = "#E7E7E7";
    public const string MenuItemHeaderUndockIconColor = "#9F9F9F";
    public const string EmptyStateBackgroundGrey = "#F9F9F9";
    public const string TeamMediaGrey = "#CCCCCC";
    public const string TeamMediaGreyAa = "#8F8F8F";
    public const string TeamMediaDecorativeGrey = "#EEEEEE";
    public const string TeamMediaNotSelectedGrey = "#707070";
    public const string TeamMediaPrimaryDarkGrey = "#282828";
    public const string TeamMediaSelectedGrey = "#282828";
    public const string TeamMediaBackgroundGrey = "#F6F6F6";
    public const string TeamMediaSelectionBarBlue = "#0086DD";
    public const string TeamMediaSelectionHoverBorderBlue = "#A6D7F4";
    /// <summary>
    /// This is the first eight-digit value. Read in the #AARRGGBB layout used by WPF and other XAML
    /// frameworks, the leading pair is alpha. #66A6D7F4 is the TeamMediaSelectionHoverBorderBlue
    /// color #A6D7F4 at 0x66 = 102 of 255, which is 40 percent opacity. Whether a leading pair
    /// means alpha depends only on the length: eight digits, not six.
    /// </summary>
    public const string TeamMediaSelectionHoverBackgroundBlue = "#66A6D7F4";
    public const string TeamMediaButtonBlue = "#48BCF6";
    public const string TeamMediaButtonDisabledGray = "#C9C9CA";
    /// <summary>
    /// #99000000 is black at 0x99 = 153 of 255, which is 60 percent opacity.
    /// </summary>
    public const string TeamMediaHoverTransparentBlack = "#99000000";
    public const string TeamMediaSelectionBorderBlue = "#00A3FF";
    public const string TeamMediaToastNotificationsBackground = "#000000";
    public const string TeamMediaToastNotificationsErrorBackground = "#800020";
    public const string TeamMediaToastNotificationsText = "#FFFFFF";
    public const string TeamMediaToastNotificationsProgress = "#FFFFFF";
    public const string TeamMediaToastNotificationsCloseButton = "#FFFFFF";
    public const string TeamMediaLinkText = "#1486D6";
    public const string TeamMediaIcon = "#AAB3B7";
    public const string TeamMediaProgress = "#7D7D7D";
    public const string TeamMediaError = "#B30000";
    public const string TeamMediaMediumOpacityMask = "#EBEBEB";
    /// <summary>
    /// #140086DD keeps TeamMediaSelectionBarBlue's color #0086DD and adds alpha 0x14 = 20 of 255,
    /// under 8 percent. It sits beside the opaque #98D9F7 border.
    /// </summary>
    public const string TeamMediaInvalidSelectionBackground = "#140086DD";
    public const string TeamMediaInvalidSelectionBorder = "#98D9F7";
    public const string TeamMediaToastBackground = "#3C494E";
    public const string MarqueeBackground = "#FEFCE8";
    public const string MarqueeBorder = "#DDE3E7";
    public const string MarqueeForeground = "#888136";
    public const string NewFeatureBadgeBackground = "#007AB8";
    public const string BetaFeatureBadgeBackground = "#99E4FF";
    public const string LabsFeatureBadgeBackground = "#0097FB";
    public const string VoiceComboBoxNewBadgeBackground = "#007AB8";
    public const string VoiceComboBoxSeparator = "#EDEEEF";
    /// <summary>
    /// The leading 00 gives zero alpha, so this value draws nothing, whatever its color channels
    /// hold.
    /// </summary>
    public const string Transparent = "#00FFFFFF";
    public const string CollapsibleTabsControlBackgroundColor = "#E8EDF0";
    public const string AiGradientTopRight = "#21D2FE";
    public const string AiGradientBottomLeft = "#A236FE";
    public const string AiCalloutPointer = "#977BFC";
    /// <summary>
    /// In these scale members a higher number is darker: Blue800 #005492 is darker than Blue700
    /// #0065B2, and Blue100 #DDF4FD is pale; the same holds for Green800 and Green100. Blue700 is
    /// repeated by DataGridRowSelectedPressedBackground and Green100 by ToastSuccessBackground.
    /// </summary>
    public const string Blue800 = "#005492";
    public const string Blue700 = "#0065B2";
    public const string Blue100 = "#DDF4FD";
    public const string Green800 = "#2C6D00";
    public const string Green100 = "#E7FDD9";
    public const string DialogBannerBackground = "#FFFAF0";
    public const string DialogBannerBorder = "#FFDB94";
    public const string DialogBannerWarningIcon = "#FFB629";
    public const string NovaCreditBannerWarningIcon = "#EB9B00";
    /// <summary>
    /// Each Nova button keeps one set of color channels across its three states and varies only
    /// alpha. The primary is #080808 opaque, then alpha 0xCC = 204, 80 percent, on hover, and 0x80
    /// = 128, about 50 percent, when pressed; the secondary does the same with 8F9DA7.
    /// </summary>
    public const string NovaButtonBackground = "#080808";
    public const string NovaButtonBackgroundHover = "#CC080808";
    public const string NovaButtonBackgroundPressed = "#80080808";
    public const string NovaSecondaryButtonBackground = "#8F9DA7";
    public const string NovaSecondaryButtonBackgroundHover = "#CC8F9DA7";
    public const string NovaSecondaryButtonBackgroundPressed = "#808F9DA7";
    public const string MediaLibraryTabBorderBackground = "#E6EAED";
    public const string InfoColorLight = "#F1F0FF";
    /// <summary>
    /// #FFEB0000 is the red #EB0000 of Critical with an explicit FF alpha, fully opaque. Where
    /// six-digit values are read as opaque, both literals give the same color.
    /// </summary>
    public const string IconRed = "#FFEB0000";
    public const string WarningText = "#805400";
    public const string ControlHoverBackgroundBlue = "#F3F9FD";
    public const string Success = "#358201";
    public const string Critical = "#EB0000";
    public const string ErrorBubbleBackgroundColor = "#FFF0F0";
    public const string AiInfoColor = "#7565F1";
    public const string AiSparkleGradientLeft = "#9C15FF";
    public const string AiSparkleGradientRight = "#1EB4FB";
    public const string AiPanelGradientLeft = "#FBF2FF";
    public const string AiPanelGradientRight = "#F4FBFF";
    public const string AiPanelBorderGradientLeft = "#EFCCFF";
    public const string AiPanelBorderGradientRight = "#D2F1FE";
    /// <summary>
    /// The nine mask colors are distinct six-digit values, so none carries an alpha pair. Any
    /// translucency for a mask overlay has to come from the consumer, not from these literals.
    /// </summary>
    public const string AiImageEditMaskBlue = "#2F6BFF";
    public const string AiImageEditMaskRed = "#FF2D3D";
    public const string AiImageEditMaskGreen = "#19C45A";
    public const string AiImageEditMaskYellow = "#FFC400";
    public const string AiImageEditMaskPurple = "#9B3CFF";
    public const string AiImageEditMaskOrange = "#FF7A00";
    public const string AiImageEditMaskCyan = "#00C2E0";
    public const string AiImageEditMaskPink = "#FF4FB0";
    public const string AiImageEditMaskLime = "#A3E635";
    /// <summary>
    /// #D9262626 is dark gray at 0xD9 = 217 of 255, about 85 percent opacity. The hover value is
    /// white at 0x33 = 51, 20 percent, and the toggle ring is white at 0xB3 = 179, about 70
    /// percent.
    /// </summary>
    public const string ImageOverlayBackground = "#D9262626";
    public const string ImageOverlayHover = "#33FFFFFF";
    public const string ImageOverlayToggleRing = "#B3FFFFFF";
    public const string ImageComparisonDivider = "#FFFFFF";
    public const string ImageTransparencyLight = "#FFFFFF";
    public const string ImageTransparencyDark = "#949494";
    /// <summary>
    /// #66000000 is black at 40 percent opacity. The placeholder text below is black at 60 percent,
    /// #99000000, the same literal as TeamMediaHoverTransparentBlack.
    /// </summary>
    public const string ErrorListFeedbackBorderColor = "#66000000";
    public const string ErrorListFeedbackPlaceholderText = "#99000000";
    public const string ErrorListFeedbackCheckedColor = "#0FFFFFFF";
    public const string ErrorListFeedbackColorBgMono = "#FF000000";
    /// <summary>
    /// The feedback set mixes both lengths, so each value is read by its digit count. #1A1A1A has
    /// six digits and is an opaque dark gray with all three channels at 0x1A. #1A000000, used
    /// elsewhere, has eight digits and is black at alpha 0x1A. Several neighbors, such as #FFFFFFFF
    /// and #FF000000, spell out full opacity with an FF prefix.
    /// </summary>
    public const string ErrorListFeedbackColorBgSecondary = "#1A1A1A";
    public const string ErrorListFeedbackColorFgOnMono = "#FFFFFFFF";
    public const string ErrorListFeedbackColorFgPrimary = "#FFFFFFFF";
    public const string ErrorListFeedbackColorFgSecondary = "#FFAEAEAE";
    public const string ErrorListFeedbackColorBorderMid = "#33FFFFFF";
    public const string ErrorListFeedbackColorFgOnThemeHeavy = "#FF000000";
    public const string ErrorListFeedbackColorBgThemeHeavy = "#FFFFFFFF";
    public const string ErrorListFeedbackColorDisclaimer = "#B3FFFFFF";
    public const string ErrorListFeedbackColorIconBlue = "#FF007AB8";
    public const string ErrorListFeedbackColorIconBlueLight = "#FF4FBDF4";
    public const string ErrorListFeedbackColorIconGreen = "#FF55A722";
    /// <summary>
    /// Mouse-over and pressed overlays are white at 0x14 = 20 and 0x22 = 34 of 255, roughly 8 and
    /// 13 percent. The primary button instead switches to the opaque grays #FFE8E8E8 and #FFD0D0D0.
    /// </summary>
    public const string ErrorListFeedbackColorMouseOver = "#14FFFFFF";
    public const string ErrorListFeedbackColorPressed = "#22FFFFFF";
    public const string ErrorListFeedbackColorPrimaryMouseOver = "#FFE8E8E8";
    public const string ErrorListFeedbackColorPrimaryPressed = "#FFD0D0D0";
    /// <summary>
    /// Selection reuses IconBlueLight's channels 4FBDF4 at alpha 0x66, 40 percent, instead of that
    /// member's opaque FF.
    /// </summary>
    public const string ErrorListFeedbackColorSelection = "#664FBDF4";
    public const string ErrorListFeedbackColorButtonBorder = "#33000000";
    /// <summary>
    /// The call-to-action button is black at rest, and hover and pressed step lighter, to #1F1F1F
    /// and then #333333. The outline and ghost variants both use #F5F5F5 on hover, then #EEEEEE and
    /// #EBEBEB respectively when pressed.
    /// </summary>
    public const string ScreenRecorderCta = "#000000";
    public const string ScreenRecorderCtaHover = "#1F1F1F";
    public const string ScreenRecorderCtaPressed = "#333333";
    public const string ScreenRecorderCtaForeground = "#FFFFFF";
    public const string ScreenRecorderOutlineHover = "#F5F5F5";
    public const string ScreenRecorderOutlinePressed = "#EEEEEE";
    public const string ScreenRecorderGhostHover = "#F5F5F5";
    public const string ScreenRecorderGhostPressed = "#EBEBEB";
    public const string ScreenRecorderPillBorder = "#C2CDD4";
    public const string ScreenRecorderText = "#54676E";
    public const string ScreenRecorderTitleInactive = "#748186";
    /// <summary>
    /// Neutral icon hover and pressed are black at 0x1A = 26 and 0x33 = 51 of 255, about 10 and 20
    /// percent. The hover value is the same literal as ToastStatusButtonHoverBackground.
    /// </summary>
    public const string ScreenRecorderIconNeutralHover = "#1A000000";
    public const string ScreenRecorderIconNeutralPressed = "#33000000";
    /// <summary>
    /// The close caption uses #C42B1C, shared with ScreenRecorderErrorText, and changes to the
    /// darker #A72518 when pressed.
    /// </summary>
    public const string ScreenRecorderCaptionClose = "#C42B1C";
    public const string ScreenRecorderCaptionClosePressed = "#A72518";
    public const string ScreenRecorderErrorText = "#C42B1C";
    public const string ScreenRecorderRegionLightbox = "#66080E18";
    /// <summary>
    /// Each toast severity has a background, border and icon triple. Several of these repeat
    /// literals from elsewhere: the success background is Green100, the warning border is
    /// DialogBannerBorder, the warning icon is NovaCreditBannerWarningIcon and the critical icon is
    /// Critical. A change to a toast member does not reach those other names.
    /// </summary>
    public const string ToastSuccessBackground = "#E7FDD9";
    public const string ToastSuccessBorder = "#BFEEA0";
    public const string ToastSuccessIcon = "#74BB44";
    public const string ToastWarningBackground = "#FDF2DD";
    public const string ToastWarningBorder = "#FFDB94";
    public const string ToastWarningIcon = "#EB9B00";
    public const string ToastCriticalBackground = "#FDE2E2";
    public const string ToastCriticalBorder = "#FF9999";
    public const string ToastCriticalIcon = "#EB0000";
    /// <summary>
    /// Status button states are mostly translucent overlays. Hover is black at 0x1A, about 10
    /// percent; the pressed border is black at 0x26 = 38, about 15 percent; and the focus
    /// background is white at 0x08, about 3 percent. The opaque focus ring #0075CF is paired with a
    /// separate white gap value.
    /// </summary>
    public const string ToastStatusButtonHoverBackground = "#1A000000";
    public const string ToastStatusButtonPressedBorder = "#26000000";
    public const string ToastStatusButtonPressedForeground = "#636363";
    public const string ToastStatusButtonFocusBackground = "#08FFFFFF";
    public const string ToastStatusButtonFocusRing = "#0075CF";
    public const string ToastStatusButtonFocusRingGap = "#FFFFFF";
    public const string ToastStatusIconButtonHoverBackground = "#12000000";
    /// <summary>
    /// The three spinner members share the channels 0098EB and differ only in alpha: none given
    /// (six digits), 0x80 = 128 for about 50 percent, and 0x00 for fully transparent. A blend
    /// between any two of them changes only opacity, not color.
    /// </summary>
    public const string SpinnerBrand = "#0098EB";
    public const string SpinnerBrandHalfTransparent = "#800098EB";
    public const string SpinnerBrandTransparent = "#000098EB";
    /// <summary>
    /// GuideLineColor is the only member declared static rather than const, and it is neither
    /// readonly nor private, so any code can reassign it while the program runs, and every later
    /// read sees the new value. Because it is read at run time, callers pick up an edited
    /// initializer without being rebuilt. It cannot appear where C# needs a constant expression,
    /// such as an attribute argument, a switch case label or an optional parameter default, where
    /// the const members can.
    /// </summary>
    public static string GuideLineColor = "#FF00FF";
  }
}
