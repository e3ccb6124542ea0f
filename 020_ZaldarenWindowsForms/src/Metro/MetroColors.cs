/*
 * Holds shared font-size and layout constants for the Metro controls, plus two internal scroll bar
 * enums. The first names the hit-test areas of a custom scroll bar. The second is a flag set whose
 * low four bits name a part and whose next bit marks the pressed state. The constants and enums
 * carry no behaviour, only values.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// These are C# constants, so their values are copied into every assembly that uses them at
    /// compile time; after changing one, rebuild the callers or they keep the old number.
    /// </summary>
    public static class MetroRendererConstants
    {
        #region Font Sizes 
        /// <summary>
        /// Several int constants share a value (LabelHeaderFontSize and HeaderFontSize are both
        /// 16), but nothing ties them, so changing one leaves the other as it is.
        /// </summary>
        public const int LabelHeaderFontSize = 16;
        public const int LabelSubHeaderFontSize = 14;
        public const int LabelPrimaryFontSize = 32;
        public const int LabelSecondaryFontSize = 18;
        public const int LabelNormalFontSize = 13;
        public const int RibbonFontSize = 11;
        public const int HeaderFontSize = 16;
        public const int SubHeaderFontSize = 13;
        public const int NormalFontSize = 12;
        public const int TriggerHeaderFontSize = 13;
        public const int SmallLinkFontSize = 11;
        public const int StateNameFontSize = 10;
        public const int HeaderSize = 42;
        public const int HeaderTextSidesPadding = 13;
        public const int DropDownArrowWidth = 8;
        public const int DropDownArrowHeight = 5;
        public const int FloatableSidePanelHeaderSize = 81;
        public const int ButtonPanelSize = 47;
        /// <summary>
        /// The float constants can be passed straight to a System.Drawing.Font constructor, whose
        /// size parameter is a float; the int constants above convert to float implicitly, so both
        /// blocks work there.
        /// </summary>
        public const float TimeLayerFontSize = 12f;
        public const float TimeLineTableFontSize = 8f;
        public const float ThemeFontsGalleryButtonFontSize = 8.25f;
        public const float CaptionButtonFontSize = 9f;
        public const float NoResultsLayerLargeFontSize = 18f;
        public const float NoResultsLayerSmallFontSize = 8f;
        public const float TabItemFontSize = 10f;
        public const float TabOrderAddAllShapesGalleryButtonFontSize = 11f;
        public const float TabOrderShapeGalleryButtonFontSize = 11f;
        public const float PreviewSlideGalleryButtonFontSize = 8.25f;
        public const float InteractionBaseLayerFontSize = 10f;
        public const float PainterFontSize = 8.25f;
        public const float QuestionControlBaseFontSize = 12f;
        public const float AudioEditorFormFontSize = 8.25f;
        public const float AudioSlidePanelFontSize = 8.25f;
        public const float DropDownListItemFontSize = 8.25f;
        public const float PopupFontSize = 8.25f;
        public const float AudioEditorFontSize = 8f;
        public const float CatalogViewFontSize = 8f;
        public const float ComboBoxFontSize = 14f;
        public const float NumericUpDownFontSize = 14f;
        public const float FormFontSize = 13f;
        public const float NavigationBarHeaderFontSize = 11f;
        public const float OnOffSliderFontSize = 11f;
        public const float BetaButtonFontSize = 9f;
        public const float VideoLayerFontSize = 12f;
        public const float StageAddSlideFontSize = 32f;
        public const float TriggerDescriptionFontSize = 8.25f;
        public const float FormattingComboBoxFontSize = 13f;
        public const float MainFormSidePanelInstanceFontSize = 9f;
        public const float NewThemeTextFontSize = 9f;
        public const float NewThemeHyperlinkFontSize = 8.25f;
        public const float PlaceholderPopupFontSize = 9f;
        public const float RibbonFontComoboxItemFontSize = 8.25f;
        public const float SlideLayoutLayerFontSize = 8.25f;
        public const float ThemeColorPopupFontSize = 8.25f;
        public const float PaintWebObjectPlaceholderFontSize = 14f;
        public const float PaintWebObjectPlaceholderOverlayFontSize = 12f;
        public const float TrimmingPlayBarFontSize = 7f;
        public const float CaptureDialogFontSize = 12f;
        public const float QuickTabLayerFontSize = 8.25f;
        public const float RibbonPopupGalleryFontSize = 6f;
        public const float TimelineTextBoxFontSize = 8f;
        public const float TimelineRulerFontSize = 11f;
        public const float TimelineControlRulerMarkingsFontSize = 11f;
        public const float TimelineMarkersFontSize = 6f;
        public const float TimelineMarginFontSize = 11.5f;
        public const float ClickViewQuestionBankFontSize = 36f;
        public const float QuestionGridTranslatorFontSize = 11f;
        public const float LabeledGraphicInteractionLayerFontSize = 10f;
        public const float SequenceDragDropInteractionLayerFontSize = 13f;
        public const float RibbonMenuItemFontSize = 11f;
        public const float ContextLabelFontSize = 27f;
        public const float PreviewLabelFontSize = 24f;
        /// <summary>
        /// Only these two names carry a Pixels suffix; for the rest the unit is set by the caller's
        /// Font or GraphicsUnit, which is points for a Font built without a unit.
        /// </summary>
        public const float SlideNameFontSizePixels = 20f;
        public const float TableHeaderFontSizePixels = 20f;
        public const float SkinTitleFontSize = 10f;
        public const float SkinTitleSmallFontSize = 7f;
        public const float LayoutLayerFontSize = 8.25f;
        public const float SlideViewFontSize = 8.25f;
        public const float NewThemeFontHeadingFontSize = 19f;
        public const float NewThemeFontRegularFontSize = 12f;
        public const float NumberingRendererFontSize = 16f;
        public const float RoundBulletFontSize = 10.66f;
        public const float ShapeOverlayFontSize = 12f;
        #endregion
        
    }
    /// <summary>
    /// Hit-test areas of a custom scroll bar, numbered 240 to 247 in order: four vertical parts
    /// first, then four horizontal ones.
    /// </summary>
    internal enum MetroScrollBarHitTest
    {
        Up = 240,
        Down = 241,
        VThumb = 242,
        VTrack = 243,
        Left = 244,
        Right = 245,
        HThumb = 246,
        HTrack = 247,
        /// <summary>
        /// The HT-prefixed members are aliases that share the values above, so casting 242 gives a
        /// value equal to both VThumb and HTVSCROLL_THUMB, and ToString may print either name.
        /// </summary>
        HTVSCROLL_UP_ARROW = Up,
        HTVSCROLL_DOWN_ARROW = Down,
        HTVSCROLL_THUMB = VThumb,
        HTVSCROLL_TRACK = VTrack,
        HTHSCROLL_LEFT_ARROW = Left,
        HTHSCROLL_RIGHT_ARROW = Right,
        HTHSCROLL_THUMB = HThumb,
        HTHSCROLL_TRACK = HTrack,
    }
    /// <summary>
    /// Bit set for a scroll bar part and its pressed state: Mask (15) covers the four part bits 1,
    /// 2, 4 and 8, and Down (16) is a separate bit aliased as Pressed.
    /// </summary>
    [System.Flags]
    internal enum MetroScrollBarState
    {
        None = 0,
        UpArrow = 1,
        DownArrow = 2,
        Thumb = 4,
        Track = 8,
        Mask = 15,
        /// <summary>
        /// Example: Thumb | Pressed is 20; 20 &amp; Mask gives 4, which is Thumb, and 20 &amp; Down
        /// is nonzero, so the part and the press can be read apart.
        /// </summary>
        Down = 16,
        Pressed = Down,
    }
}
