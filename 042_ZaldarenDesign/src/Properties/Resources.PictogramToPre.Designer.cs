namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        public static global::System.Drawing.Bitmap PictureZoom {
            get {
                object obj = ResourceManager.GetObject("PictureZoom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        public static global::System.Drawing.Bitmap PlayerStyle16x16 {
            get {
                object obj = ResourceManager.GetObject("PlayerStyle16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        public static string PictogramMouseArrow1 {
            get {
                return ResourceManager.GetString("PictogramMouseArrow1", resourceCulture);
            }
        }
        public static string PictogramMouseArrow2 {
            get {
                return ResourceManager.GetString("PictogramMouseArrow2", resourceCulture);
            }
        }
        public static string PictogramNewspaper {
            get {
                return ResourceManager.GetString("PictogramNewspaper", resourceCulture);
            }
        }
        public static string PictogramNoSymbol {
            get {
                return ResourceManager.GetString("PictogramNoSymbol", resourceCulture);
            }
        }
        public static string PictogramNotebook {
            get {
                return ResourceManager.GetString("PictogramNotebook", resourceCulture);
            }
        }
        public static string PictogramNotes1 {
            get {
                return ResourceManager.GetString("PictogramNotes1", resourceCulture);
            }
        }
        public static string PictogramNotes2 {
            get {
                return ResourceManager.GetString("PictogramNotes2", resourceCulture);
            }
        }
        public static string PictogramNotes3 {
            get {
                return ResourceManager.GetString("PictogramNotes3", resourceCulture);
            }
        }
        public static string PictogramNumber1 {
            get {
                return ResourceManager.GetString("PictogramNumber1", resourceCulture);
            }
        }
        public static string PictogramNumber10 {
            get {
                return ResourceManager.GetString("PictogramNumber10", resourceCulture);
            }
        }
        public static string PictogramNumber11 {
            get {
                return ResourceManager.GetString("PictogramNumber11", resourceCulture);
            }
        }
        public static string PictogramNumber12 {
            get {
                return ResourceManager.GetString("PictogramNumber12", resourceCulture);
            }
        }
        public static string PictogramNumber13 {
            get {
                return ResourceManager.GetString("PictogramNumber13", resourceCulture);
            }
        }
        public static string PictogramNumber14 {
            get {
                return ResourceManager.GetString("PictogramNumber14", resourceCulture);
            }
        }
        public static string PictogramNumber15 {
            get {
                return ResourceManager.GetString("PictogramNumber15", resourceCulture);
            }
        }
        public static string PictogramNumber16 {
            get {
                return ResourceManager.GetString("PictogramNumber16", resourceCulture);
            }
        }
        public static string PictogramNumber17 {
            get {
                return ResourceManager.GetString("PictogramNumber17", resourceCulture);
            }
        }
        public static string PictogramNumber18 {
            get {
                return ResourceManager.GetString("PictogramNumber18", resourceCulture);
            }
        }
        public static string PictogramNumber19 {
            get {
                return ResourceManager.GetString("PictogramNumber19", resourceCulture);
            }
        }
        public static string PictogramNumber2 {
            get {
                return ResourceManager.GetString("PictogramNumber2", resourceCulture);
            }
        }
        public static string PictogramNumber20 {
            get {
                return ResourceManager.GetString("PictogramNumber20", resourceCulture);
            }
        }
        public static string PictogramNumber3 {
            get {
                return ResourceManager.GetString("PictogramNumber3", resourceCulture);
            }
        }
        public static string PictogramNumber4 {
            get {
                return ResourceManager.GetString("PictogramNumber4", resourceCulture);
            }
        }
        public static string PictogramNumber5 {
            get {
                return ResourceManager.GetString("PictogramNumber5", resourceCulture);
            }
        }
        public static string PictogramNumber6 {
            get {
                return ResourceManager.GetString("PictogramNumber6", resourceCulture);
            }
        }
        public static string PictogramNumber7 {
            get {
                return ResourceManager.GetString("PictogramNumber7", resourceCulture);
            }
        }
        public static string PictogramNumber8 {
            get {
                return ResourceManager.GetString("PictogramNumber8", resourceCulture);
            }
        }
        public static string PictogramNumber9 {
            get {
                return ResourceManager.GetString("PictogramNumber9", resourceCulture);
            }
        }
        public static string PictogramOctagon1 {
            get {
                return ResourceManager.GetString("PictogramOctagon1", resourceCulture);
            }
        }
        public static string PictogramOctagon2 {
            get {
                return ResourceManager.GetString("PictogramOctagon2", resourceCulture);
            }
        }
        public static string PictogramPaperclip {
            get {
                return ResourceManager.GetString("PictogramPaperclip", resourceCulture);
            }
        }
        public static string PictogramPause {
            get {
                return ResourceManager.GetString("PictogramPause", resourceCulture);
            }
        }
        public static string PictogramPen {
            get {
                return ResourceManager.GetString("PictogramPen", resourceCulture);
            }
        }
        public static string PictogramPencil1 {
            get {
                return ResourceManager.GetString("PictogramPencil1", resourceCulture);
            }
        }
        public static string PictogramPencil2 {
            get {
                return ResourceManager.GetString("PictogramPencil2", resourceCulture);
            }
        }
        public static string PictogramPhone1 {
            get {
                return ResourceManager.GetString("PictogramPhone1", resourceCulture);
            }
        }
        public static string PictogramPhone2 {
            get {
                return ResourceManager.GetString("PictogramPhone2", resourceCulture);
            }
        }
        public static string PictogramPhoneRinging {
            get {
                return ResourceManager.GetString("PictogramPhoneRinging", resourceCulture);
            }
        }
        public static string PictogramPill {
            get {
                return ResourceManager.GetString("PictogramPill", resourceCulture);
            }
        }
        public static string PictogramPin1 {
            get {
                return ResourceManager.GetString("PictogramPin1", resourceCulture);
            }
        }
        public static string PictogramPin2 {
            get {
                return ResourceManager.GetString("PictogramPin2", resourceCulture);
            }
        }
        public static string PictogramPlane {
            get {
                return ResourceManager.GetString("PictogramPlane", resourceCulture);
            }
        }
        public static string PictogramPlay {
            get {
                return ResourceManager.GetString("PictogramPlay", resourceCulture);
            }
        }
        public static string PictogramPlay1 {
            get {
                return ResourceManager.GetString("PictogramPlay1", resourceCulture);
            }
        }
        public static string PictogramPlay2 {
            get {
                return ResourceManager.GetString("PictogramPlay2", resourceCulture);
            }
        }
        public static string PictogramPlay3 {
            get {
                return ResourceManager.GetString("PictogramPlay3", resourceCulture);
            }
        }
        public static string PictogramPlus {
            get {
                return ResourceManager.GetString("PictogramPlus", resourceCulture);
            }
        }
        public static string PictogramPower {
            get {
                return ResourceManager.GetString("PictogramPower", resourceCulture);
            }
        }
        public static string PictogramQuestionMark1 {
            get {
                return ResourceManager.GetString("PictogramQuestionMark1", resourceCulture);
            }
        }
        public static string PictogramQuestionMark2 {
            get {
                return ResourceManager.GetString("PictogramQuestionMark2", resourceCulture);
            }
        }
        public static string PictogramQuote1 {
            get {
                return ResourceManager.GetString("PictogramQuote1", resourceCulture);
            }
        }
        public static string PictogramQuote2 {
            get {
                return ResourceManager.GetString("PictogramQuote2", resourceCulture);
            }
        }
        public static string PictogramRadioactive {
            get {
                return ResourceManager.GetString("PictogramRadioactive", resourceCulture);
            }
        }
        public static string PictogramRecord {
            get {
                return ResourceManager.GetString("PictogramRecord", resourceCulture);
            }
        }
        public static string PictogramRefresh {
            get {
                return ResourceManager.GetString("PictogramRefresh", resourceCulture);
            }
        }
        public static string PictogramRewind {
            get {
                return ResourceManager.GetString("PictogramRewind", resourceCulture);
            }
        }
        public static string PictogramRightChevron {
            get {
                return ResourceManager.GetString("PictogramRightChevron", resourceCulture);
            }
        }
        public static string PictogramSearch {
            get {
                return ResourceManager.GetString("PictogramSearch", resourceCulture);
            }
        }
        public static string PictogramSettings1 {
            get {
                return ResourceManager.GetString("PictogramSettings1", resourceCulture);
            }
        }
        public static string PictogramSettings2 {
            get {
                return ResourceManager.GetString("PictogramSettings2", resourceCulture);
            }
        }
        public static string PictogramShield1 {
            get {
                return ResourceManager.GetString("PictogramShield1", resourceCulture);
            }
        }
        public static string PictogramShield2 {
            get {
                return ResourceManager.GetString("PictogramShield2", resourceCulture);
            }
        }
        public static string PictogramShoppingCart {
            get {
                return ResourceManager.GetString("PictogramShoppingCart", resourceCulture);
            }
        }
        public static string PictogramSpeechBubble1 {
            get {
                return ResourceManager.GetString("PictogramSpeechBubble1", resourceCulture);
            }
        }
        public static string PictogramSpeechBubble2 {
            get {
                return ResourceManager.GetString("PictogramSpeechBubble2", resourceCulture);
            }
        }
        public static string PictogramSpeechBubble3 {
            get {
                return ResourceManager.GetString("PictogramSpeechBubble3", resourceCulture);
            }
        }
        public static string PictogramSpeechBubble4 {
            get {
                return ResourceManager.GetString("PictogramSpeechBubble4", resourceCulture);
            }
        }
        public static string PictogramSpeechBubble5 {
            get {
                return ResourceManager.GetString("PictogramSpeechBubble5", resourceCulture);
            }
        }
        public static string PictogramStar1 {
            get {
                return ResourceManager.GetString("PictogramStar1", resourceCulture);
            }
        }
        public static string PictogramStar2 {
            get {
                return ResourceManager.GetString("PictogramStar2", resourceCulture);
            }
        }
        public static string PictogramStar3 {
            get {
                return ResourceManager.GetString("PictogramStar3", resourceCulture);
            }
        }
        public static string PictogramStop {
            get {
                return ResourceManager.GetString("PictogramStop", resourceCulture);
            }
        }
        public static string PictogramTag {
            get {
                return ResourceManager.GetString("PictogramTag", resourceCulture);
            }
        }
        public static string PictogramTelevision {
            get {
                return ResourceManager.GetString("PictogramTelevision", resourceCulture);
            }
        }
        public static string PictogramThermometer {
            get {
                return ResourceManager.GetString("PictogramThermometer", resourceCulture);
            }
        }
        public static string PictogramThoughtCloud {
            get {
                return ResourceManager.GetString("PictogramThoughtCloud", resourceCulture);
            }
        }
        public static string PictogramThumbsDown1 {
            get {
                return ResourceManager.GetString("PictogramThumbsDown1", resourceCulture);
            }
        }
        public static string PictogramThumbsDown2 {
            get {
                return ResourceManager.GetString("PictogramThumbsDown2", resourceCulture);
            }
        }
        public static string PictogramThumbsUp1 {
            get {
                return ResourceManager.GetString("PictogramThumbsUp1", resourceCulture);
            }
        }
        public static string PictogramThumbsUp2 {
            get {
                return ResourceManager.GetString("PictogramThumbsUp2", resourceCulture);
            }
        }
        public static string PictogramTools {
            get {
                return ResourceManager.GetString("PictogramTools", resourceCulture);
            }
        }
        public static string PictogramTrashcan {
            get {
                return ResourceManager.GetString("PictogramTrashcan", resourceCulture);
            }
        }
        public static string PictogramTruck1 {
            get {
                return ResourceManager.GetString("PictogramTruck1", resourceCulture);
            }
        }
        public static string PictogramTruck2 {
            get {
                return ResourceManager.GetString("PictogramTruck2", resourceCulture);
            }
        }
        public static string PictogramTwitter1 {
            get {
                return ResourceManager.GetString("PictogramTwitter1", resourceCulture);
            }
        }
        public static string PictogramTwitter2 {
            get {
                return ResourceManager.GetString("PictogramTwitter2", resourceCulture);
            }
        }
        public static string PictogramUnlock {
            get {
                return ResourceManager.GetString("PictogramUnlock", resourceCulture);
            }
        }
        public static string PictogramUpChevron {
            get {
                return ResourceManager.GetString("PictogramUpChevron", resourceCulture);
            }
        }
        public static string PictogramUser1 {
            get {
                return ResourceManager.GetString("PictogramUser1", resourceCulture);
            }
        }
        public static string PictogramUser2 {
            get {
                return ResourceManager.GetString("PictogramUser2", resourceCulture);
            }
        }
        public static string PictogramUser3 {
            get {
                return ResourceManager.GetString("PictogramUser3", resourceCulture);
            }
        }
        public static string PictogramUser4 {
            get {
                return ResourceManager.GetString("PictogramUser4", resourceCulture);
            }
        }
        public static string PictogramVideoCamera {
            get {
                return ResourceManager.GetString("PictogramVideoCamera", resourceCulture);
            }
        }
        public static string PictogramVideoGame {
            get {
                return ResourceManager.GetString("PictogramVideoGame", resourceCulture);
            }
        }
        public static string PictogramVolumeOff {
            get {
                return ResourceManager.GetString("PictogramVolumeOff", resourceCulture);
            }
        }
        public static string PictogramVolumeOn {
            get {
                return ResourceManager.GetString("PictogramVolumeOn", resourceCulture);
            }
        }
        public static string PictogramWork {
            get {
                return ResourceManager.GetString("PictogramWork", resourceCulture);
            }
        }
        public static string PictogramXSocial {
            get {
                return ResourceManager.GetString("PictogramXSocial", resourceCulture);
            }
        }
        public static string PictogramXSymbol {
            get {
                return ResourceManager.GetString("PictogramXSymbol", resourceCulture);
            }
        }
        public static string PictogramXSymbol2 {
            get {
                return ResourceManager.GetString("PictogramXSymbol2", resourceCulture);
            }
        }
        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }
        public static string PictureBorder {
            get {
                return ResourceManager.GetString("PictureBorder", resourceCulture);
            }
        }
        public static string PictureBorderToolTipTitle {
            get {
                return ResourceManager.GetString("PictureBorderToolTipTitle", resourceCulture);
            }
        }
        public static string PictureCorrectionOptions {
            get {
                return ResourceManager.GetString("PictureCorrectionOptions", resourceCulture);
            }
        }
        public static string PictureCorrectionOptionsToolTipTitle {
            get {
                return ResourceManager.GetString("PictureCorrectionOptionsToolTipTitle", resourceCulture);
            }
        }
        public static string PictureEffects {
            get {
                return ResourceManager.GetString("PictureEffects", resourceCulture);
            }
        }
        public static string PictureEffectsToolTipTitle {
            get {
                return ResourceManager.GetString("PictureEffectsToolTipTitle", resourceCulture);
            }
        }
        public static string PictureFillCommandText {
            get {
                return ResourceManager.GetString("PictureFillCommandText", resourceCulture);
            }
        }
        public static string PictureFillCommandToolTipTitle {
            get {
                return ResourceManager.GetString("PictureFillCommandToolTipTitle", resourceCulture);
            }
        }
        public static string PictureFillCommandTransactionName {
            get {
                return ResourceManager.GetString("PictureFillCommandTransactionName", resourceCulture);
            }
        }
        public static string PictureFromFile {
            get {
                return ResourceManager.GetString("PictureFromFile", resourceCulture);
            }
        }
        public static string PictureFromFileCommandText {
            get {
                return ResourceManager.GetString("PictureFromFileCommandText", resourceCulture);
            }
        }
        public static string PictureFromSite {
            get {
                return ResourceManager.GetString("PictureFromSite", resourceCulture);
            }
        }
        public static string PictureFromSiteCommandText {
            get {
                return ResourceManager.GetString("PictureFromSiteCommandText", resourceCulture);
            }
        }
        public static string PictureFromSiteCommandToolTipTitle {
            get {
                return ResourceManager.GetString("PictureFromSiteCommandToolTipTitle", resourceCulture);
            }
        }
        public static string PictureInPicture {
            get {
                return ResourceManager.GetString("PictureInPicture", resourceCulture);
            }
        }
        public static string PictureNewLine {
            get {
                return ResourceManager.GetString("PictureNewLine", resourceCulture);
            }
        }
        public static string PictureResetText {
            get {
                return ResourceManager.GetString("PictureResetText", resourceCulture);
            }
        }
        public static string PictureShape {
            get {
                return ResourceManager.GetString("PictureShape", resourceCulture);
            }
        }
        public static string PictureShapeToolTipTitle {
            get {
                return ResourceManager.GetString("PictureShapeToolTipTitle", resourceCulture);
            }
        }
        public static string PictureStyles {
            get {
                return ResourceManager.GetString("PictureStyles", resourceCulture);
            }
        }
        public static string PictureStylesToolTipTitle {
            get {
                return ResourceManager.GetString("PictureStylesToolTipTitle", resourceCulture);
            }
        }
        public static string PictureStyleTransactioName {
            get {
                return ResourceManager.GetString("PictureStyleTransactioName", resourceCulture);
            }
        }
        public static string PictureTransparency {
            get {
                return ResourceManager.GetString("PictureTransparency", resourceCulture);
            }
        }
        public static string Pie {
            get {
                return ResourceManager.GetString("Pie", resourceCulture);
            }
        }
        public static string Pill {
            get {
                return ResourceManager.GetString("Pill", resourceCulture);
            }
        }
        public static string Pin {
            get {
                return ResourceManager.GetString("Pin", resourceCulture);
            }
        }
        public static string PixelsPostFix {
            get {
                return ResourceManager.GetString("PixelsPostFix", resourceCulture);
            }
        }
        public static string PixelsShort {
            get {
                return ResourceManager.GetString("PixelsShort", resourceCulture);
            }
        }
        public static string Placeholder {
            get {
                return ResourceManager.GetString("Placeholder", resourceCulture);
            }
        }
        public static string Placeholders {
            get {
                return ResourceManager.GetString("Placeholders", resourceCulture);
            }
        }
        public static string PlaceHolderTitleToolTipTitle {
            get {
                return ResourceManager.GetString("PlaceHolderTitleToolTipTitle", resourceCulture);
            }
        }
        public static string Plaque {
            get {
                return ResourceManager.GetString("Plaque", resourceCulture);
            }
        }
        public static string PlayAcrossSlides {
            get {
                return ResourceManager.GetString("PlayAcrossSlides", resourceCulture);
            }
        }
        public static string PlaybackAndRecording {
            get {
                return ResourceManager.GetString("PlaybackAndRecording", resourceCulture);
            }
        }
        public static string PlaybackSpeedControlText {
            get {
                return ResourceManager.GetString("PlaybackSpeedControlText", resourceCulture);
            }
        }
        public static string Player {
            get {
                return ResourceManager.GetString("Player", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsColorsLabelText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsColorsLabelText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsFontLabelText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsFontLabelText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsSoundEffectsLabelText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsSoundEffectsLabelText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabButtonDeleteToolTip {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabButtonDeleteToolTip", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabButtonDuplicateToolTip {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabButtonDuplicateToolTip", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabButtonResetToolTip {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabButtonResetToolTip", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabButtonSaveSchemeToolTip {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabButtonSaveSchemeToolTip", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabColorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabColorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabComboBoxSchemesBuiltInItem {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabComboBoxSchemesBuiltInItem", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabComboBoxSchemesCustomItem {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabComboBoxSchemesCustomItem", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabComboBoxSoundDisableText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabComboBoxSoundDisableText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabComboBoxSoundEnableText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabComboBoxSoundEnableText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabDeleteSchemeConfirmationText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabDeleteSchemeConfirmationText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelBackgroundColorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelBackgroundColorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelBottomColorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelBottomColorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelColorSchemeText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelColorSchemeText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelColorTopText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelColorTopText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelEditItem {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelEditItem", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelPageBackgroundText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelPageBackgroundText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelPlayerFontText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelPlayerFontText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelSoundText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelSoundText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLabelTransparencyText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLabelTransparencyText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabLinkLabelHideAdvancedText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabLinkLabelHideAdvancedText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabNewColorSchemePrefix {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabNewColorSchemePrefix", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabShowLinkLabelShowAdvancedText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabShowLinkLabelShowAdvancedText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorCollisionErrorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorCollisionErrorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorColorSchemeNameText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorColorSchemeNameText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorInvalidCharacterErrorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorInvalidCharacterErrorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorLearnMoreText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorLearnMoreText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorNoNameErrorText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorNoNameErrorText", resourceCulture);
            }
        }
        public static string PlayerColorAndEffectsTabValidatorTitleText {
            get {
                return ResourceManager.GetString("PlayerColorAndEffectsTabValidatorTitleText", resourceCulture);
            }
        }
        public static string PlayerGlossaryExportDefinitionHeader {
            get {
                return ResourceManager.GetString("PlayerGlossaryExportDefinitionHeader", resourceCulture);
            }
        }
        public static string PlayerGlossaryExportTermHeader {
            get {
                return ResourceManager.GetString("PlayerGlossaryExportTermHeader", resourceCulture);
            }
        }
        public static string PlayerLabelExpectedVariablesFormatString {
            get {
                return ResourceManager.GetString("PlayerLabelExpectedVariablesFormatString", resourceCulture);
            }
        }
        public static string PlayerLabelExpectedVariablesImportFormatString {
            get {
                return ResourceManager.GetString("PlayerLabelExpectedVariablesImportFormatString", resourceCulture);
            }
        }
        public static string PlayerLogoMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("PlayerLogoMediaLibraryConsumerName", resourceCulture);
            }
        }
        public static string PlayerMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("PlayerMediaLibraryConsumerName", resourceCulture);
            }
        }
        public static string PlayerProperties {
            get {
                return ResourceManager.GetString("PlayerProperties", resourceCulture);
            }
        }
        public static string PlayerPropertiesDialogSavePlayerCopyOf {
            get {
                return ResourceManager.GetString("PlayerPropertiesDialogSavePlayerCopyOf", resourceCulture);
            }
        }
        public static string PlayerResourceItemMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("PlayerResourceItemMediaLibraryConsumerName", resourceCulture);
            }
        }
        public static string PlayerSizeLocked {
            get {
                return ResourceManager.GetString("PlayerSizeLocked", resourceCulture);
            }
        }
        public static string PlayerSizeLockedFit {
            get {
                return ResourceManager.GetString("PlayerSizeLockedFit", resourceCulture);
            }
        }
        public static string PlayerSizeLockedModern {
            get {
                return ResourceManager.GetString("PlayerSizeLockedModern", resourceCulture);
            }
        }
        public static string PlayerSizeScaled {
            get {
                return ResourceManager.GetString("PlayerSizeScaled", resourceCulture);
            }
        }
        public static string PlayerSizeScaledModern {
            get {
                return ResourceManager.GetString("PlayerSizeScaledModern", resourceCulture);
            }
        }
        public static string PlayerStyleColon {
            get {
                return ResourceManager.GetString("PlayerStyleColon", resourceCulture);
            }
        }
        public static string PlayerTemplateManagerCommandText {
            get {
                return ResourceManager.GetString("PlayerTemplateManagerCommandText", resourceCulture);
            }
        }
        public static string PlayerTemplateManagerCommandToolTipTitle {
            get {
                return ResourceManager.GetString("PlayerTemplateManagerCommandToolTipTitle", resourceCulture);
            }
        }
        public static string PlayerTriggers {
            get {
                return ResourceManager.GetString("PlayerTriggers", resourceCulture);
            }
        }
        public static string PlayFullScreen {
            get {
                return ResourceManager.GetString("PlayFullScreen", resourceCulture);
            }
        }
        public static string PlayFullScreenTransactionName {
            get {
                return ResourceManager.GetString("PlayFullScreenTransactionName", resourceCulture);
            }
        }
        public static string Playing {
            get {
                return ResourceManager.GetString("Playing", resourceCulture);
            }
        }
        public static string PlayMovieAcrossSlides {
            get {
                return ResourceManager.GetString("PlayMovieAcrossSlides", resourceCulture);
            }
        }
        public static string PlayMovieAutomatically {
            get {
                return ResourceManager.GetString("PlayMovieAutomatically", resourceCulture);
            }
        }
        public static string PlayMovieFromTrigger {
            get {
                return ResourceManager.GetString("PlayMovieFromTrigger", resourceCulture);
            }
        }
        public static string PlayMovieWhenClicked {
            get {
                return ResourceManager.GetString("PlayMovieWhenClicked", resourceCulture);
            }
        }
        public static string PlayVideoColon {
            get {
                return ResourceManager.GetString("PlayVideoColon", resourceCulture);
            }
        }
        public static string PlayVideoToolTipTitle {
            get {
                return ResourceManager.GetString("PlayVideoToolTipTitle", resourceCulture);
            }
        }
        public static string PleaseNameVar {
            get {
                return ResourceManager.GetString("PleaseNameVar", resourceCulture);
            }
        }
        public static string PleaseTellUsMoreColon {
            get {
                return ResourceManager.GetString("PleaseTellUsMoreColon", resourceCulture);
            }
        }
        public static string PleaseTypeNameForStyle {
            get {
                return ResourceManager.GetString("PleaseTypeNameForStyle", resourceCulture);
            }
        }
        public static string PleaseWaitWhileTheImageRenders {
            get {
                return ResourceManager.GetString("PleaseWaitWhileTheImageRenders", resourceCulture);
            }
        }
        public static string PluralSlideFormatString {
            get {
                return ResourceManager.GetString("PluralSlideFormatString", resourceCulture);
            }
        }
        public static string Plus {
            get {
                return ResourceManager.GetString("Plus", resourceCulture);
            }
        }
        public static string PlusSymbolAddTrackedQuiz {
            get {
                return ResourceManager.GetString("PlusSymbolAddTrackedQuiz", resourceCulture);
            }
        }
        public static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }
        public static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        public static string PopupHeadingExciting {
            get {
                return ResourceManager.GetString("PopupHeadingExciting", resourceCulture);
            }
        }
        public static string PopupHeadingSubtle {
            get {
                return ResourceManager.GetString("PopupHeadingSubtle", resourceCulture);
            }
        }
        public static string Pose {
            get {
                return ResourceManager.GetString("Pose", resourceCulture);
            }
        }
        public static string PoseNewLine {
            get {
                return ResourceManager.GetString("PoseNewLine", resourceCulture);
            }
        }
        public static string PoseToolTip {
            get {
                return ResourceManager.GetString("PoseToolTip", resourceCulture);
            }
        }
        public static string PositionObjects {
            get {
                return ResourceManager.GetString("PositionObjects", resourceCulture);
            }
        }
        public static string PosterFrameChange {
            get {
                return ResourceManager.GetString("PosterFrameChange", resourceCulture);
            }
        }
        public static string PreCheck {
            get {
                return ResourceManager.GetString("PreCheck", resourceCulture);
            }
        }
    }
}
