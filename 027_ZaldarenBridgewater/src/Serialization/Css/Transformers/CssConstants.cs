/*
 * Holds the fixed strings used by the CSS transformers in this namespace, as internal string
 * constants with no logic. The values fall into a few kinds: CSS selectors such as .progress-bar
 * or listitem.cs-selected:hover, CSS property names such as color, border-radius or stop-color,
 * and underscore color entry names such as title_text or btn_bg. A few more are CSS keyword values
 * or fragments: !important, transparent, none, combinators and one custom property name. Several
 * constants hold the same string, so editing one leaves the others unchanged.
 */
namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    /// Being const, each value is copied into every place that reads it when that code is compiled;
    /// because the class and members are internal, only this assembly holds those copies, and a
    /// changed value takes effect only once that assembly is rebuilt.
    /// </summary>
    internal static class CssConstants
    {
        /// <summary>
        /// CSS custom property names must start with two hyphens, and CSS reads them back through
        /// var(), as in var(--fn-font-family).
        /// </summary>
        internal const string FontFamilyVariableName = "--fn-font-family";
        /// <summary>
        /// Color entry names here are underscore identifiers such as title_text, while the matching
        /// selector, title, is a separate constant.
        /// </summary>
        internal const string TitleColorName = "title_text";
        /// <summary>
        /// Bare words like title have no leading dot or hash, so written as they stand in CSS they
        /// are type selectors matching an element of that name, not a class.
        /// </summary>
        internal const string TitleSelectorName = "title";
        internal const string LinkColorName = "link_text";
        internal const string HoverLinkColorName = "link_hover";
        internal const string NameColorName = "name_text";
        internal const string LinkSelectorName = "link";
        /// <summary>
        /// Applies :hover to the same bare link selector, so it matches only while the pointer is
        /// over that element.
        /// </summary>
        internal const string HoverLinkSelectorName = "link:hover";
        internal const string NameSelectorName = "name";
        internal const string HtmlBackgroundColorName = "htmlpage_bg_color";
        internal const string BioTextColorName = "bio_text";
        internal const string BioSelectorName = "bio";
        internal const string DurationColorEntryName = "duration";
        /// <summary>
        /// StrokeColorEntryName, StrokeSelectorName and StrokeDeclarationName all hold stroke; each
        /// is independent, so changing one leaves the other two as they are.
        /// </summary>
        internal const string StrokeColorEntryName = "stroke";
        /// <summary>
        /// Structural pseudo-classes: stop:first-child matches a stop that is the first child of
        /// its parent and stop:last-child the last, which in an SVG gradient are the first and last
        /// declared stops.
        /// </summary>
        internal const string FirstChildSelectorName = "stop:first-child";
        internal const string LastChildSelectorName = "stop:last-child";
        /// <summary>
        /// stop-color is the SVG presentation property that sets the color of a gradient stop.
        /// </summary>
        internal const string StopDeclarationName = "stop-color";
        internal const string ElapsedColorEntryName = "elapsed";
        internal const string StrokeSelectorName = "stroke";
        internal const string PieSelectorName = "pie";
        internal const string InnerStrokeSelectorName = "innerstroke";
        internal const string InnerBorderSelectorName = "innerborder";
        internal const string EditorSlideSelector = "editor-slide";
        internal const string EditorHtmlSelector = "editor-html";
        internal const string EditorButtonSelector = "editor-button";
        internal const string SlideTextColorName = "slide_text";
        internal const string HtmlTextColorName = "html_text";
        internal const string Btn0ColorGroupSuffix = "btn0";
        internal const string ButtonOkColorGroupSuffix = "buttonOK";
        internal const string Btn1ColorGroupSuffix = "btn1";
        internal const string SlideButtonVariableGroupName = "slide-btn";
        internal const string EditorButtonHoverSelector = "editor-button:hover";
        internal const string EditorButtonActiveSelector = "editor-button:active";
        /// <summary>
        /// ActiveSelectorSuffix and HoverSelectorSuffix start with a colon and no element, so they
        /// only form a selector when appended to one: editor-button plus :active gives
        /// editor-button:active, the same text as EditorButtonActiveSelector.
        /// </summary>
        internal const string ActiveSelectorSuffix = ":active";
        internal const string LinesColorName = "lines";
        internal const string ListItemSelectorName = "listitem";
        /// <summary>
        /// Matches listitem elements carrying the cs-selected class; the three constants after it
        /// add :hover, a hover class or :focus to that same base.
        /// </summary>
        internal const string ListItemSelectedSelectorName = "listitem.cs-selected";
        internal const string ListItemSelectedHoverSelectorName = "listitem.cs-selected:hover";
        /// <summary>
        /// The .hover class forms, here and in the term, search, input, checkbox, button and
        /// resources-list pairs, match an element carrying a class named hover, which the :hover
        /// pseudo-class alone never does.
        /// </summary>
        internal const string ListItemSelectedHoverClassSelectorName = "listitem.cs-selected.hover";
        internal const string ListItemSelectedFocusSelectorName = "listitem.cs-selected:focus";
        internal const string ListItemHoverSelectorName = "listitem:hover";
        internal const string ListItemHoverClassSelectorName = "listitem.hover";
        internal const string ListItemFocusSelectorName = "listitem:focus";
        internal const string IconCarrotSelectorName = "icon-carrot";
        /// <summary>
        /// cs-viewed is a separate class from cs-selected; an item carrying both classes matches
        /// both selectors.
        /// </summary>
        internal const string ListItemViewedSelectorName = "listitem.cs-viewed";
        internal const string ViewedColorName = "viewed";
        internal const string ShadowSelectorName = "shadow";
        internal const string ScrollingPanelSelector = "scrolling-panel";
        /// <summary>
        /// The scrollarea selectors keep their leading dot, so unlike the bare words they are class
        /// selectors as written; :after targets the generated content box after each scroll button.
        /// </summary>
        internal const string ScrollareaHoverSelector = ".scrollarea-scrollbar:hover";
        internal const string ScrollareaBtnAfterSelector = ".scrollarea-btn:after";
        internal const string ScrollareaHighlightSelector = ".scrollarea-scrollbar.highlight-scrollbar";
        internal const string TermSelectedSelector = "term.cs-selected";
        /// <summary>
        /// A descendant selector: it matches any span inside a p inside an element of class
        /// note-content, at any depth of nesting.
        /// </summary>
        internal const string NotesSelector = ".note-content p span";
        internal const string ChoiceListTriggerSelector = "choice-list-trigger";
        internal const string ChoiceListTriggerFocusSelector = "choice-list-trigger:focus";
        internal const string TermHoverSelector = "term:hover";
        internal const string TermHoverClassSelector = "term.hover";
        internal const string TermSelector = "term";
        internal const string HeadingSelector = "heading";
        internal const string SeparatorSelector = "separator";
        internal const string SearchHoverSelector = "search-filter:hover";
        internal const string SearchHoverClassSelector = "search-filter.hover";
        internal const string FloatingSidebarSelector = ".floating-sidebar";
        /// <summary>
        /// The :not(.sidebar-closed) part makes this match only floating sidebars that do not carry
        /// the sidebar-closed class.
        /// </summary>
        internal const string FloatingSidebarClosedSelector = ".floating-sidebar:not(.sidebar-closed)";
        internal const string SidebarOverlaySelector = ".sidebar-overlay";
        internal const string OverlayMessageColor = "overlay_message";
        internal const string OverlayMessageSelector = ".overlay-message";
        internal const string SearchHoverColorName = "search_hover";
        /// <summary>
        /// div is a plain type selector matching every div element, unlike the class-based UI
        /// background selectors that follow.
        /// </summary>
        internal const string DivSelector = "div";
        internal const string TopUiBgSelector = ".top-ui-bg";
        internal const string BottomUiBgSelector = ".bottom-ui-bg";
        internal const string RightUiBgSelector = ".right-ui-bg";
        internal const string LeftUiBgSelector = ".left-ui-bg";
        /// <summary>
        /// Excludes elements that also carry the topmenu-item class; TabsHoverNotTopMenuSelector
        /// applies the same exclusion to the hover state.
        /// </summary>
        internal const string TabsNotTopMenuSelector = "tabs:not(.topmenu-item)";
        internal const string MenuTopMenuPanel = "menu.topmenu-panel";
        internal const string MenuSelector = "menu";
        /// <summary>
        /// MenuBorderColorName and BorderColorName both hold border, the same text as
        /// BorderDeclarationName, which is the CSS border property.
        /// </summary>
        internal const string MenuBorderColorName = "border";
        internal const string GenericShadowColor = "generic_shadow";
        internal const string InnerButtonNotTopMenuSelector = "inner-button:not(.topmenu-item)";
        internal const string TabsHoverSelector = "tabs:hover";
        internal const string TabsHoverNotTopMenuSelector = "tabs:hover:not(.topmenu-item)";
        /// <summary>
        /// Targets the generated content after a top menu item that has the active class; browsers
        /// accept the single-colon :after form alongside ::after.
        /// </summary>
        internal const string TopMenuItemActiveAfterSelector = ".topmenu-item.active:after";
        internal const string OpenTopTabsDropIconAfterSelector = ".open.top-tabs-drop-icon:after";
        internal const string VolumeSelector = ".volume";
        internal const string VolumeDotSelector = ".volume-dot";
        /// <summary>
        /// Targets generated content before any element with class btn nested anywhere inside the
        /// volume control.
        /// </summary>
        internal const string VolumeBtnBeforeSelector = ".volume .btn:before";
        internal const string VolumeTrackSelector = ".volume-track";
        internal const string VolumeIconCircleSelector = ".volume-icon circle";
        internal const string VolumeBorderColor = "volume_border_color";
        /// <summary>
        /// BtnIconColorName and ButtonIconColorName further down hold the identical string
        /// btn_icon_color.
        /// </summary>
        internal const string BtnIconColorName = "btn_icon_color";
        internal const string BtnAfterSelector = ".btn:after";
        internal const string TabsSelectedSelector = "tabs.cs-selected";
        internal const string IconButtonHoverColorName = "btn_icon_hover";
        internal const string ButtonIconShadowColorName = "btn_icon_shadow";
        internal const string ResourcesSelector = ".resources";
        internal const string ResourceListSelectorAHoverSelector = ".resources-list a:hover";
        internal const string ResourceListSelectorAHoverClassSelector = ".resources-list a.hover";
        internal const string ResourceListAButtonTappedSelector = ".resources-list a.button-tapped";
        internal const string ButtonTappedSelector = "button.button-tapped";
        internal const string ButtonColonTappedSelector = "button:button-tapped";
        internal const string SeekSelectorName = "seek";
        internal const string FillSelectorName = "fill";
        internal const string SeekPositionColorName = "seek_position";
        internal const string SeekBackgroundColorName = "seek_bg";
        internal const string SeekBorderColorName = "seek_border";
        internal const string InputSelectorName = "input";
        internal const string InputFocusSelectorName = "input:focus";
        internal const string InputHoverSelectorName = "input:hover";
        internal const string InputHoverClassSelectorName = "input.hover";
        internal const string TextActiveColorName = "text_active";
        internal const string BackgroundActiveColorName = "bg_active";
        internal const string HoverGlowColorName = "hover_glow";
        internal const string ButtonHoverColorName = "button_hover";
        internal const string TopMenuItemSelector = "topmenu-item";
        internal const string TopMenuItemActiveSelector = "topmenu-item.active";
        internal const string TopMenuItemButtonTappedSelector = "topmenu-item.button-tapped";
        /// <summary>
        /// Matches the body element whenever it lacks the is-touchable-tablet class, so a rule
        /// prefixed with it does not apply once that class is on body.
        /// </summary>
        internal const string BodyIsDesktopSelector = "body:not(.is-touchable-tablet)";
        internal const string TopMenuItemHoverSelector = "topmenu-item:hover";
        internal const string TabSelector = "tab";
        /// <summary>
        /// TabSelector is the bare word tab while TabsSelector is the class selector .tabs; they
        /// differ in both the dot and the trailing s.
        /// </summary>
        internal const string TabsSelector = ".tabs";
        internal const string PanelFooterSelector = ".panel-footer";
        /// <summary>
        /// The # prefix makes this an id selector; the entries that follow narrow it to the search
        /// input and to each browser engine's own placeholder pseudo-element.
        /// </summary>
        internal const string OutlineSearchSelector = "#outline-search";
        internal const string TopMenuPanelSelector = ".topmenu-panel";
        /// <summary>
        /// CSS allows whitespace inside attribute brackets, so [type   =search] matches the same
        /// inputs as [type=search].
        /// </summary>
        internal const string OutlineSearchInputSelector = "#outline-search input[type   =search]";
        /// <summary>
        /// A browser drops a whole rule whose selector list contains a selector it doesn't know, so
        /// joining these three vendor placeholder selectors with commas would make that rule fail
        /// in every browser; the Microsoft form uses a single colon.
        /// </summary>
        internal const string OutlineSearchWebkitSelector = "#outline-search ::-webkit-input-placeholder";
        internal const string OutlineSearchMsSelector = "#outline-search :-ms-input-placeholder";
        internal const string OutlineSearchMozSelector = "#outline-search ::-moz-placeholder";
        internal const string SearchIconCircleSelector = ".search-icon circle";
        internal const string SearchIconPathSelector = ".search-icon path";
        internal const string CheckboxHoverSelector = "checkbox:hover";
        internal const string CheckboxHoverClassSelector = "checkbox.hover";
        internal const string BoxSelectorName = "box";
        /// <summary>
        /// box:checked::after is the pseudo-class plus pseudo-element form; box.checked.after is
        /// its class twin, matching box elements carrying both a checked and an after class.
        /// </summary>
        internal const string BoxCheckedAfterSelector = "box:checked::after";
        internal const string BoxCheckedAfterClassSelector = "box.checked.after";
        internal const string CheckColorName = "check";
        internal const string ButtonGlowColorName = "btn_glow";
        internal const string ButtonOnDarkBackgroundHoverColorName = "btn_on_dark_background_hover";
        internal const string ButtonOnDarkBackgroundColorName = "btn_on_dark_background";
        internal const string ButtonActiveSelector = "button:active";
        internal const string MenuWrapperHoverPathSelector = ".menu-icon-wrapper.menu-icon-wrapper-hover path";
        internal const string MenuWrapperHoverSvgSelector = ".menu-icon-wrapper.menu-icon-wrapper-hover svg path";
        /// <summary>
        /// The #hamburger prefix limits the menu icon path selectors to the element with id
        /// hamburger; the hover variant also requires the menu-icon-wrapper-hover class on the
        /// wrapper.
        /// </summary>
        internal const string HamburgerOnOverlayHoverSvgSelector = "#hamburger .menu-icon-wrapper.menu-icon-wrapper-hover svg path";
        internal const string HamburgerOnOverlaySvgSelector = "#hamburger .menu-icon-wrapper svg path";
        /// <summary>
        /// cs-disabled and cs-volume buttons each get :hover, hover class and :active forms, the
        /// general button states limited by class.
        /// </summary>
        internal const string ButtonDisabledHoverSelector = "button.cs-disabled:hover";
        internal const string ButtonDisabledHoverClassSelector = "button.cs-disabled.hover";
        internal const string ButtonDisabledActiveSelector = "button.cs-disabled:active";
        internal const string ButtonVolumeHoverSelector = "button.cs-volume:hover";
        internal const string ButtonVolumeHoverClassSelector = "button.cs-volume.hover";
        internal const string ButtonVolumeActiveSelector = "button.cs-volume:active";
        /// <summary>
        /// A class selector; CustomThemeSelector below is likewise a class, .cs-custom-theme.
        /// </summary>
        internal const string BaseSelector = ".cs-base";
        /// <summary>
        /// opacity takes a number from 0, fully transparent, to 1, fully opaque.
        /// </summary>
        internal const string OpacityDeclaration = "opacity";
        internal const string PanelSelector = "panel";
        internal const string LeftSelector = "left";
        internal const string MenuShadeColorName = "menu_shade";
        internal const string AreaPrimarySelector = "area-primary";
        internal const string SlideContainerSelector = "slide-container";
        internal const string SlideBgColorName = "slide_bg";
        internal const string SelectedBgColorName = "selected_bg";
        internal const string SelectedBorderColorName = "selected_border";
        /// <summary>
        /// Same string as SeparatorSelector; the two constants are independent.
        /// </summary>
        internal const string SeparatorColorName = "separator";
        internal const string BrandhighlightColorName = "brandhighlight";
        internal const string BrandhighlightSecondaryColorName = "brandhighlight_secondary";
        internal const string ControlBorderColorName = "control_border";
        internal const string CustomThemeSelector = ".cs-custom-theme";
        internal const string BrandhighlightBgSelector = "brandhighlight-bg";
        internal const string BrandhighlightSecondaryBgSelector = "brandhighlight-secondary-bg";
        internal const string BrandhighlightBorderSelector = "brandhighlight-border";
        internal const string BrandhighlightTextSelector = "brandhighlight-text";
        internal const string BrandhighlightFillSelector = "brandhighlight-fill";
        /// <summary>
        /// Same string as ListItemSelectedSelectorName; the two constants are independent, so
        /// editing one leaves the other unchanged.
        /// </summary>
        internal const string BrandhighlightListItemSelector = "listitem.cs-selected";
        /// <summary>
        /// Range input thumbs and tracks need one pseudo-element per engine, -moz, -ms and -webkit,
        /// and the WebKit track is named slider-runnable-track; as with the placeholders, one
        /// unknown selector in a comma list voids the whole rule.
        /// </summary>
        internal const string MozRangeThumbSelector = "::-moz-range-thumb";
        internal const string MsThumbSelector = "::-ms-thumb";
        internal const string WebkitSliderThumbSelector = "::-webkit-slider-thumb";
        internal const string MozRangeTrackSelector = "::-moz-range-track";
        internal const string MsTrackSelector = "::-ms-track";
        internal const string WebkitSliderTrackSelector = "::-webkit-slider-runnable-track";
        internal const string TopTabsDropIconDivSelector = ".top-tabs-drop-icon div";
        internal const string PanelTopMenuSelector = "panel.topmenu-panel";
        internal const string PanelContentSelector = ".panel-content";
        internal const string TopTabsDropSelector = ".top-tabs-drop";
        internal const string ThumbBorderColorName = "thumb_border";
        internal const string ThumbInnerColorName = "thumb_inner";
        internal const string ThumbBgColorName = "thumb_bg";
        internal const string SliderBorderColorName = "slider_border";
        internal const string SliderBgColorName = "slider_bg";
        /// <summary>
        /// btn_down, btn_border and btn_bg are different strings from button_bg and button_bg_hover
        /// a few lines later; the btn_ and button_ prefixes name separate entries.
        /// </summary>
        internal const string ButtonActiveColorName = "btn_down";
        internal const string ButtonBorderColorName = "btn_border";
        internal const string BtnBackgroundColorName = "btn_bg";
        internal const string ButtonBackgroundColorName = "button_bg";
        internal const string ButtonBackgroundHoverColorName = "button_bg_hover";
        internal const string BgInTabColorName = "bg_in_tab";
        /// <summary>
        /// Same string as BtnIconColorName above.
        /// </summary>
        internal const string ButtonIconColorName = "btn_icon_color";
        internal const string IconColorName = "icon";
        internal const string IconShadowSelector = "icon-shadow";
        internal const string BtnHoverColorName = "btn_hover";
        internal const string SelectedTextColorName = "selected_text";
        internal const string SceneTextColorName = "scene_text";
        internal const string SelectedColorName = "selected";
        internal const string HoverColorName = "hover";
        internal const string HoverBorderColorName = "selected_hover_border";
        internal const string HeadingTextColorName = "heading_text";
        internal const string MessageWindowSelector = ".message-window";
        internal const string MessageWindowHeaderSelector = ".message-window-header p";
        internal const string MessageWindowTextSelector = ".message-window-text";
        /// <summary>
        /// Limited to buttons with class slide-object-button inside a .message-window; the next
        /// constant adds :hover to the same path.
        /// </summary>
        internal const string MessageWindowButtonSelector = ".message-window button.slide-object-button";
        internal const string MessageWindowButtonHoverSelector = ".message-window button.slide-object-button:hover";
        internal const string HoverSelectorSuffix = ":hover";
        /// <summary>
        /// tspan is the SVG text span element, so these reach text inside SVG buttons through
        /// either the button class or its text class.
        /// </summary>
        internal const string SlideObjectButtonTspanSelector = ".slide-object-button tspan";
        internal const string SlideObjectButtonTextTspanSelector = ".slide-object-button-text tspan";
        /// <summary>
        /// fill and stroke are SVG paint properties; FillDeclarationName has the same string as
        /// FillSelectorName.
        /// </summary>
        internal const string FillDeclarationName = "fill";
        internal const string StrokeDeclarationName = "stroke";
        internal const string CircleProgressBgSelector = ".circle-progress-bg";
        internal const string CircleProgressWellSelector = ".circle-progress-well";
        internal const string CircleProgressPieSelector = ".circle-progress-pie";
        internal const string ProgressBarSelector = ".progress-bar";
        /// <summary>
        /// Targets the generated box after the fill element rather than the fill element itself.
        /// </summary>
        internal const string ProgressBarFillSelector = ".progress-bar-fill:after";
        internal const string LightboxSelector = ".lightbox";
        internal const string OptionPaneSelector = ".option-pane";
        internal const string OptionPaneBeforeSelector = ".option-pane:before";
        internal const string SearchTextColorName = "search_text";
        internal const string BorderColorName = "border";
        internal const string SearchOuterBorderColorName = "outer_border";
        internal const string ButtonHoverSelector = "button:hover";
        internal const string ButtonHoverClassSelector = "button.hover";
        internal const string TextSelector = ".text";
        internal const string IconSelector = "icon";
        internal const string IconPathSelector = "icon path";
        internal const string IconRectSelector = "icon rect";
        internal const string IconPolygonSelector = "icon polygon";
        internal const string IconStrokeOnlySelector = ".icon-stroke-only";
        internal const string ButtonSelector = "button";
        internal const string ButtonTextShadowColorName = "btn_text_shadow";
        /// <summary>
        /// text-shadow takes horizontal and vertical offsets, an optional blur and a color, e.g. 0
        /// 1px 2px followed by a color.
        /// </summary>
        internal const string TextShadowDeclaration = "text-shadow";
        internal const string ButtonTextColorName = "btn_text";
        internal const string DivAColorName = "diva";
        internal const string DivBColorName = "divb";
        internal const string DivCColorName = "divc";
        internal const string ColorDeclarationName = "color";
        /// <summary>
        /// background is the shorthand property: setting it resets every background sub-property,
        /// such as background-image, to its initial value, while BackgroundColorDeclaration further
        /// down changes only the color.
        /// </summary>
        internal const string BackgroundDeclarationName = "background";
        internal const string PanelBgColor = "panel_bg";
        /// <summary>
        /// box-shadow extends the text-shadow form with an optional inset keyword and a spread
        /// value.
        /// </summary>
        internal const string BoxShadowDeclarationName = "box-shadow";
        internal const string TextColorName = "text";
        /// <summary>
        /// Same string as ShadowSelectorName; the two constants are independent.
        /// </summary>
        internal const string ShadowColorName = "shadow";
        internal const string InnerColorName = "inner";
        internal const string BackgroundColorName = "bg";
        internal const string BorderDeclarationName = "border";
        internal const string BorderColorDeclarationName = "border-color";
        internal const string BorderRadiusDeclarationName = "border-radius";
        internal const string OutlineDeclarationName = "outline";
        /// <summary>
        /// Placed after a value, as in color: red !important, it ranks the declaration above normal
        /// ones in the cascade.
        /// </summary>
        internal const string ImportantModifier = "!important";
        /// <summary>
        /// The universal selector, matching any element.
        /// </summary>
        internal const string WildcardSelector = "*";
        /// <summary>
        /// In CSS &gt; is the child combinator: a &gt; b matches b only when it is a direct child
        /// of a.
        /// </summary>
        internal const string ParentSelector = ">";
        /// <summary>
        /// The comma separates selectors in a selector list, so a, b applies one rule to both.
        /// </summary>
        internal const string CommaSelector = ",";
        internal const string ItemCollapsibleSelector = ".item-collapsible";
        internal const string SceneSelector = ".is-scene";
        /// <summary>
        /// Matches .is-scene elements that do not carry the outline-links-collapse class.
        /// </summary>
        internal const string SceneNotOutlineLinksCollapseSelector = ".is-scene:not(.outline-links-collapse)";
        /// <summary>
        /// Starts with the child combinator, so it only forms a selector when appended to another
        /// one, matching a elements directly inside it.
        /// </summary>
        internal const string ParentIsATagSelector = "> a";
        internal const string LogoSelector = "logo";
        internal const string BottomBorderColorName = "bottom_border";
        /// <summary>
        /// border-bottom is a shorthand for the width, style and color of the bottom border only.
        /// </summary>
        internal const string BorderBottomDeclarationName = "border-bottom";
        internal const string AreaSecondaryWrapperSelector = ".area-secondary-wrapper:after";
        internal const string BackgroundImageDeclaration = "background-image";
        internal const string BackgroundSizeDeclaration = "background-size";
        internal const string BackgroundColorDeclaration = "background-color";
        internal const string RightShadowColorName = "right_shadow";
        /// <summary>
        /// transparent and none are CSS keyword values, not property names: transparent is a fully
        /// clear color and none turns off properties such as background-image or box-shadow.
        /// </summary>
        internal const string Transparent = "transparent";
        internal const string None = "none";
        internal const string FontFamilyDeclaration = "font-family";
        /// <summary>
        /// The -webkit- prefixed and standard ligature properties both take no-common-ligatures,
        /// which turns off common ligatures such as fi.
        /// </summary>
        internal const string WebkitFontLigaturesDeclaration = "-webkit-font-variant-ligatures";
        internal const string FontVariableLigaturesDeclaration = "font-variant-ligatures";
        internal const string NoCommonLigatures = "no-common-ligatures";
        internal const string HtmlSelector = ".cs-html";
        internal const string SlideSelector = "slide";
        /// <summary>
        /// Matches .tab-focus-box elements anywhere inside a body that has the show-focus class.
        /// </summary>
        internal const string FocusBoxBorderColorSelector = "body.show-focus .tab-focus-box";
        internal const string SkipNavBorderColorSelector = ".skipnav";
        internal const string FocusRectangleColorName = "focus_rect";
        internal const string FocusRectangleSecondaryColorName = "focus_rect_secondary";
        /// <summary>
        /// The &gt; means .settings-panel must be a direct child of the .cs-settings element; the
        /// down arrow selector has the same shape.
        /// </summary>
        internal const string SettingsPanelSelector = ".cs-settings > .settings-panel";
        internal const string SettingsDownArrowSelector = ".cs-settings > .panel-down-arrow";
        internal const string SettingsPanelBorderColor = "settings_border_color";
        /// <summary>
        /// Switch toggle selectors split by state: thumb-off picks the thumb and track when off,
        /// thumb-on the track when on.
        /// </summary>
        internal const string ToggleBorderSelector = ".switch-toggle .border";
        internal const string ToggleThumbOffSelector = ".switch-toggle .thumb-off .thumb";
        internal const string ToggleTrackOnSelector = ".switch-toggle .thumb-on .track";
        internal const string ToggleTrackOffSelector = ".switch-toggle .thumb-off .track";
        internal const string ToggleLabelSelector = ".switch-label";
        /// <summary>
        /// These toggle and panel entries are underscore color names, matched by name to the toggle
        /// selectors above.
        /// </summary>
        internal const string PanelShadowColor = "panel_shadow";
        internal const string ToggleBorderColor = "toggle_border";
        internal const string ToggleThumbOff = "toggle_thumb_off";
        internal const string ToggleTrackOn = "toggle_track_on";
        internal const string ToggleTrackOff = "toggle_track_off";
        internal const string ToggleLabel = "toggle_label";
    }
}
