/*
 * Supplies the default colour palette for the Metro-styled controls as read-only properties, one
 * Color for each drawn element and state. Most properties parse a hex literal with
 * ColorTranslator.FromHtml each time they are read. Nothing is cached and no state is kept between
 * calls, so no call order matters and each get returns a fresh Color value. A few members work
 * differently: some forward to another property of this class, one reads the Windows system
 * palette and one parses a string from configuration. The start-page colour switches on the
 * running product, and CheckBoxColors builds a new lookup from MetroTheme.ColorTable on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using static Zaldaren.Instances;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// The class declares no fields; every member is a computed getter. Any two instances therefore
    /// return equal values. Reading a member has no side effects, but StartPageColor can throw and
    /// StartPageGradient does throw. The four interfaces are implemented through these public
    /// members. Because the class is sealed, it can't be subclassed to override single colours, so
    /// a different palette has to implement the interfaces itself.
    /// </summary>
    public sealed class DefaultMetroColorTable : IMetroColorTable, ICaptionColors, IComboBoxColors, ISyntaxColors
    {
        /// <summary>
        /// FromHtml turns the six-digit #RRGGBB form used throughout into a fully opaque colour
        /// with alpha 255. A mistyped literal fails only when its property is read, not when the
        /// class is created, so a typo in a rarely drawn element can stay hidden until that element
        /// is painted.
        /// </summary>
        public Color SeparatorLightColor => ColorTranslator.FromHtml("#DCE2E6");
        public Color ButtonNormalTextColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ButtonDisabledFillColor =>    ColorTranslator.FromHtml("#D0E6F5");
        /// <summary>
        /// The normal, hover, down and disabled fill colours are separate literals, one per button
        /// state. Changing the look of one state means editing only that property.
        /// </summary>
        public Color ButtonDownFillColor => ColorTranslator.FromHtml("#0A74BE");
        public Color ButtonHoverFillColor =>  ColorTranslator.FromHtml("#3298E0");
        public Color ButtonNormalFillColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// The four ButtonDefault* colours repeat the literals of ButtonNormalFillColor,
        /// ButtonHoverFillColor, ButtonDownFillColor and ButtonDisabledFillColor. They are
        /// independent copies, not references, so editing one side leaves its twin unchanged.
        /// </summary>
        public Color ButtonDefaultColor => ColorTranslator.FromHtml("#1486D6");
        public Color ButtonDefaultHoverColor => ColorTranslator.FromHtml("#3298E0");
        public Color ButtonDefaultDownColor => ColorTranslator.FromHtml("#0A74BE");
        public Color ButtonDefaultDisabledColor => ColorTranslator.FromHtml("#D0E6F5");
        public Color StatusBarBackgroundColor => ColorTranslator.FromHtml("#39353D");
        public Color StatusBarTextColor => ColorTranslator.FromHtml("#ACA9B1");
        /// <summary>
        /// Unlike its neighbours, this value comes from the Windows system palette rather than a
        /// fixed literal. It follows the user's system colour settings and can differ between
        /// machines.
        /// </summary>
        public Color ComboBoxArrowDownBackgroundColor => SystemColors.Menu;
        public Color StageSplitterColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color SplitterColor => ColorTranslator.FromHtml("#EAEAEA");
        public Color TabColor => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// The selected tab uses the same literal as TrackBarThumbColor, TimelinePlayheadColor,
        /// BaseColor and many other accent entries. A palette-wide accent change has to be made in
        /// each of these places separately.
        /// </summary>
        public Color TabSelectedColor => ColorTranslator.FromHtml("#1486D6");
        public Color TabNormalTextColor => ColorTranslator.FromHtml("#55676E");
        public Color TabSelectedTextColor =>ColorTranslator.FromHtml("#FFFFFF");
        public Color TabHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color StageBackgroundColor => ColorTranslator.FromHtml("#B9C1C7");
        public Color ScenesListBackgroundColor => ColorTranslator.FromHtml("#F2F5F7");
        public Color RibbonApplicationMenuBackground => ColorTranslator.FromHtml("#FFFFFF");
        public Color ToolTipBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ToolTipBorderColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color RibbonChunkTextColor => ColorTranslator.FromHtml("#535459");
        public Color ToolButtonTextColor => ColorTranslator.FromHtml("#404040");
        public Color SlideOutlineColor => ColorTranslator.FromHtml("#E0E0E0");
        public Color SlideOutlineShadowColor => ColorTranslator.FromHtml("#E8E8E8");
        public Color SlideOutlineBottomColor => ColorTranslator.FromHtml("#D5D5D5");
        /// <summary>
        /// The toggle button colours repeat tab literals. The selected back colour matches
        /// TabSelectedColor, the unselected hover matches TabHoverColor and the unselected fore
        /// colour matches TabNormalTextColor. Each one is still its own literal.
        /// </summary>
        public Color ToggleButtonSelectedBackColor => ColorTranslator.FromHtml("#1486D6");
        public Color ToggleButtonSelectedHoverColor => ColorTranslator.FromHtml("#3298E0");
        public Color ToggleButtonUnselectedBackColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ToggleButtonUnselectedHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color ToggleButtonSelectedForeColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ToggleButtonUnselectedForeColor => ColorTranslator.FromHtml("#55676E");
        public Color ToggleButtonUnselectedBorderColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color TrackBarChannelColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color TrackBarThumbColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// ButtonTextDisabledColor and ButtonDisabledTextColor are two distinct members with
        /// different literals. Code that asks for one doesn't get the other's value, so check the
        /// exact name when changing either.
        /// </summary>
        public Color ButtonTextDisabledColor => ColorTranslator.FromHtml("#A8A8A8");
        public Color CheckBoxBackground => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// The disabled background literal here is shared with RadioButtonFillColorDisabled,
        /// NumericUpDownTextBackgroundDisabledColor, TextBoxBackgroundDisabledColor,
        /// ControlDisabledBackColor, ComboBoxDisabledBackColor, ToolButtonDisabledColor and
        /// CollapsedChunkBackground. Editing it keeps disabled controls matching only if all of
        /// those are changed together.
        /// </summary>
        public Color CheckBoxDisabledBackground => ColorTranslator.FromHtml("#F2F2F2");
        public Color CheckBoxInactiveColor => ColorTranslator.FromHtml("#C7D0D6");
        public Color ErrorListBackgroundColor => ColorTranslator.FromHtml("#F8F9F9");
        public Color RadioButtonFillColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color RadioButtonFillColorDisabled => ColorTranslator.FromHtml("#F2F2F2");
        /// <summary>
        /// The normal and disabled border colours of the radio button are the same literal. So are
        /// the disabled check fill and the disabled check border. Only the hover and down borders
        /// switch to the accent literal.
        /// </summary>
        public Color RadioButtonBorderColor => ColorTranslator.FromHtml("#C7D0D6");
        public Color RadioButtonBorderHoverColor => ColorTranslator.FromHtml("#1486D6");
        public Color RadioButtonBorderDownColor => ColorTranslator.FromHtml("#1486D6");
        public Color RadioButtonBorderDisabledColor => ColorTranslator.FromHtml("#C7D0D6");
        public Color RadioButtonHoverFillColor => ColorTranslator.FromHtml("#DCEDF9");
        /// <summary>
        /// The down fill uses the same literal as the pressed and selected states elsewhere, such
        /// as NumericUpDownButtonDownColor, ToolButtonDownColor and ControlSelectedColor.
        /// </summary>
        public Color RadioButtonDownFillColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color RadioButtonCheckFillColor => ColorTranslator.FromHtml("#1486D6");
        public Color RadioButtonCheckFillDisabledColor => ColorTranslator.FromHtml("#C7D0D6");
        public Color RadioButtonCheckBorderDisabledColor => ColorTranslator.FromHtml("#C7D0D6");
        public Color NumericUpDownTextBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color NumericUpDownTextBackgroundDisabledColor => ColorTranslator.FromHtml("#F2F2F2");
        public Color GridListBorderOuterColor => ColorTranslator.FromHtml("#A9A9A9");
        public Color GridListBorderMainColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color GridlistHeaderBackColor => ColorTranslator.FromHtml("#EDF0F2");
        public Color GridListDragWindowColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// This border literal is also used by TextBoxBorderColor, ComboBoxBorderColor and
        /// ControlBorderColor, so these input borders look alike only while all four are kept
        /// equal.
        /// </summary>
        public Color NumericUpDownBorderColor => ColorTranslator.FromHtml("#D2D2D2");
        public Color NumericUpDownBorderHoverColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color NumericUpDownButtonColor => ColorTranslator.FromHtml("#F5F5F5");
        public Color NumericUpDownButtonHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color NumericUpDownButtonDownColor => ColorTranslator.FromHtml("#AFD6F1");
        /// <summary>
        /// The thumbnail background shares its literal with StageBackgroundColor,
        /// FormViewBackgroundColor and MediaButtonNormalColor.
        /// </summary>
        public Color ThumbnailBackgroundColor => ColorTranslator.FromHtml("#B9C1C7");
        public Color TimelineZoomSliderColor => ColorTranslator.FromHtml("#929DA6");
        public Color TimelineRulerColor => ColorTranslator.FromHtml("#C1CBD2");
        public Color TimelineLayerOutlineColor => ColorTranslator.FromHtml("#CDD6DC");
        public Color TimelineLayerSelectedOutlineColor => ColorTranslator.FromHtml("#1E7CC4");
        public Color TimelinePlayheadSelectionColor => ColorTranslator.FromHtml("#2088D3");
        /// <summary>
        /// The playhead and TimelineLayerSelectedBackgroundColor share the accent literal, while
        /// TimelinePlayheadSelectionColor and TimelineLayerSelectedOutlineColor each have their own
        /// value.
        /// </summary>
        public Color TimelinePlayheadColor => ColorTranslator.FromHtml("#1486D6");
        public Color TimelineMarkerColor => ColorTranslator.FromHtml("#808080");
        public Color TimelineHeaderBackground => ColorTranslator.FromHtml("#F2F5F7");
        public Color TimelineIconOutline => ColorTranslator.FromHtml("#C7D0D6");
        public Color TimelineIconOutlineSelected => ColorTranslator.FromHtml("#9DC1DC");
        public Color TimelineLabelTextColor => ColorTranslator.FromHtml("#55676E");
        public Color TimelineLabelSelectedTextColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TimelineLayerDividerLineColor => ColorTranslator.FromHtml("#EDF0F2");
        public Color TimelineDividerLineColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color TimelineHeaderDividerLineColor => ColorTranslator.FromHtml("#D4DCE1");
        public Color TimelineLayerSelectedDividerLineColor => ColorTranslator.FromHtml("#9DC1DC");
        public Color TimelineLayerSelectedRowBackgroundColor => ColorTranslator.FromHtml("#D8EAF7");
        public Color TimelineLayerBackgroundColor => ColorTranslator.FromHtml("#E8EDF0");
        public Color TimelineLayerSelectedBackgroundColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// The three trimming markers are told apart by colour alone: the original and inactive
        /// positions use two different neutral literals, and the active position uses the accent
        /// literal.
        /// </summary>
        public Color TrimmingOriginalPositionColor => ColorTranslator.FromHtml("#969696");
        public Color TrimmingActivePositionColor => ColorTranslator.FromHtml("#1486D6");
        public Color TrimmingInactivePositionColor => ColorTranslator.FromHtml("#787878");
        public Color WaveColor => ColorTranslator.FromHtml("#808080");
        public Color WaveSelectedColor => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// This forwards to ComboBoxDisabledTextColor rather than holding a literal, so disabled
        /// text in text boxes and combo boxes stays the same. Changing the combo box value changes
        /// this one too.
        /// </summary>
        public Color TextBoxForegroundDisabledColor => ComboBoxDisabledTextColor;
        public Color TextBoxBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TextBoxBackgroundDisabledColor => ColorTranslator.FromHtml("#F2F2F2");
        public Color TextBoxBorderColor => ColorTranslator.FromHtml("#D2D2D2");
        public Color TextBoxBorderColorFocused => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// The hover border reuses the light hover fill literal used by TabHoverColor and
        /// ToolButtonHoverColor, while the focused border switches to the accent literal.
        /// </summary>
        public Color TextBoxBorderColorHover => ColorTranslator.FromHtml("#DCEDF9");
        public Color RibbonPopupHeading => ColorTranslator.FromHtml("#D8D8D8");
        public Color RibbonPopupBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color PanelBorderColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color ProgressBarBorderColor => ColorTranslator.FromHtml("#1486D6");
        public Color SidePanelBackColor => ColorTranslator.FromHtml("#F2F5F7");
        public Color TabDisabledTextColor => ColorTranslator.FromHtml("#BABABA");
        public Color TableBackColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TableForeColor => ColorTranslator.FromHtml("#55676E");
        /// <summary>
        /// All five members of the focused, selected and unfocused groups (back gradient one and
        /// two, border, stroke gradient one and two) return the same literal. The two ends of each
        /// gradient pair are therefore equal, and these three states can't be told apart by colour.
        /// </summary>
        public Color TableItemFocusedBackGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemFocusedBackGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemFocusedBorderColor =>  ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemFocusedStrokeGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemFocusedStrokeGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        /// <summary>
        /// Only the hover group differs: its back and stroke gradients use the lighter hover
        /// literal, while its border keeps the literal of the other three states.
        /// </summary>
        public Color TableItemHoverBackGradientOneColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color TableItemHoverBackGradientTwoColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color TableItemHoverBorderColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemHoverStrokeGradientOneColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color TableItemHoverStrokeGradientTwoColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color TableItemSelectedBackGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemSelectedBackGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemSelectedBorderColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemSelectedStrokeGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemSelectedStrokeGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemTextColor => ColorTranslator.FromHtml("#55676E");
        public Color TableItemUnfocusedBackGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemUnfocusedBackGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemUnfocusedBorderColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemUnfocusedStrokeGradientOneColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color TableItemUnfocusedStrokeGradientTwoColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color ProgressBarForegroundShadowColor => ColorTranslator.FromHtml("#1486D6");
        public Color TriggerHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color ControlBorderColor => ColorTranslator.FromHtml("#D2D2D2");
        /// <summary>
        /// These two gradient ends repeat TextBoxGradientNormalStartColor and
        /// TextBoxGradientNormalEndColor as separate literals.
        /// </summary>
        public Color ControlBorderGradientStartColor => ColorTranslator.FromHtml("#DCE2E6");
        public Color ControlBorderGradientEndColor => ColorTranslator.FromHtml("#C2CDD4");
        public Color ControlDisabledBackColor => ColorTranslator.FromHtml("#F2F2F2");

        /// <summary>
        /// A new Dictionary is built on every read, so a caller may change its copy without
        /// affecting others. The cost is one allocation and twelve lookups per access. Each of the
        /// twelve CheckBoxState values appears exactly once, so indexing with any defined state
        /// finds an entry. The collection initializer calls Add, so a repeated key would throw
        /// ArgumentException on every read. The colours come from MetroTheme.ColorTable, not from
        /// this instance. Color.Empty fills each slot, including all four mixed states, where no
        /// colour is set. For example, CheckedHot yields CheckBoxActiveColor paired with
        /// Color.White.
        /// </summary>
        public IDictionary<CheckBoxState, Tuple<Color, Color>> CheckBoxColors => new Dictionary<CheckBoxState, Tuple<Color, Color>>
        {
          { CheckBoxState.CheckedDisabled, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.CheckedHot, new Tuple<Color, Color>(MetroTheme.ColorTable.CheckBoxActiveColor , Color.White)},
          { CheckBoxState.CheckedNormal, new Tuple<Color, Color>(MetroTheme.ColorTable.CheckBoxActiveColor , Color.White)},
          { CheckBoxState.CheckedPressed, new Tuple<Color, Color>(MetroTheme.ColorTable.CheckBoxActiveColor , Color.White)},
          { CheckBoxState.MixedDisabled, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.MixedHot, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.MixedNormal, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.MixedPressed, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.UncheckedDisabled, new Tuple<Color, Color>(Color.Empty, MetroTheme.ColorTable.ButtonDisabledTextColor)},
          { CheckBoxState.UncheckedHot, new Tuple<Color, Color>(MetroTheme.ColorTable.CheckBoxHoverBackground , Color.Empty )},
          { CheckBoxState.UncheckedNormal, new Tuple<Color, Color>(Color.Empty, Color.Empty)},
          { CheckBoxState.UncheckedPressed, new Tuple<Color, Color>(MetroTheme.ColorTable.CheckBoxActiveColor, Color.White)},
        };

        /// <summary>
        /// The available and download-complete indicators share one literal. The download, queued
        /// and hover variants reuse the accent literal, with white as the contrasting side.
        /// </summary>
        public Color IndicatorAvailableBackgroundColor => ColorTranslator.FromHtml("#009245");
        public Color IndicatorDownloadBackgroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorDownloadCompleteBackgroundColor => ColorTranslator.FromHtml("#009245");
        public Color IndicatorDownloadForegroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color IndicatorDownloadHoverBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color IndicatorDownloadHoverBorderColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorDownloadHoverForegroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorGenericFailureBackgroundColor => ColorTranslator.FromHtml("#F7931E");
        public Color IndicatorQueuedBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color IndicatorQueuedBorderColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorQueuedForegroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorThumbnailLoadingDarkBorderColor => ColorTranslator.FromHtml("#E5E7E9");
        public Color IndicatorThumbnailLoadingLightBorderColor => ColorTranslator.FromHtml("#F2F1F1");
        public Color IndicatorCenterBackgroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color IndicatorCenterBackgroundHoverColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color IndicatorMagnifyingGlassStrokeColor => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// Color.Transparent has alpha 0, so labels using it draw no background fill of their own.
        /// </summary>
        public Color LabelBackColor => Color.Transparent;
        public Color LabelForeColor => ColorTranslator.FromHtml("#55676E");
        public Color RibbonArrowDisabled => ColorTranslator.FromHtml("#A0A0A0");
        public Color RibbonArrow => ColorTranslator.FromHtml("#808080");
        public Color FormViewBackColor =>  ColorTranslator.FromHtml("#F2F5F7");
        public Color FormViewTopBorderColor => ColorTranslator.FromHtml("#CDD4D9");
        public Color FormViewBackgroundColor => ColorTranslator.FromHtml("#B9C1C7");
        public Color FormViewBackgroundShadowColor => ColorTranslator.FromHtml("#ACB5BD"); 
        public Color StatesPanelSelectedColor =>     ColorTranslator.FromHtml("#AFD6F1");
        public Color TabTextColor => ColorTranslator.FromHtml("#55676E");
        public Color TabTextSelectedColor => ColorTranslator.FromHtml("#1486D6");
        // The quiz selector tabs' text takes the colour of the other tabs' text.
        public Color QuizTabTextColor => TabTextColor;
        public Color TimelineTabStripBorderColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color TimelineTabStripBackColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TimelineSplitterColor => ColorTranslator.FromHtml("#AEB2C2");
        public Color TimelineCollapseButtonColor => ColorTranslator.FromHtml("#B6BFC3");
        public Color SlideLayersButtonPanelColor =>  ColorTranslator.FromHtml("#F2F5F7");
        public Color SlidePropertiesIconColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color SlidePropertiesIconHoverColor => ColorTranslator.FromHtml("#C3E5FE");
        public Color SlidePropertiesIconRowHoverColor =>   ColorTranslator.FromHtml("#1486D6");
        public Color ControlDropShadowDarkColor => ColorTranslator.FromHtml("#DBE0E3");
        public Color ControlDropShadowLightColor => ColorTranslator.FromHtml("#F3F5F6");
        public Color MediaButtonDisabledColor => ColorTranslator.FromHtml("#D9DEE2");
        public Color MediaButtonNormalColor => ColorTranslator.FromHtml("#B9C1C7");
        public Color MediaButtonHoverColor => ColorTranslator.FromHtml("#A1ACB1");
        public Color MediaButtonDownColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// The two row colours alternate between striped rows. The selected row takes the accent
        /// literal, and TableSelectedTextColor is white to contrast with it.
        /// </summary>
        public Color TableRowColorOne => ColorTranslator.FromHtml("#F5F5F5");
        public Color TableRowColorTwo => ColorTranslator.FromHtml("#FFFFFF");
        public Color TableRowSelected =>  ColorTranslator.FromHtml("#1486D6");
        public Color TableOutlineColor =>   ColorTranslator.FromHtml("#FFFFFF");
        public Color TableHeaderColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TableSelectedTextColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color TableTextColor =>       ColorTranslator.FromHtml("#55676E");

        /// <summary>
        /// The colour is chosen on every read from the product reported by
        /// Zaldaren.Instances.ProductInformation, and it isn't stored. The name is fully qualified
        /// even though Zaldaren.Instances is imported statically.
        /// </summary>
        public Color StartPageColor
        {
            get
            {
                // Five products are mapped. Any other Product value reaches the default branch and
                // throws ArgumentOutOfRangeException, so adding a product means adding a case here
                // before the start page is drawn for it.
                switch (Zaldaren.Instances.ProductInformation.Product)
                {
                    case Product.Storyline:
                        // Color.FromArgb with three arguments sets alpha to 255. For example,
                        // Product.Storyline yields the opaque colour R=218, G=68, B=78.
                        return Color.FromArgb(218, 68, 78);
                    case Product.Presenter:
                        return Color.FromArgb(76, 125, 218);
                    case Product.Quizmaker:
                        return Color.FromArgb(195, 99, 178);
                    case Product.Engage:
                        return Color.FromArgb(136, 196, 79);
                    case Product.Peek:
                        return Color.FromArgb(97, 61, 155);
                    default:
                        // The exception carries no parameter name or message, so the product value
                        // must be found from context when it is raised.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Reading this property always throws NotSupportedException. The default table offers no
        /// start-page gradient, so callers can't probe it without catching the exception.
        /// </summary>
        public Tuple<float, Color>[] StartPageGradient { get { throw new NotSupportedException(); } }
        /// <summary>
        /// FromArgb(26, Color.White) keeps white's RGB and sets alpha to 26, about 26/255 ≈ 10%
        /// opacity. It is meant as a faint overlay rather than a solid fill.
        /// </summary>
        public Color StartPageHighlightColor => Color.FromArgb(26, Color.White);
        public Color StartPageLinkTextNormalColor => Color.White;
        /// <summary>
        /// All three channels are 200 and alpha is 255, so the hover text is an opaque neutral tone
        /// beside the white normal link text.
        /// </summary>
        public Color StartPageLinkTextHoverColor => Color.FromArgb(200, 200, 200);
        /// <summary>
        /// This forwards to StartPageColor, so it follows the product switch and throws in the same
        /// cases.
        /// </summary>
        public Color StartPageImageBorderColor => StartPageColor;
        
        public Color StoryboardBackgroundColor => ColorTranslator.FromHtml("#B9C0C7");
        public Color BaseColor => ColorTranslator.FromHtml("#1486D6");
        public Color WindowColor => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// The top and bottom contrast colours are the same literal, also used by
        /// WindowBottomPanelColor and TableRowColorOne.
        /// </summary>
        public Color WindowContrastTopColor => ColorTranslator.FromHtml("#F5F5F5");
        public Color WindowContrastBottomColor => ColorTranslator.FromHtml("#F5F5F5");
        public Color WindowTitleColor => ColorTranslator.FromHtml("#F2F5F7");
        public Color WindowTitleBackgroundColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color WindowBorderColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color FormBottomPanelSeperatorColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color WindowTextColor => ColorTranslator.FromHtml("#55676E");
        public Color WindowDisabledTextColor => ColorTranslator.FromHtml("#404040");
        public Color WindowBottomPanelColor => ColorTranslator.FromHtml("#F5F5F5");
        public Color CaptionGlyphNormalColor => ColorTranslator.FromHtml("#D3D3D3");
        /// <summary>
        /// The hover and pushed glyph colours are the same literal, so only the button behind the
        /// glyph changes between these states. CaptionButtonPushedColor and CaptionButtonHoverColor
        /// supply those backgrounds.
        /// </summary>
        public Color CaptionGlyphHoverColor => ColorTranslator.FromHtml("#2A8DD4");
        public Color CaptionGlyphPushedColor => ColorTranslator.FromHtml("#2A8DD4");
        /// <summary>
        /// The disabled glyph shares its literal with ButtonNormalDisabledColor.
        /// </summary>
        public Color CaptionGlyphDisabledColor => ColorTranslator.FromHtml("#E2E5E7");
        public Color CaptionButtonPushedColor => ColorTranslator.FromHtml("#AFD6F1");

        public Color CaptionButtonHighlight => ColorTranslator.FromHtml("#FBFCFD");
        public Color CaptionButtonBackground => ColorTranslator.FromHtml("#DEE6F2");
        public Color CaptionButtonHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color SplashStatusFontColor => ColorTranslator.FromHtml("#B0BABF");
        public Color LabelTextColor => ColorTranslator.FromHtml("#55676E");
        public Color LighterLabelTextColor => ColorTranslator.FromHtml("#BDBDBD");
        public Color GridListSelectedColor => ColorTranslator.FromHtml("#1486D6");
        public Color TabStripColor => ColorTranslator.FromHtml("#1486D6");
        public Color CaptionButtonFontColor => ColorTranslator.FromHtml("#4B4B4B");
        public Color BetaButtonFontColor => ColorTranslator.FromHtml("#4B4B4B");
        /// <summary>
        /// In every state of the normal button, the fill and border colours are the same literal.
        /// This holds for normal, hover, down and disabled, so the border can't be seen against the
        /// fill unless the two members are set apart.
        /// </summary>
        public Color ButtonNormalColor => ColorTranslator.FromHtml("#929DA6");
        public Color ButtonNormalBorderColor => ColorTranslator.FromHtml("#929DA6");
        public Color ButtonNormalHoverColor => ColorTranslator.FromHtml("#AAB4BC");
        public Color ButtonNormalHoverBorderColor => ColorTranslator.FromHtml("#AAB4BC");

        /// <summary>
        /// The focused border of a normal button reuses the hover literal, while the default
        /// button's focused border uses the accent literal.
        /// </summary>
        public Color ButtonNormalFocusedBorderColor => ColorTranslator.FromHtml("#AAB4BC");
        public Color ButtonDefaultFocusedBorderColor =>  ColorTranslator.FromHtml("#1486D6");

        public Color ButtonNormalDownColor => ColorTranslator.FromHtml("#76838D");
        public Color ButtonNormalDownBorderColor => ColorTranslator.FromHtml("#76838D");
        public Color ButtonNormalDisabledColor => ColorTranslator.FromHtml("#E2E5E7");
        public Color ButtonNormalDisabledBorderColor => ColorTranslator.FromHtml("#E2E5E7");
        /// <summary>
        /// This disabled text literal is also used by ComboBoxDisabledTextColor and
        /// TabDisabledTextColor. CheckBoxColors reads it from MetroTheme.ColorTable for the
        /// UncheckedDisabled state.
        /// </summary>
        public Color ButtonDisabledTextColor => ColorTranslator.FromHtml("#BABABA");
        public Color ButtonDefaultStrokeColor => ColorTranslator.FromHtml("#1486D6");
        public Color ButtonTextColor => ColorTranslator.FromHtml("#FFFFFF");

        public Color LearnMoreColor => ColorTranslator.FromHtml("#55676E");
        public Color AltTextErrorColor => ColorTranslator.FromHtml("#990000");

        public Color ComboBoxBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ComboBoxBorderColor => ColorTranslator.FromHtml("#D2D2D2");
        public Color ComboBoxArrowColor => ColorTranslator.FromHtml("#404040");
        public Color ComboBoxArrowHoverColor => ColorTranslator.FromHtml("#FFFFFF");
        /// <summary>
        /// On hover, the arrow changes to white and its background to a separate hover literal,
        /// which is not the hover fill used by tool buttons or tabs.
        /// </summary>
        public Color ComboBoxArrowHoverBackgroundColor => ColorTranslator.FromHtml("#439EDE");
        public Color ComboBoxArrowBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ComboBoxItemHoverColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color ComboBoxDisabledBackColor => ColorTranslator.FromHtml("#F2F2F2");
        public Color ComboBoxEditBackgroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ComboBoxTextColor => ColorTranslator.FromHtml("#55676E");
        public Color ComboBoxSelectedTextColor => ColorTranslator.FromHtml("#55676E");
        public Color ComboBoxDisabledTextColor => ColorTranslator.FromHtml("#BABABA");
        public Color ComboBoxDropDownHeaderBackgroundColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color ComboBoxDropDownItemBackgroundColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color NonActiveDropDownArrowColor => ColorTranslator.FromHtml("#878787");
        public Color TriggerLinkColor => ColorTranslator.FromHtml("#4EA4E0");
        public Color TriggerLinkSelectedColor => ColorTranslator.FromHtml("#AEDCFC");
        /// <summary>
        /// Unassigned trigger links get a distinct literal so they stand out from the normal and
        /// selected link colours above.
        /// </summary>
        public Color TriggerLinkUnassignedColor => ColorTranslator.FromHtml("#F85E57");
        public Color TriggerSeparatorColor => ColorTranslator.FromHtml("#F1F1F1");
        public Color TriggerSelectedColor => ColorTranslator.FromHtml("#1486D6");
        public Color SecondarySelectedColor => ColorTranslator.FromHtml("#309DE3");
        public Color ToolButtonNormalColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color ToolButtonHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color ToolButtonDownColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color ToolButtonDisabledColor => ColorTranslator.FromHtml("#F2F2F2");
        public Color RibbonControlBorderColor => ColorTranslator.FromHtml("#6A6A6A");
        public Color ToolButtonBorderColor => ColorTranslator.FromHtml("#C2CDD4");
        public Color ToolButtonBorderDisabledColor => ColorTranslator.FromHtml("#B8B8B8");
        public Color ToolButtonBorderDownColor => ColorTranslator.FromHtml("#1486D6");
        public Color ToolButtonBorderHoverColor => ColorTranslator.FromHtml("#1486D6");
        /// <summary>
        /// CheckBoxColors reads CheckBoxHoverBackground and CheckBoxActiveColor from
        /// MetroTheme.ColorTable. When that table is an instance of this class, the hot and checked
        /// check box entries get these values.
        /// </summary>
        public Color CheckBoxHoverBackground => ColorTranslator.FromHtml("#DCEDF9");
        public Color CheckBoxActiveColor => ColorTranslator.FromHtml("#1486D6");
        public Color CheckBoxDownBackground => ColorTranslator.FromHtml("#AFD6F1");
        public Color LightBorderLine => ColorTranslator.FromHtml("#EAEAEA");

        public Color RadioButtonCheckBorderColor => ColorTranslator.FromHtml("#1486D6");
        public Color StatesPanelHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color RibbonHoverBorder => ColorTranslator.FromHtml("#AFD6F1");
        public Color ProgressBarBackgroundColor => ColorTranslator.FromHtml("#F2F5F7");
        public Color ProgressBarForegroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color ProgressBarShadowColor => ColorTranslator.FromHtml("#E7ECEF");
        public Color RibbonBackground => ColorTranslator.FromHtml("#F2F5F7");
        public Color RibbonTabStripBackground => ColorTranslator.FromHtml("#FFFFFF");
        public Color RibbonTabBorder => ColorTranslator.FromHtml("#DCE2E6");
        public Color RibbonSelectedTabText => ColorTranslator.FromHtml("#1486D6");
        public Color RibbonTabText => ColorTranslator.FromHtml("#55676E");
        /// <summary>
        /// This pair gives the modified-style ribbon text one dark and one light variant, so the
        /// text stays readable on either kind of background.
        /// </summary>
        public Color RibbonTextStyleModifiedColor => ColorTranslator.FromHtml("#000000");
        public Color RibbonTextStyleModifiedColorLight => ColorTranslator.FromHtml("#FFFFFF");
        public Color CollapsedChunkBackground => ColorTranslator.FromHtml("#F2F2F2");
        public Color CollapsedChunkBorder => ColorTranslator.FromHtml("#979797");
        public Color ControlHoverColor => ColorTranslator.FromHtml("#DCEDF9");
        public Color ControlSelectedColor => ColorTranslator.FromHtml("#AFD6F1");
        public Color SlideThumbnailHoverColor => ColorTranslator.FromHtml("#404040");
        public Color SlideThumbnailSelectedColor => ColorTranslator.FromHtml("#1486D6");
        public Color SceneFrameColor => ColorTranslator.FromHtml("#DDE3E7");
        public Color SceneBackGroundColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color SceneHeaderBackGroundColor => ColorTranslator.FromHtml("#F2F5F7");
        public Color SceneSelectedFrameColor => ColorTranslator.FromHtml("#1486D6");
        public Color FloatingWindowArrowNormalColor => ColorTranslator.FromHtml("#B0BABF");
        public Color RibbonContextualTabColor => ColorTranslator.FromHtml("#AFD3ED");
        public Color BaseLayerSeparatorColor => ColorTranslator.FromHtml("#DCE2E6");
        public Color SlideLayersButtonSeparatorColor => ColorTranslator.FromHtml("#E1E3E4");
        /// <summary>
        /// The normal gradient ends match ControlBorderGradientStartColor and
        /// ControlBorderGradientEndColor.
        /// </summary>
        public Color TextBoxGradientNormalStartColor => ColorTranslator.FromHtml("#DCE2E6");
        public Color TextBoxGradientNormalEndColor => ColorTranslator.FromHtml("#C2CDD4");
        public Color TextBoxGradientHoverStartColor => ColorTranslator.FromHtml("#CFD6DC");
        public Color TextBoxGradientHoverEndColor => ColorTranslator.FromHtml("#B1BDC5");
        /// <summary>
        /// The focused start and end are the same literal, so the focused gradient has no colour
        /// change across it.
        /// </summary>
        public Color TextBoxGradientFocusedStartColor => ColorTranslator.FromHtml("#1486D6");
        public Color TextBoxGradientFocusedEndColor => ColorTranslator.FromHtml("#1486D6");
        public Color TemplateDownloadCountLabelTextColor => ColorTranslator.FromHtml("#808080");
        public Color FormRightBorderAccentColor => ColorTranslator.FromHtml("#808080");
        public Color FormLeftBorderAccentColor => ColorTranslator.FromHtml("#ACACAC");
        public Color FormSideBorderColor => ColorTranslator.FromHtml("#999999");
        public Color FormBottomBorderColor => ColorTranslator.FromHtml("#D1D1D1");
        public Color FormTopBorderColor => ColorTranslator.FromHtml("#E6E6E6");
        public Color PadlockColor => ColorTranslator.FromHtml("#FFFFFF");
        public Color PadlockBackgroundColor => ColorTranslator.FromHtml("#1486D6");
        public Color TableHeaderDividerLineDark => ColorTranslator.FromHtml("#D3D3D3");
        public Color TableHeaderDividerLineLight => ColorTranslator.FromHtml("#EDEDED");
        public Color TableInsertUnselectedCellBorderColor => ColorTranslator.FromHtml("#D5D5D5");
        public Color TableInsertSelectedCellBorderColor => ColorTranslator.FromHtml("#89A7BB");
        public Color TableInsertSelectedCellFillColor => ColorTranslator.FromHtml("#D8EAF7");
        public Color TableDragSplitterColor => ColorTranslator.FromHtml("#00008B");
        public Color TableCellSelectionColor => ColorTranslator.FromHtml("#787878");
        /// <summary>
        /// The hex string comes from Zaldaren.Configuration.Colors rather than a literal here, and
        /// FromHtml parses it again on each read. A value FromHtml can't parse makes every read of
        /// this property throw.
        /// </summary>
        public Color GuideLineColor =>  ColorTranslator.FromHtml(Zaldaren.Configuration.Colors.GuideLineColor);
        public Color ShapeAdornerBackgroundColor => ColorTranslator.FromHtml("#656565");
        public Color ShapeAdornerTextColor => ColorTranslator.FromHtml("#EDEDED");
        public Color MenuItemHeaderBackgroundColor => ColorTranslator.FromHtml("#E7E7E7");

        /// <summary>
        /// Each animation bar state has a dark and a light literal, and the selected pair uses
        /// darker tones than the unselected pair.
        /// </summary>
        public Color TimelineAnimationDarkColor => ColorTranslator.FromHtml("#CED4D8");
        public Color TimelineAnimationLightColor => ColorTranslator.FromHtml("#DEE3E6");
        public Color TimelineAnimationSelectedDarkColor => ColorTranslator.FromHtml("#2A65A3");
        public Color TimelineAnimationSelectedLightColor => ColorTranslator.FromHtml("#3378C2");
        public Color TimelineMotionPathColor => ColorTranslator.FromHtml("#7F8183");
        public Color TimelineMotionPathSelectedColor => ColorTranslator.FromHtml("#1A4570");

        /// <summary>
        /// The syntax colours are built with three-argument FromArgb, so they are opaque with alpha
        /// 255, just like the parsed hex entries.
        /// </summary>
        public Color SyntaxValueColor => Color.FromArgb(75, 40, 81);
        public Color SyntaxVariableColor => Color.FromArgb(125, 117, 14);
        public Color SyntaxEventColor => Color.FromArgb(55, 85, 19);
        /// <summary>
        /// Passing alpha 255 explicitly gives the same colour as the three-argument overload.
        /// </summary>
        public Color DummySlideLayerBackgroundColor => Color.FromArgb(255, 249, 249, 249);
        public Color DummySlideLayerTextColor => Color.FromArgb(255, 167, 176, 179);
        public Color VoiceComboBoxNewBadgeBackgroundColor => ColorTranslator.FromHtml("#007AB8");
        public Color VoiceComboBoxSeparatorColor => ColorTranslator.FromHtml("#EDEEEF");

        public Color CollapsibleTabsControlBackgroundColor => ColorTranslator.FromHtml("#E8EDF0");

        /// <summary>
        /// Color.White is a named known colour. In System.Drawing, equality between a named colour
        /// and an unnamed one with the same ARGB, such as a white parsed by FromHtml, compares
        /// false. Compare values with ToArgb when mixing the two.
        /// </summary>
        public Color SimpleButtonBackgroundColor =>  Color.White;
        public Color SimpleButtonBorderColor => ColorTranslator.FromHtml("#D8D8D8");
        public Color SimpleButtonTextColor =>  ColorTranslator.FromHtml("#54676E");

        public Color TeamMediaMediumOpacityMask => ColorTranslator.FromHtml("#EBEBEB");

        /// <summary>
        /// ForegroundMain and SimpleButtonTextColor share a literal that differs by one digit from
        /// the one used by LabelForeColor, TabTextColor and the other text colours. They are
        /// separate values.
        /// </summary>
        public Color ForegroundMain => ColorTranslator.FromHtml("#54676E");
        public Color ForegroundMainLight => ColorTranslator.FromHtml("#D8D8D8");
        /// <summary>
        /// The two AI gradient ends are separate opaque literals, one for each opposite corner
        /// named in the properties.
        /// </summary>
        public Color AiGradientTopRight => ColorTranslator.FromHtml("#21D2FE");
        public Color AiGradientBottomLeft => ColorTranslator.FromHtml("#A236FE");

        public Color DialogBannerBackground => ColorTranslator.FromHtml("#FFFAF0");
        public Color BackgroundLight => ColorTranslator.FromHtml("#EFEFEF");
        /// <summary>
        /// This literal has eight hex digits after the hash, unlike the six-digit form used by
        /// every other literal in this table.
        /// </summary>
        public Color ErrorListFeedbackCheckedColor => ColorTranslator.FromHtml("#0FFFFFFF");
    }
}
