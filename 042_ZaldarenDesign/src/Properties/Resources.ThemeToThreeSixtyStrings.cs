/*
 * Exposes localized text as static read-only string properties on the partial Resources class.
 * Each getter looks up one fixed key through ResourceManager.GetString, passing resourceCulture.
 * Nothing is cached in this class, so every read repeats the lookup and reflects the culture and
 * resources in effect at that moment. A property is tied to its entry only by the quoted literal,
 * which matches the property name in every getter shown. No getter formats, trims or checks its
 * result, so placeholders, line breaks and a possible null reach the caller unchanged.
 */
namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        /// <summary>
        /// ThemeColorNameFlow starts a run of ThemeColorName keys with one getter per entry. Adding
        /// another theme name needs both a resource entry and a getter whose quoted key matches
        /// that entry exactly.
        /// </summary>
        public static string ThemeColorNameFlow {
            get {
                // The literal must match the resource entry character for character. A
                // System.Resources.ResourceManager compares names case-sensitively unless
                // IgnoreCase is set, and it returns null for a key it cannot find rather than
                // throwing.
                return ResourceManager.GetString("ThemeColorNameFlow", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one reads resourceCulture at call time instead of capturing
        /// it. If that culture is changed, later reads of the same property can return different
        /// text.
        /// </summary>
        public static string ThemeColorNameFoundry {
            get {
                return ResourceManager.GetString("ThemeColorNameFoundry", resourceCulture);
            }
        }
        
        /// <summary>
        /// The resolved entry is returned as found, with no test for empty text. An empty
        /// translation reaches the caller as an empty string, not as null.
        /// </summary>
        public static string ThemeColorNameGrayscale {
            get {
                return ResourceManager.GetString("ThemeColorNameGrayscale", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookup walks the culture fallback chain. For example, with resourceCulture set to fr-CA,
        /// a System.Resources.ResourceManager tries fr-CA, then fr, then the neutral resources, and
        /// returns the first entry it finds.
        /// </summary>
        public static string ThemeColorNameMedian {
            get {
                return ResourceManager.GetString("ThemeColorNameMedian", resourceCulture);
            }
        }
        
        /// <summary>
        /// If resourceCulture is null, a System.Resources.ResourceManager resolves against the
        /// calling thread's current UI culture. The same property can then return different text on
        /// threads whose UI cultures differ.
        /// </summary>
        public static string ThemeColorNameMetro {
            get {
                return ResourceManager.GetString("ThemeColorNameMetro", resourceCulture);
            }
        }
        
        /// <summary>
        /// No result is stored in a field, so two reads in a row make two GetString calls. Any
        /// reuse of loaded resource sets happens inside the manager, not in this class.
        /// </summary>
        public static string ThemeColorNameModule {
            get {
                return ResourceManager.GetString("ThemeColorNameModule", resourceCulture);
            }
        }
        
        /// <summary>
        /// Renaming this property with a refactoring tool leaves the quoted "ThemeColorNameOffice"
        /// unchanged. The lookup keeps working, but the property name and the key then no longer
        /// match.
        /// </summary>
        public static string ThemeColorNameOffice {
            get {
                return ResourceManager.GetString("ThemeColorNameOffice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter has no parameters and no side effects visible here. Callers can read it as
        /// often as needed, at the cost of one lookup per read.
        /// </summary>
        public static string ThemeColorNameOpulent {
            get {
                return ResourceManager.GetString("ThemeColorNameOpulent", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeColorNameOriel and ThemeColorNameOrigin differ only in their last letters. A typo
        /// in either literal still compiles and shows up only at run time, as a null result.
        /// </summary>
        public static string ThemeColorNameOriel {
            get {
                return ResourceManager.GetString("ThemeColorNameOriel", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is fetched independently of its neighbours. A missing translation for one
        /// theme name falls back on its own and does not affect the others.
        /// </summary>
        public static string ThemeColorNameOrigin {
            get {
                return ResourceManager.GetString("ThemeColorNameOrigin", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reached statically as Resources.ThemeColorNamePaper, so no instance of Resources is
        /// needed to read it.
        /// </summary>
        public static string ThemeColorNamePaper {
            get {
                return ResourceManager.GetString("ThemeColorNamePaper", resourceCulture);
            }
        }
        
        /// <summary>
        /// The quoted key is the only link to the resource data. Changing the resource file's entry
        /// name without changing this literal makes the property return null.
        /// </summary>
        public static string ThemeColorNameSolstice {
            get {
                return ResourceManager.GetString("ThemeColorNameSolstice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The order of getters in the class does not affect lookup, because entries are found by
        /// key. Moving this property elsewhere changes nothing at run time.
        /// </summary>
        public static string ThemeColorNameTechnic {
            get {
                return ResourceManager.GetString("ThemeColorNameTechnic", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is whatever the entry holds for the resolved culture. This getter
        /// applies no casing or trimming.
        /// </summary>
        public static string ThemeColorNameTrek {
            get {
                return ResourceManager.GetString("ThemeColorNameTrek", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each ThemeColorName getter makes its own call, so a caller building a list of all theme
        /// names makes one lookup per name.
        /// </summary>
        public static string ThemeColorNameUrban {
            get {
                return ResourceManager.GetString("ThemeColorNameUrban", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeColorNameVerve ends the ThemeColorName run. The next keys switch to the ThemeColors
        /// stem, which is a different prefix and not a continuation of this one.
        /// </summary>
        public static string ThemeColorNameVerve {
            get {
                return ResourceManager.GetString("ThemeColorNameVerve", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeColorsColorPickerComboItem begins the ThemeColors keys. Each is a separate entry,
        /// so editing one translation never changes another, even if the two read alike in some
        /// language.
        /// </summary>
        public static string ThemeColorsColorPickerComboItem {
            get {
                return ResourceManager.GetString("ThemeColorsColorPickerComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeColorsCommandText is read fresh on each access, so a cached copy held by a caller
        /// will not follow a later culture change.
        /// </summary>
        public static string ThemeColorsCommandText {
            get {
                return ResourceManager.GetString("ThemeColorsCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unchanged. Whatever the caller does with this transaction-named text, it
        /// carries the culture that was in effect when it was read.
        /// </summary>
        public static string ThemeColorsCommandTransactionName {
            get {
                return ResourceManager.GetString("ThemeColorsCommandTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeColorsCurrentToolTip and ThemeColorsToolTip are distinct keys. The getters do not
        /// choose between them; that decision belongs to the calling code.
        /// </summary>
        public static string ThemeColorsCurrentToolTip {
            get {
                return ResourceManager.GetString("ThemeColorsCurrentToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain lookup of "ThemeColorsToolTip". It is not derived from the Current variant above
        /// and has no fallback to it.
        /// </summary>
        public static string ThemeColorsToolTip {
            get {
                return ResourceManager.GetString("ThemeColorsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeEffectsToolTip sits beside ThemeEffectsToolTipCurrent. Note that the Current suffix
        /// comes after ToolTip here, unlike ThemeColorsCurrentToolTip.
        /// </summary>
        public static string ThemeEffectsToolTip {
            get {
                return ResourceManager.GetString("ThemeEffectsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because keys are literal, a name built by pattern from the colors keys, such as
        /// ThemeEffectsCurrentToolTip, would not resolve. This entry must be named exactly
        /// ThemeEffectsToolTipCurrent.
        /// </summary>
        public static string ThemeEffectsToolTipCurrent {
            get {
                return ResourceManager.GetString("ThemeEffectsToolTipCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeFontSample is returned verbatim. Whatever characters the entry contains reach the
        /// caller unaltered.
        /// </summary>
        public static string ThemeFontSample {
            get {
                return ResourceManager.GetString("ThemeFontSample", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeFontsCommandText, ThemeFontsCommandToolTipTitle and ThemeFontsToolTip are three
        /// independent entries. Their wording can differ freely per culture.
        /// </summary>
        public static string ThemeFontsCommandText {
            get {
                return ResourceManager.GetString("ThemeFontsCommandText", resourceCulture);
            }
        }
        
        public static string ThemeFontsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ThemeFontsCommandToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stored text is not combined with the title entry above. Any joining of the two happens
        /// in the caller.
        /// </summary>
        public static string ThemeFontsToolTip {
            get {
                return ResourceManager.GetString("ThemeFontsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Themes and ThemesNewLine are separate keys. Neither getter derives one text from the
        /// other.
        /// </summary>
        public static string Themes {
            get {
                return ResourceManager.GetString("Themes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any line break inside this entry comes from the resource text itself, because the getter
        /// inserts nothing.
        /// </summary>
        public static string ThemesNewLine {
            get {
                return ResourceManager.GetString("ThemesNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThemeXUsedByNoSlides, ThemeXUsedByOneSlide and ThemeXUsedXSlides are three independent
        /// entries. No getter here takes a number or chooses among them, so any choice by quantity
        /// is made in calling code.
        /// </summary>
        public static string ThemeXUsedByNoSlides {
            get {
                return ResourceManager.GetString("ThemeXUsedByNoSlides", resourceCulture);
            }
        }
        
        /// <summary>
        /// The X in these names is part of the key as it stands. The getter substitutes nothing, so
        /// if the entry holds placeholders, filling them is the caller's job.
        /// </summary>
        public static string ThemeXUsedByOneSlide {
            get {
                return ResourceManager.GetString("ThemeXUsedByOneSlide", resourceCulture);
            }
        }
        
        /// <summary>
        /// The third count-named key. If its translation is missing in the resolved culture,
        /// fallback happens for this entry alone and does not borrow the singular form.
        /// </summary>
        public static string ThemeXUsedXSlides {
            get {
                return ResourceManager.GetString("ThemeXUsedXSlides", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheMinuses begins a run of keys prefixed with The. Each is a plain lookup with the same
        /// shape as the getters above.
        /// </summary>
        public static string TheMinuses {
            get {
                return ResourceManager.GetString("TheMinuses", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads "TheMoons" each time it is accessed. There is no stored copy to invalidate after a
        /// culture change.
        /// </summary>
        public static string TheMoons {
            get {
                return ResourceManager.GetString("TheMoons", resourceCulture);
            }
        }
        
        /// <summary>
        /// The entry name is spelled out in full as TheMotionPaths. NewMotionPath further down is a
        /// different key.
        /// </summary>
        public static string TheMotionPaths {
            get {
                return ResourceManager.GetString("TheMotionPaths", resourceCulture);
            }
        }
        
        public static string TheMultiplies {
            get {
                return ResourceManager.GetString("TheMultiplies", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheNoSymbols and NoSymbol are unrelated keys as far as lookup goes. One does not fall
        /// back to the other.
        /// </summary>
        public static string TheNoSymbols {
            get {
                return ResourceManager.GetString("TheNoSymbols", resourceCulture);
            }
        }
        
        /// <summary>
        /// NoSymbol is placed among the The-prefixed keys. Its position has no effect, because
        /// lookup is by name only.
        /// </summary>
        public static string NoSymbol {
            get {
                return ResourceManager.GetString("NoSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        /// NotchedRightArrow is returned as stored, with no case change, trimming or formatting.
        /// </summary>
        public static string NotchedRightArrow {
            get {
                return ResourceManager.GetString("NotchedRightArrow", resourceCulture);
            }
        }
        
        /// <summary>
        /// NotEqual and TheNotEquals are two entries and must each exist in the resource data for
        /// their getters to return text.
        /// </summary>
        public static string NotEqual {
            get {
                return ResourceManager.GetString("NotEqual", resourceCulture);
            }
        }
        
        public static string TheNotEquals {
            get {
                return ResourceManager.GetString("TheNotEquals", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheObjects is fetched per call. A caller that shows it repeatedly makes one lookup per
        /// read.
        /// </summary>
        public static string TheObjects {
            get {
                return ResourceManager.GetString("TheObjects", resourceCulture);
            }
        }
        
        public static string TheOvals {
            get {
                return ResourceManager.GetString("TheOvals", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheParallelograms follows the same pattern: a fixed literal key and the shared
        /// resourceCulture.
        /// </summary>
        public static string TheParallelograms {
            get {
                return ResourceManager.GetString("TheParallelograms", resourceCulture);
            }
        }
        
        public static string ThePictures {
            get {
                return ResourceManager.GetString("ThePictures", resourceCulture);
            }
        }
        
        public static string ThePies {
            get {
                return ResourceManager.GetString("ThePies", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThePlaques returns null, not an exception, if no culture in the chain provides the key.
        /// A caller that formats or measures the text must allow for that.
        /// </summary>
        public static string ThePlaques {
            get {
                return ResourceManager.GetString("ThePlaques", resourceCulture);
            }
        }
        
        public static string ThePluses {
            get {
                return ResourceManager.GetString("ThePluses", resourceCulture);
            }
        }
        
        public static string ThePolygons {
            get {
                return ResourceManager.GetString("ThePolygons", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the exact casing, TheRadioButtons. Under a case-sensitive lookup,
        /// a lower-case variant would miss.
        /// </summary>
        public static string TheRadioButtons {
            get {
                return ResourceManager.GetString("TheRadioButtons", resourceCulture);
            }
        }
        
        public static string TheRectangles {
            get {
                return ResourceManager.GetString("TheRectangles", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheResults resolves independently. A partial translation set can localize this key while
        /// others fall back to the neutral text.
        /// </summary>
        public static string TheResults {
            get {
                return ResourceManager.GetString("TheResults", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheScene is a single entry. NextScene is a different key and is not built from this one.
        /// </summary>
        public static string TheScene {
            get {
                return ResourceManager.GetString("TheScene", resourceCulture);
            }
        }
        
        public static string TheScribbles {
            get {
                return ResourceManager.GetString("TheScribbles", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheScrollingPanels is a plain lookup with no parameters, so each read yields text for
        /// the culture in effect at that moment.
        /// </summary>
        public static string TheScrollingPanels {
            get {
                return ResourceManager.GetString("TheScrollingPanels", resourceCulture);
            }
        }
        
        public static string TheShapes {
            get {
                return ResourceManager.GetString("TheShapes", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheSlidersValue is returned verbatim. If the entry embeds a placeholder, nothing here
        /// fills it.
        /// </summary>
        public static string TheSlidersValue {
            get {
                return ResourceManager.GetString("TheSlidersValue", resourceCulture);
            }
        }
        
        public static string TheSmileyFaces {
            get {
                return ResourceManager.GetString("TheSmileyFaces", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheSounds reads "TheSounds" exactly, and the lookup is case-sensitive by default.
        /// </summary>
        public static string TheSounds {
            get {
                return ResourceManager.GetString("TheSounds", resourceCulture);
            }
        }
        
        public static string TheStars {
            get {
                return ResourceManager.GetString("TheStars", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheTextBoxes is independent of every other The-prefixed entry. Editing its translation
        /// affects only this property.
        /// </summary>
        public static string TheTextBoxes {
            get {
                return ResourceManager.GetString("TheTextBoxes", resourceCulture);
            }
        }
        
        public static string TheTrapezoids {
            get {
                return ResourceManager.GetString("TheTrapezoids", resourceCulture);
            }
        }
        
        public static string TheTriangles {
            get {
                return ResourceManager.GetString("TheTriangles", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheVectorGraphics is fetched through the same manager and culture as all the others, so
        /// a culture change affects it in the same way.
        /// </summary>
        public static string TheVectorGraphics {
            get {
                return ResourceManager.GetString("TheVectorGraphics", resourceCulture);
            }
        }
        
        public static string TheVideos {
            get {
                return ResourceManager.GetString("TheVideos", resourceCulture);
            }
        }
        
        /// <summary>
        /// TheWebObjects ends the The-prefixed run.
        /// </summary>
        public static string TheWebObjects {
            get {
                return ResourceManager.GetString("TheWebObjects", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThickMatteBlack is a standalone key with a plain lookup.
        /// </summary>
        public static string ThickMatteBlack {
            get {
                return ResourceManager.GetString("ThickMatteBlack", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThirdPartyNoticeCommandText and ThirdPartyNoticeCommandToolTipText are separate entries.
        /// The getter for one never returns the other.
        /// </summary>
        public static string ThirdPartyNoticeCommandText {
            get {
                return ResourceManager.GetString("ThirdPartyNoticeCommandText", resourceCulture);
            }
        }
        
        public static string ThirdPartyNoticeCommandToolTipText {
            get {
                return ResourceManager.GetString("ThirdPartyNoticeCommandToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// this_slide and ThisSlide differ in case and by an underscore. With the default
        /// case-sensitive lookup they are distinct entries, and both must exist for their getters
        /// to return text.
        /// </summary>
        public static string this_slide {
            get {
                return ResourceManager.GetString("this_slide", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisCharacterIsDownloading and ThisCharacterIsNotInstalled are two entries. Choosing
        /// between them is outside this class.
        /// </summary>
        public static string ThisCharacterIsDownloading {
            get {
                return ResourceManager.GetString("ThisCharacterIsDownloading", resourceCulture);
            }
        }
        
        public static string ThisCharacterIsNotInstalled {
            get {
                return ResourceManager.GetString("ThisCharacterIsNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisLayer and ThisLayerSimple are separate keys. The Simple suffix is part of the
        /// literal, not a variant produced by the getter.
        /// </summary>
        public static string ThisLayer {
            get {
                return ResourceManager.GetString("ThisLayer", resourceCulture);
            }
        }
        
        public static string ThisLayerSimple {
            get {
                return ResourceManager.GetString("ThisLayerSimple", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisMasterIsPreserved is returned unchanged, including any punctuation stored in the
        /// entry.
        /// </summary>
        public static string ThisMasterIsPreserved {
            get {
                return ResourceManager.GetString("ThisMasterIsPreserved", resourceCulture);
            }
        }
        
        public static string ThisMasterSlide {
            get {
                return ResourceManager.GetString("ThisMasterSlide", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisProject is a plain lookup. Returning null is the only signal that the entry is
        /// missing.
        /// </summary>
        public static string ThisProject {
            get {
                return ResourceManager.GetString("ThisProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisSlide is the Pascal-case key, distinct from the underscore-named this_slide above.
        /// </summary>
        public static string ThisSlide {
            get {
                return ResourceManager.GetString("ThisSlide", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisSlideInPlayerFrame and ThisSlideIsLightBoxed share a prefix but are looked up
        /// independently.
        /// </summary>
        public static string ThisSlideInPlayerFrame {
            get {
                return ResourceManager.GetString("ThisSlideInPlayerFrame", resourceCulture);
            }
        }
        
        public static string ThisSlideIsLightBoxed {
            get {
                return ResourceManager.GetString("ThisSlideIsLightBoxed", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThisTimelineSimple is a standalone entry. Its Simple suffix mirrors ThisLayerSimple by
        /// name only; the code does not link them.
        /// </summary>
        public static string ThisTimelineSimple {
            get {
                return ResourceManager.GetString("ThisTimelineSimple", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeDTransactionName is a different key from ThreeDObjectTransactionName near the end
        /// of the class, and each must be present on its own.
        /// </summary>
        public static string ThreeDTransactionName {
            get {
                return ResourceManager.GetString("ThreeDTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeImage begins a long run of ThreeSixtyDegree keys. Each is a separate
        /// entry fetched on every read.
        /// </summary>
        public static string ThreeSixtyDegreeImage {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The BackingSlideName entry is returned as text only. Nothing here checks whether it is
        /// unique or valid as a name.
        /// </summary>
        public static string ThreeSixtyDegreeImageBackingSlideName {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageBackingSlideName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeImageNavCountOfTotalText and the Visited variant below are two keys. The
        /// getters supply no numbers, so any counts are inserted by the caller if the entries
        /// expect them.
        /// </summary>
        public static string ThreeSixtyDegreeImageNavCountOfTotalText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageNavCountOfTotalText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeImageNavCountOfTotalVisitedText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageNavCountOfTotalVisitedText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeImageNavTotalItemsText and ThreeSixtyDegreeImageNavTotalItemText differ
        /// by a single letter. Each literal must match its entry exactly or that getter returns
        /// null.
        /// </summary>
        public static string ThreeSixtyDegreeImageNavTotalItemsText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageNavTotalItemsText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeImageNavTotalItemText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageNavTotalItemText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The marker body and title placeholder keys are separate entries. A translation for one
        /// does not fill the other.
        /// </summary>
        public static string ThreeSixtyDegreeMarkerBodyPlaceholderText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMarkerBodyPlaceholderText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMarkerTitlePlaceholderText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMarkerTitlePlaceholderText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMedia is the bare stem. The many longer keys that follow are not built
        /// from it at run time.
        /// </summary>
        public static string ThreeSixtyDegreeMedia {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMedia", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ButtonCrop keys, Cancel, Done and Reset, are independent lookups with no
        /// shared text.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonCropCancel {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonCropCancel", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaButtonCropDone {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonCropDone", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaButtonCropReset {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonCropReset", resourceCulture);
            }
        }
        
        /// <summary>
        /// The entry named ThreeSixtyDegreeMediaButtonDisplayNameFormat is returned unformatted.
        /// Applying it to arguments is the caller's job, and a null from a missing key would fail
        /// there, not here.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonDisplayNameFormat {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonDisplayNameFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// ButtonInitialCameraCancel, ButtonInitialCameraDone and ButtonInitialCameraReset parallel
        /// the crop keys in name only. Each has its own entry.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonInitialCameraCancel {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonInitialCameraCancel", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaButtonInitialCameraDone {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonInitialCameraDone", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaButtonInitialCameraReset {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonInitialCameraReset", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ButtonPlaceholder and ButtonText keys are looked up separately.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonPlaceholder {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonPlaceholder", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaButtonText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaCloseTooltip is a plain lookup returned verbatim.
        /// </summary>
        public static string ThreeSixtyDegreeMediaCloseTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaCloseTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DontPulseMarkers Text and Tooltip keys form a pair by name. Each getter fetches only
        /// its own entry.
        /// </summary>
        public static string ThreeSixtyDegreeMediaDontPulseMarkersText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaDontPulseMarkersText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaDontPulseMarkersTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaDontPulseMarkersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaDontRevealHotspotsText is a different key from
        /// ThreeSixtyDegreeMediaRevealHotspotsText further down. Neither getter negates or derives
        /// the other.
        /// </summary>
        public static string ThreeSixtyDegreeMediaDontRevealHotspotsText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaDontRevealHotspotsText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EditInitialView Text and Tooltip entries are independent of
        /// ThreeSixtyDegreeMediaInitialViewText, which is another key.
        /// </summary>
        public static string ThreeSixtyDegreeMediaEditInitialViewText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaEditInitialViewText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaEditInitialViewTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaEditInitialViewTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any line break in ThreeSixtyDegreeMediaEffectsTextNewLine comes from the stored entry,
        /// because the getter adds nothing.
        /// </summary>
        public static string ThreeSixtyDegreeMediaEffectsTextNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaEffectsTextNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaExcludeFromProgressTracking is returned as stored text. This
        /// property affects no behaviour itself.
        /// </summary>
        public static string ThreeSixtyDegreeMediaExcludeFromProgressTracking {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaExcludeFromProgressTracking", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FreeNavigation and GuidedTour keys, with their Tooltip partners, are four separate
        /// lookups.
        /// </summary>
        public static string ThreeSixtyDegreeMediaFreeNavigation {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaFreeNavigation", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaFreeNavigationTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaFreeNavigationTooltip", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaGuidedTour {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaGuidedTour", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaGuidedTourTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaGuidedTourTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaHotspotHintPlaceholder and ThreeSixtyDegreeMediaHotspotHintText are
        /// distinct entries.
        /// </summary>
        public static string ThreeSixtyDegreeMediaHotspotHintPlaceholder {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotHintPlaceholder", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaHotspotHintText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotHintText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaHotspotsEffectsTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotsEffectsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// HotspotsTextNewLine is a separate key from the MarkersTextNewLine entry below, even
        /// though the two names share a shape.
        /// </summary>
        public static string ThreeSixtyDegreeMediaHotspotsTextNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotsTextNewLine", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaHotspotTypeName {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaInitialView, InitialViewSet and InitialViewText are three keys that
        /// share a stem. Each lookup stands alone.
        /// </summary>
        public static string ThreeSixtyDegreeMediaInitialView {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaInitialView", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaInitialViewSet {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaInitialViewSet", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaInitialViewText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaInitialViewText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaInteractionStylesText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaInteractionStylesText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerBodyText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaMarkerIcon_Audio begins the MarkerIcon keys. The underscore is part
        /// of each literal and must appear in the resource entry name.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_Audio {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Audio", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Chart {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Chart", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Chat {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Chat", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Checkmark {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Checkmark", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Compass {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Compass", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each MarkerIcon getter fetches only its own entry. A caller listing all icons makes one
        /// lookup per key.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_Door {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Door", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_DownArrow {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_DownArrow", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Download {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Download", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Elevator {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Elevator", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_File {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_File", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Heart {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Heart", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Image {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Image", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Info {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Info", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_LeftArrow {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_LeftArrow", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Link {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Link", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_MapPin {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_MapPin", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerIcon_None has a real entry of its own. A null from any MarkerIcon getter means the
        /// lookup failed and should not be confused with this entry's text.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_None {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text behind MarkerIcon_Numbered is returned as stored. This getter does no
        /// numbering.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_Numbered {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Numbered", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Plus {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Plus", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerIcon_Question and MarkerIcon_QuestionMark are two distinct keys. Removing either
        /// entry breaks only its own getter.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_Question {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Question", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_QuestionMark {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_QuestionMark", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_RightArrow {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_RightArrow", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerIcon_Scenario is a plain keyed lookup like its neighbours.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_Scenario {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Scenario", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Search {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Search", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Stairs {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Stairs", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerIcon_ThumbsDown and MarkerIcon_ThumbsUp are independent entries.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_ThumbsDown {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_ThumbsDown", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_ThumbsUp {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_ThumbsUp", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_UpArrow {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_UpArrow", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Video {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Video", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerIcon_Written {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_Written", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerIcon_X ends the MarkerIcon run. Its one-letter suffix is used exactly as written.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIcon_X {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIcon_X", resourceCulture);
            }
        }
        
        /// <summary>
        /// The long and short image-asset descriptions are separate keys. Neither is truncated or
        /// expanded from the other by this code.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerImageAssetLongDescription {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerImageAssetLongDescription", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerImageAssetShortDescription {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerImageAssetShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaMarkerNumberingCommandToolTipTitle is a long literal, so a
        /// single-character mismatch with the resource name yields null.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerNumberingCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerNumberingCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkersEffectsTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkersEffectsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaMarkersPluralTriggerDescription is one fixed entry. Nothing here
        /// picks it over a singular form; that choice, if any, is the caller's.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkersPluralTriggerDescription {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkersPluralTriggerDescription", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkersTextNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkersTextNewLine", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerTitleText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTitleText", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerTypeName and HotspotTypeName are independent keys.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTypeName {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The video-asset long and short descriptions mirror the image pair in naming but resolve
        /// separately.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerVideoAssetLongDescription {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerVideoAssetLongDescription", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaMarkerVideoAssetShortDescription {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerVideoAssetShortDescription", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaPreviewNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPreviewNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PulseHotspotsWhenUnvisited and PulseMarkersWhenUnvisited Text and Tooltip keys are
        /// four separate entries.
        /// </summary>
        public static string ThreeSixtyDegreeMediaPulseHotspotsWhenUnvisitedText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPulseHotspotsWhenUnvisitedText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaPulseHotspotsWhenUnvisitedTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPulseHotspotsWhenUnvisitedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaPulseMarkersText differs from the WhenUnvisited variant that
        /// follows. Both keys must exist.
        /// </summary>
        public static string ThreeSixtyDegreeMediaPulseMarkersText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPulseMarkersText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedTooltip", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaRevealHotspotsText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaRevealHotspotsText", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaRevealHotspotsTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaRevealHotspotsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeMediaShowProgressIndicator and its Tooltip are separate lookups.
        /// </summary>
        public static string ThreeSixtyDegreeMediaShowProgressIndicator {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaShowProgressIndicator", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaShowProgressIndicatorTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaShowProgressIndicatorTooltip", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaTooltipPlaceholder {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaTooltipPlaceholder", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaTooltipText {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaTooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The VariableSuffixTotal and VariableSuffixVisited texts are returned bare. Any joining
        /// with other text happens in the caller, so a null from a missing key would surface there.
        /// </summary>
        public static string ThreeSixtyDegreeMediaVariableSuffixTotal {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaVariableSuffixTotal", resourceCulture);
            }
        }
        
        public static string ThreeSixtyDegreeMediaVariableSuffixVisited {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaVariableSuffixVisited", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeSixtyDegreeNoMarkersOrHotspots ends the ThreeSixtyDegree keys.
        /// </summary>
        public static string ThreeSixtyDegreeNoMarkersOrHotspots {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeNoMarkersOrHotspots", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThumbnailChangeTransactionName and ThumbnailTypeCustom are unrelated entries that share
        /// only a prefix.
        /// </summary>
        public static string ThumbnailChangeTransactionName {
            get {
                return ResourceManager.GetString("ThumbnailChangeTransactionName", resourceCulture);
            }
        }
        
        public static string ThumbnailTypeCustom {
            get {
                return ResourceManager.GetString("ThumbnailTypeCustom", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys beginning with N resume here, after the T keys. Ordering is irrelevant to lookup.
        /// </summary>
        public static string NewMotionPath {
            get {
                return ResourceManager.GetString("NewMotionPath", resourceCulture);
            }
        }
        
        public static string NextButton {
            get {
                return ResourceManager.GetString("NextButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// NextButton and NextButtonOrSwipeNext are two entries. The longer one is not composed
        /// from the shorter.
        /// </summary>
        public static string NextButtonOrSwipeNext {
            get {
                return ResourceManager.GetString("NextButtonOrSwipeNext", resourceCulture);
            }
        }
        
        public static string NextScene {
            get {
                return ResourceManager.GetString("NextScene", resourceCulture);
            }
        }
        
        /// <summary>
        /// NoUnusedVariablesToDelete is returned as stored text. This getter makes no check of any
        /// variables.
        /// </summary>
        public static string NoUnusedVariablesToDelete {
            get {
                return ResourceManager.GetString("NoUnusedVariablesToDelete", resourceCulture);
            }
        }
        
        public static string ObjectEvents {
            get {
                return ResourceManager.GetString("ObjectEvents", resourceCulture);
            }
        }
        
        /// <summary>
        /// ObjectLosesFocusComboName has a different stem from OnLostFocusDisplayName below. The
        /// two are not paired by name, so each must be maintained on its own.
        /// </summary>
        public static string ObjectLosesFocusComboName {
            get {
                return ResourceManager.GetString("ObjectLosesFocusComboName", resourceCulture);
            }
        }
        
        public static string ObjectTriggers {
            get {
                return ResourceManager.GetString("ObjectTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        /// ObjectsOnX is returned raw. If the entry holds a placeholder, substitution happens
        /// elsewhere.
        /// </summary>
        public static string ObjectsOnX {
            get {
                return ResourceManager.GetString("ObjectsOnX", resourceCulture);
            }
        }
        
        /// <summary>
        /// OffByDefault and OnByDefault are two separate entries, not one entry toggled by a flag.
        /// </summary>
        public static string OffByDefault {
            get {
                return ResourceManager.GetString("OffByDefault", resourceCulture);
            }
        }
        
        /// <summary>
        /// The On-prefixed triggers mostly come in ComboName and DisplayName pairs. Each half is
        /// its own key, so editing one leaves its partner unchanged.
        /// </summary>
        public static string OnAnimationCompleteComboName {
            get {
                return ResourceManager.GetString("OnAnimationCompleteComboName", resourceCulture);
            }
        }
        
        public static string OnAnimationCompleteDisplayName {
            get {
                return ResourceManager.GetString("OnAnimationCompleteDisplayName", resourceCulture);
            }
        }
        
        public static string OnByDefault {
            get {
                return ResourceManager.GetString("OnByDefault", resourceCulture);
            }
        }
        
        public static string OnClickComboName {
            get {
                return ResourceManager.GetString("OnClickComboName", resourceCulture);
            }
        }
        
        public static string OnClickDisplayName {
            get {
                return ResourceManager.GetString("OnClickDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnClickFailureComboName and OnClickFailureDisplayName are distinct from the plain
        /// OnClick pair.
        /// </summary>
        public static string OnClickFailureComboName {
            get {
                return ResourceManager.GetString("OnClickFailureComboName", resourceCulture);
            }
        }
        
        public static string OnClickFailureDisplayName {
            get {
                return ResourceManager.GetString("OnClickFailureDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key spelling OnClicksOutSide, with a capital S in Side, is part of the literal and
        /// must match the resource entry exactly.
        /// </summary>
        public static string OnClicksOutSideComboName {
            get {
                return ResourceManager.GetString("OnClicksOutSideComboName", resourceCulture);
            }
        }
        
        public static string OnClicksOutSideDisplayName {
            get {
                return ResourceManager.GetString("OnClicksOutSideDisplayName", resourceCulture);
            }
        }
        
        public static string OnDialTurnsComboName {
            get {
                return ResourceManager.GetString("OnDialTurnsComboName", resourceCulture);
            }
        }
        
        public static string OnDialTurnsDisplayName {
            get {
                return ResourceManager.GetString("OnDialTurnsDisplayName", resourceCulture);
            }
        }
        
        public static string OnDoubleClickComboName {
            get {
                return ResourceManager.GetString("OnDoubleClickComboName", resourceCulture);
            }
        }
        
        public static string OnDoubleClickDisplayName {
            get {
                return ResourceManager.GetString("OnDoubleClickDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnDrop, OnEnd and OnEntersSlide each have their own ComboName and DisplayName entries.
        /// That makes six lookups.
        /// </summary>
        public static string OnDropComboName {
            get {
                return ResourceManager.GetString("OnDropComboName", resourceCulture);
            }
        }
        
        public static string OnDropDisplayName {
            get {
                return ResourceManager.GetString("OnDropDisplayName", resourceCulture);
            }
        }
        
        public static string OnEndComboName {
            get {
                return ResourceManager.GetString("OnEndComboName", resourceCulture);
            }
        }
        
        public static string OnEndDisplayName {
            get {
                return ResourceManager.GetString("OnEndDisplayName", resourceCulture);
            }
        }
        
        public static string OnEntersSlideComboName {
            get {
                return ResourceManager.GetString("OnEntersSlideComboName", resourceCulture);
            }
        }
        
        public static string OnEntersSlideDisplayName {
            get {
                return ResourceManager.GetString("OnEntersSlideDisplayName", resourceCulture);
            }
        }
        
        public static string OnHoverComboName {
            get {
                return ResourceManager.GetString("OnHoverComboName", resourceCulture);
            }
        }
        
        public static string OnHoverDisplayName {
            get {
                return ResourceManager.GetString("OnHoverDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnIntersect and OnStopIntersect are separate pairs. The Stop variant is not derived from
        /// the plain one.
        /// </summary>
        public static string OnIntersectComboName {
            get {
                return ResourceManager.GetString("OnIntersectComboName", resourceCulture);
            }
        }
        
        public static string OnIntersectDisplayName {
            get {
                return ResourceManager.GetString("OnIntersectDisplayName", resourceCulture);
            }
        }
        
        public static string OnKeyPressComboName {
            get {
                return ResourceManager.GetString("OnKeyPressComboName", resourceCulture);
            }
        }
        
        public static string OnKeyPressDisplayName {
            get {
                return ResourceManager.GetString("OnKeyPressDisplayName", resourceCulture);
            }
        }
        
        public static string OnLeavesSlideComboName {
            get {
                return ResourceManager.GetString("OnLeavesSlideComboName", resourceCulture);
            }
        }
        
        public static string OnLeavesSlideDisplayName {
            get {
                return ResourceManager.GetString("OnLeavesSlideDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnLeft and OnRight are single keys without ComboName or DisplayName suffixes.
        /// </summary>
        public static string OnLeft {
            get {
                return ResourceManager.GetString("OnLeft", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnLostFocusDisplayName is looked up on its own. Its text is not derived from any other
        /// entry.
        /// </summary>
        public static string OnLostFocusDisplayName {
            get {
                return ResourceManager.GetString("OnLostFocusDisplayName", resourceCulture);
            }
        }
        
        public static string OnMediaCompleteComboName {
            get {
                return ResourceManager.GetString("OnMediaCompleteComboName", resourceCulture);
            }
        }
        
        public static string OnMediaCompleteDisplayName {
            get {
                return ResourceManager.GetString("OnMediaCompleteDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnMouseHover and OnHover are distinct pairs of keys, so each pair needs its own
        /// translations.
        /// </summary>
        public static string OnMouseHoverComboName {
            get {
                return ResourceManager.GetString("OnMouseHoverComboName", resourceCulture);
            }
        }
        
        public static string OnMouseHoverDisplayName {
            get {
                return ResourceManager.GetString("OnMouseHoverDisplayName", resourceCulture);
            }
        }
        
        public static string OnNextButtonClickComboName {
            get {
                return ResourceManager.GetString("OnNextButtonClickComboName", resourceCulture);
            }
        }
        
        public static string OnNextButtonClickDisplayName {
            get {
                return ResourceManager.GetString("OnNextButtonClickDisplayName", resourceCulture);
            }
        }
        
        public static string OnRight {
            get {
                return ResourceManager.GetString("OnRight", resourceCulture);
            }
        }
        
        public static string OnRightClickComboName {
            get {
                return ResourceManager.GetString("OnRightClickComboName", resourceCulture);
            }
        }
        
        public static string OnRightClickDisplayName {
            get {
                return ResourceManager.GetString("OnRightClickDisplayName", resourceCulture);
            }
        }
        
        public static string OnSliderMovesComboName {
            get {
                return ResourceManager.GetString("OnSliderMovesComboName", resourceCulture);
            }
        }
        
        public static string OnSliderMovesDisplayName {
            get {
                return ResourceManager.GetString("OnSliderMovesDisplayName", resourceCulture);
            }
        }
        
        public static string OnStartComboName {
            get {
                return ResourceManager.GetString("OnStartComboName", resourceCulture);
            }
        }
        
        public static string OnStartDisplayName {
            get {
                return ResourceManager.GetString("OnStartDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnStateChangeDisplayName is a standalone DisplayName key. The getter fetches only that
        /// entry.
        /// </summary>
        public static string OnStateChangeDisplayName {
            get {
                return ResourceManager.GetString("OnStateChangeDisplayName", resourceCulture);
            }
        }
        
        public static string OnStopIntersectComboName {
            get {
                return ResourceManager.GetString("OnStopIntersectComboName", resourceCulture);
            }
        }
        
        public static string OnStopIntersectDisplayName {
            get {
                return ResourceManager.GetString("OnStopIntersectDisplayName", resourceCulture);
            }
        }
        
        public static string OnTimelineEventComboName {
            get {
                return ResourceManager.GetString("OnTimelineEventComboName", resourceCulture);
            }
        }
        
        public static string OnTimelineEventDisplayName {
            get {
                return ResourceManager.GetString("OnTimelineEventDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnVariableValueChangeComboName and OnVariableValueChangeDisplayName end the On-trigger
        /// pairs.
        /// </summary>
        public static string OnVariableValueChangeComboName {
            get {
                return ResourceManager.GetString("OnVariableValueChangeComboName", resourceCulture);
            }
        }
        
        public static string OnVariableValueChangeDisplayName {
            get {
                return ResourceManager.GetString("OnVariableValueChangeDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// OrCaps is returned exactly as stored. No casing is applied here, so any capitals come
        /// from the entry.
        /// </summary>
        public static string OrCaps {
            get {
                return ResourceManager.GetString("OrCaps", resourceCulture);
            }
        }
        
        /// <summary>
        /// OtherItemsHeader and OtherItemsPlaceholder are independent lookups.
        /// </summary>
        public static string OtherItemsHeader {
            get {
                return ResourceManager.GetString("OtherItemsHeader", resourceCulture);
            }
        }
        
        public static string OtherItemsPlaceholder {
            get {
                return ResourceManager.GetString("OtherItemsPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        /// XApiStatementMustIncludeX and xAPI further down differ in case. They are unrelated keys,
        /// and the lookup is case-sensitive by default.
        /// </summary>
        public static string XApiStatementMustIncludeX {
            get {
                return ResourceManager.GetString("XApiStatementMustIncludeX", resourceCulture);
            }
        }
        
        /// <summary>
        /// AccessibilityCheckerHiddenPlural and AccessibilityCheckerHiddenSingular are two entries.
        /// Choosing by count is the caller's task.
        /// </summary>
        public static string AccessibilityCheckerHiddenPlural {
            get {
                return ResourceManager.GetString("AccessibilityCheckerHiddenPlural", resourceCulture);
            }
        }
        
        public static string AccessibilityCheckerHiddenSingular {
            get {
                return ResourceManager.GetString("AccessibilityCheckerHiddenSingular", resourceCulture);
            }
        }
        
        /// <summary>
        /// The six CalloutLocalized keys come as Content and Title pairs for images, video, and
        /// video with images. Each is fetched separately.
        /// </summary>
        public static string CalloutLocalizedImagesContent {
            get {
                return ResourceManager.GetString("CalloutLocalizedImagesContent", resourceCulture);
            }
        }
        
        public static string CalloutLocalizedImagesTitle {
            get {
                return ResourceManager.GetString("CalloutLocalizedImagesTitle", resourceCulture);
            }
        }
        
        public static string CalloutLocalizedVideoAndImagesContent {
            get {
                return ResourceManager.GetString("CalloutLocalizedVideoAndImagesContent", resourceCulture);
            }
        }
        
        public static string CalloutLocalizedVideoAndImagesTitle {
            get {
                return ResourceManager.GetString("CalloutLocalizedVideoAndImagesTitle", resourceCulture);
            }
        }
        
        public static string CalloutLocalizedVideoContent {
            get {
                return ResourceManager.GetString("CalloutLocalizedVideoContent", resourceCulture);
            }
        }
        
        public static string CalloutLocalizedVideoTitle {
            get {
                return ResourceManager.GetString("CalloutLocalizedVideoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Inside Resources, including its other partial parts, the simple name Encoding now refers
        /// to this string property. Code in the class that means System.Text.Encoding has to
        /// qualify it.
        /// </summary>
        public static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        public static string NewHeadingToolTip {
            get {
                return ResourceManager.GetString("NewHeadingToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// NoSyncedWithStoryboard is used as written. The getter returns its entry unchanged.
        /// </summary>
        public static string NoSyncedWithStoryboard {
            get {
                return ResourceManager.GetString("NoSyncedWithStoryboard", resourceCulture);
            }
        }
        
        public static string NoUpdatesPending {
            get {
                return ResourceManager.GetString("NoUpdatesPending", resourceCulture);
            }
        }
        
        /// <summary>
        /// OfX is returned unformatted. Any value it refers to is supplied by the caller.
        /// </summary>
        public static string OfX {
            get {
                return ResourceManager.GetString("OfX", resourceCulture);
            }
        }
        
        public static string OpenFolder {
            get {
                return ResourceManager.GetString("OpenFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// The body text stored under PublishOpenXmlWordEmailBody is returned verbatim, including
        /// any line breaks or placeholders it contains.
        /// </summary>
        public static string PublishOpenXmlWordEmailBody {
            get {
                return ResourceManager.GetString("PublishOpenXmlWordEmailBody", resourceCulture);
            }
        }
        
        public static string ViewPublishedToWord {
            get {
                return ResourceManager.GetString("ViewPublishedToWord", resourceCulture);
            }
        }
        
        /// <summary>
        /// WebmVideoConversionNoticeText is a plain lookup. It performs no conversion and checks
        /// nothing.
        /// </summary>
        public static string WebmVideoConversionNoticeText {
            get {
                return ResourceManager.GetString("WebmVideoConversionNoticeText", resourceCulture);
            }
        }
        
        /// <summary>
        /// XBModifiedB is a key used as it stands. The getter returns its entry without
        /// substitution.
        /// </summary>
        public static string XBModifiedB {
            get {
                return ResourceManager.GetString("XBModifiedB", resourceCulture);
            }
        }
        
        public static string Zip {
            get {
                return ResourceManager.GetString("Zip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case key xAPI is distinct from any capitalized spelling under a case-sensitive
        /// lookup.
        /// </summary>
        public static string xAPI {
            get {
                return ResourceManager.GetString("xAPI", resourceCulture);
            }
        }
        
        public static string NewTrigger {
            get {
                return ResourceManager.GetString("NewTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnGestureComboName sits apart from the other On pairs. Its position has no effect on
        /// lookup.
        /// </summary>
        public static string OnGestureComboName {
            get {
                return ResourceManager.GetString("OnGestureComboName", resourceCulture);
            }
        }
        
        public static string NoSpellingSuggestions {
            get {
                return ResourceManager.GetString("NoSpellingSuggestions", resourceCulture);
            }
        }
        
        public static string NoStyle {
            get {
                return ResourceManager.GetString("NoStyle", resourceCulture);
            }
        }
        
        /// <summary>
        /// NewState, NewTrigger and NewTextStyleName are separate entries with no shared text.
        /// </summary>
        public static string NewState {
            get {
                return ResourceManager.GetString("NewState", resourceCulture);
            }
        }
        
        public static string NoneAnimationText {
            get {
                return ResourceManager.GetString("NoneAnimationText", resourceCulture);
            }
        }
        
        /// <summary>
        /// ThreeDObject and ThreeDObjectTransactionName resolve independently of
        /// ThreeDTransactionName.
        /// </summary>
        public static string ThreeDObject {
            get {
                return ResourceManager.GetString("ThreeDObject", resourceCulture);
            }
        }
        
        public static string ThreeDObjectTransactionName {
            get {
                return ResourceManager.GetString("ThreeDObjectTransactionName", resourceCulture);
            }
        }
        
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        public static string WordBankDropSpot {
            get {
                return ResourceManager.GetString("WordBankDropSpot", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerAnimationFade is fetched per read, like every entry here.
        /// </summary>
        public static string MarkerAnimationFade {
            get {
                return ResourceManager.GetString("MarkerAnimationFade", resourceCulture);
            }
        }
        
        /// <summary>
        /// NumericValueMustBePositive and OnlyNumericValues are message texts only. Neither getter
        /// validates a number.
        /// </summary>
        public static string NumericValueMustBePositive {
            get {
                return ResourceManager.GetString("NumericValueMustBePositive", resourceCulture);
            }
        }
        
        public static string OnlyNumericValues {
            get {
                return ResourceManager.GetString("OnlyNumericValues", resourceCulture);
            }
        }
        
        public static string NewTextStyleName {
            get {
                return ResourceManager.GetString("NewTextStyleName", resourceCulture);
            }
        }

        /// <summary>
        /// LoadingAiFormat is the last getter. Its entry is returned unformatted, so any arguments
        /// are applied by the caller, and a null from a missing key would surface there.
        /// </summary>
        public static string LoadingAiFormat {
            get {
                return ResourceManager.GetString("LoadingAiFormat", resourceCulture);
            }
        }
    }
}
