/*
 * Turns a colour scheme into a flat list of CSS rules, one builder per named colour group, each
 * called in a fixed order from Transform and appended to one list. Every group builder goes
 * through BuildColorGroupRules, which finds the group by exact name and yields nothing when the
 * scheme has no such group. Inside a group, each rule pairs a selector with DeclarationInfo
 * entries that each name a colour key, a CSS property and a formatter for the value. The base
 * group adds brand-highlight rules only when that colour is defined. The timer group builds
 * gradient stop rules by hand from a translated fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Common.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
	/// <summary>
	/// Holds no fields, so each Transform call depends only on the scheme passed in and on the
	/// inherited helpers it calls.
	/// </summary>
	public sealed class DefaultColorSchemeCssTransformer : ColorSchemeCssTransformer
	{
		/// <summary>
		/// Builds a fresh list on each call. The rules appear group by group in the order of the
		/// calls below, so moving a call moves that group's rules in the output. If the rules are
		/// written out in list order, that move can also change which of two equally specific CSS
		/// rules wins.
		/// </summary>
		public override IEnumerable<CssColorSchemeRule> Transform(ICssColorScheme colorScheme)
		{
			// Every builder returns an empty sequence for a group the scheme lacks, so AddRange
			// never receives null here and a sparse scheme still yields a list, possibly an empty
			// one.
			var rules = new List<CssColorSchemeRule>();

			rules.AddRange(BuildHtmlGroupRules(colorScheme));

			// The two info panel builders share BuildBaseInfoPanelRules, so both groups get the
			// same four base rules plus one rule of their own.
			rules.AddRange(BuildInfoPanelRules(colorScheme));
			rules.AddRange(BuildInfoPanelPopupRules(colorScheme));

			rules.AddRange(BuildTimerRules(colorScheme));

			rules.AddRange(BuildWindowRules(colorScheme));

			rules.AddRange(BuildEditorRules(colorScheme));

			rules.AddRange(BuildListItemRules(colorScheme));

			rules.AddRange(BuildGlossaryRules(colorScheme));

			rules.AddRange(BuildResourceRules(colorScheme));

			rules.AddRange(BuildOutlineRules(colorScheme));

			rules.AddRange(BuildTranscriptRules(colorScheme));

			rules.AddRange(BuildTabsRules(colorScheme));

			rules.AddRange(BuildSeekControlRules(colorScheme));
			rules.AddRange(BuildSearchInputRules(colorScheme));
			rules.AddRange(BuildMenuRules(colorScheme));
			rules.AddRange(BuildLogoRules(colorScheme));

			rules.AddRange(BuildCheckboxRules(colorScheme));
			rules.AddRange(BuildButtonRules(colorScheme));
			// The base group runs after the per-control groups. Its brand-highlight rules are
			// added last within it, and only when that colour exists.
			rules.AddRange(BuildBaseColorRules(colorScheme));
			rules.AddRange(BuildVolumeColorRules(colorScheme));
			// Accessibility comes last, so the focus outline rules are the final entries whenever
			// the scheme has that group.
			rules.AddRange(BuildAccessibilityColorRules(colorScheme));

			return rules;
		}

		/// <summary>
		/// Both selectors are literal strings passed straight to BuildColorRule rather than built
		/// from the scheme name, so these rules are not scoped to the scheme. Both read the same
		/// focus_rect colour and write it as a border colour through FormatBorderColor.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildAccessibilityColorRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "accessibility", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, "body.show-focus .tab-focus-box", new DeclarationInfo("focus_rect", "border-color", FormatBorderColor)),
					BuildColorRule(colorGroup, ".skipnav", new DeclarationInfo("focus_rect", "border-color", FormatBorderColor))
				};
			});
		}

		/// <summary>
		/// The selector is built from the group name alone, without the scheme name that most other
		/// groups pass. The lookup compares names with ==, so the group must be named exactly
		/// "HTML", in that case.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildHtmlGroupRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "HTML", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorGroup.Name),
						new DeclarationInfo("htmlpage_bg_color", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Emits the four shared base rules and then a title rule. If the scheme has no "infopanel"
		/// group, the lambda never runs and nothing is added.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildInfoPanelRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "infopanel", (colorGroup) =>
			{
				var rules = new List<CssColorSchemeRule>();

				rules.AddRange(BuildBaseInfoPanelRules(colorScheme, colorGroup));
				// The title selector is built from scheme name, group name and "title", matching
				// how the base rules build their selectors.
				rules.Add(BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "title"),
					new DeclarationInfo("title_text", "color", FormatColor)));

				return rules;
			});
		}

		/// <summary>
		/// Same shape as the info panel builder, but the extra rule colours a "bio" element from
		/// the bio_text colour instead of a title.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildInfoPanelPopupRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "infopanelpopup", (colorGroup) =>
			{
				var rules = new List<CssColorSchemeRule>();

				rules.AddRange(BuildBaseInfoPanelRules(colorScheme, colorGroup));
				rules.Add(BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "bio"),
					new DeclarationInfo("bio_text", "color", FormatColor)));

				return rules;
			});
		}

		/// <summary>
		/// Combines ordinary colour rules with hand-built gradient stop rules. It emits the text
		/// rule, then duration stops, then elapsed stops, then two pie stroke rules.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildTimerRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "timer", (colorGroup) =>
			{
				// The root rule appends a trailing space to the built selector, as the root rules
				// of most groups here do. Keep the same pattern when adding similar rules.
				var rules = new List<CssColorSchemeRule>
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("text", "color", FormatColor))
				};

				// BuildFirstLastChildColorRules returns either two nulls or two rules, so testing
				// Item1 alone decides whether both are added. For a duration fill with two or more
				// stops this adds two rules: the first-child rule followed by the last-child rule.
				var firstLastChildDurationRules =
					BuildFirstLastChildColorRules(colorScheme, colorGroup, "duration");
				if (firstLastChildDurationRules.Item1 != null)
				{
					rules.Add(firstLastChildDurationRules.Item1);
					rules.Add(firstLastChildDurationRules.Item2);
				}

				// The elapsed entry goes through the same path. A scheme can define only one of
				// duration and elapsed, and the other simply adds nothing.
				var firstLastChildElapsedRules =
					BuildFirstLastChildColorRules(colorScheme, colorGroup, "elapsed");
				if (firstLastChildElapsedRules.Item1 != null)
				{
					rules.Add(firstLastChildElapsedRules.Item1);
					rules.Add(firstLastChildElapsedRules.Item2);
				}

				// The SVG stroke property is filled through FormatBorderColor, not FormatColor.
				// The "stroke" colour feeds innerstroke and the "inner" colour feeds innerborder.
				rules.Add(BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "pie", "innerstroke"),
					new DeclarationInfo("stroke", "stroke", FormatBorderColor)));

				rules.Add(BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "pie", "innerborder"),
					new DeclarationInfo("inner", "stroke", FormatBorderColor)));

				return rules;
			});
		}

		/// <summary>
		/// Produces one root rule for the window plus two divider rules, each reading its own
		/// colour key.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildWindowRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "window", (colorGroup) =>
			{
				// The root rule's shadow uses a lambda so FormatBoxShadowColor gets fixed extra
				// arguments alongside the colour. The other shadows in this class that pass the
				// method group call it with the colour only.
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("shadow", "box-shadow", color => FormatBoxShadowColor(color, 0, 8,5)),
						new DeclarationInfo("inner", "border-color", FormatBorderColor),
						new DeclarationInfo("bg", "background", FormatColor),
						new DeclarationInfo("text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "diva"),
						new DeclarationInfo("diva", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "divb"),
						new DeclarationInfo("divb", "border-color", FormatBorderColor))
				};
			});
		}

		/// <summary>
		/// Colours the editor's slide and HTML text, then a button whose background changes on
		/// :hover and :active through separate rules that each read their own colour key.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildEditorRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "editor", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "editor-slide"),
						new DeclarationInfo("slide_text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "editor-html"),
						new DeclarationInfo("html_text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "editor-button"),
						new DeclarationInfo("btn_text_shadow", "text-shadow", FormatBoxShadowColor),
						new DeclarationInfo("btn_text", "color", FormatColor),
						new DeclarationInfo("btn_border", "border-color", FormatBorderColor),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "editor-button:hover"),
						new DeclarationInfo("btn_hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "editor-button:active"),
						new DeclarationInfo("btn_down", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Sets list row text and lines, then the viewed, selected, hover and focus states, plus an
		/// icon and its shadow filled from the text and shadow colours.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildListItemRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "listitem", (colorGroup) =>
			{
				// Several selectors spell "listitem" literally instead of using colorGroup.Name.
				// The text is the same, because the group was found by that name, but renaming the
				// group in the lookup would not rename these. Each hover state is written twice,
				// as the :hover pseudo-class and as a .hover class, and :focus reuses the hover
				// colour. Selected rows set the selected colour again for :hover, .hover and
				// :focus, and because those selectors are more specific they keep the selected
				// background when a row is also hovered or focused.
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("text", "color", FormatColor),
						new DeclarationInfo("lines", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.cs-viewed"),
						new DeclarationInfo("viewed", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.cs-selected"),
						new DeclarationInfo("selected_text", "color", FormatColor),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.cs-selected:hover"),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.cs-selected.hover"),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.cs-selected:focus"),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "icon-carrot"),
						new DeclarationInfo("text", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "icon-carrot", "shadow"),
						new DeclarationInfo("shadow", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem:hover"),
						new DeclarationInfo("hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem.hover"),
						new DeclarationInfo("hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "listitem:focus"),
						new DeclarationInfo("hover", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Follows the list item pattern for glossary terms. Selectors pair a term state with a
		/// choice-list-trigger part and use the group name, not a literal.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildGlossaryRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "glossary", (colorGroup) =>
			{
				// The selected state is written for the trigger and for the trigger under :focus
				// with the same two colours. Hover is written as :hover and .hover, and a focused
				// trigger on any term reuses the hover background. The three divider colours diva,
				// divb and divc each colour their own border.
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "scrolling-panel"),
						new DeclarationInfo("bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "term.cs-selected", "choice-list-trigger"),
						new DeclarationInfo("selected_text", "color", FormatColor),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "term.cs-selected", "choice-list-trigger:focus"),
						new DeclarationInfo("selected_text", "color", FormatColor),
						new DeclarationInfo("selected", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "term:hover", "choice-list-trigger"),
						new DeclarationInfo("hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "term.hover", "choice-list-trigger"),
						new DeclarationInfo("hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "term", "choice-list-trigger:focus"),
						new DeclarationInfo("hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "diva"),
						new DeclarationInfo("diva", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "divb"),
						new DeclarationInfo("divb", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "divc"),
						new DeclarationInfo("divc", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "heading"),
						new DeclarationInfo("heading_text", "color", FormatColor))
				};
			});
		}

		/// <summary>
		/// Only the separator border is coloured for this group. The trailing comma inside the
		/// array initializer is valid C# and adds no element.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildResourceRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "resource", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "separator"),
						new DeclarationInfo("separator", "border-color", FormatBorderColor)),
				};
			});
		}

		/// <summary>
		/// The outline root rule reads its text colour from search_text, not from a key named text.
		/// The search filter hover colour is written for both :hover and .hover.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildOutlineRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "outline", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("search_text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "diva"),
						new DeclarationInfo("diva", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "divb"),
						new DeclarationInfo("divb", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "divc"),
						new DeclarationInfo("divc", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "search-filter:hover"),
						new DeclarationInfo("search_hover", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "search-filter.hover"),
						new DeclarationInfo("search_hover", "color", FormatColor))
				};
			});
		}

		/// <summary>
		/// The transcript root text reads heading_text, and a single divider colour key named div
		/// sets the border colour.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildTranscriptRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "transcript", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("heading_text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "div"),
						new DeclarationInfo("div", "border-color", FormatBorderColor))
				};
			});
		}

		/// <summary>
		/// The :not(.topmenu-item) filters keep these text, shadow and hover rules off tabs that
		/// are also top-menu items. The selected-tab rule has no such filter. It uses bg as the
		/// background and the selected colour as the text colour.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildTabsRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "tabs", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "tabs:not(.topmenu-item)"), new DeclarationInfo("text", "color", FormatColor)),
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "inner-button:not(.topmenu-item)"), new DeclarationInfo("shadow", "text-shadow", FormatBoxShadowColor)),
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "tabs:hover:not(.topmenu-item)"),
						new DeclarationInfo("hover", "color", FormatColor)),
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "tabs.cs-selected"),
						new DeclarationInfo("bg", "background", FormatColor),
						new DeclarationInfo("selected", "color", FormatColor))
				};
			});
		}

		/// <summary>
		/// Takes a group that the caller has already found, instead of doing its own lookup,
		/// because both info panel builders call it from inside their BuildColorGroupRules lambdas.
		/// Editing it changes both the infopanel and the infopanelpopup output.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildBaseInfoPanelRules(ICssColorScheme scheme, ICssColorGroup group)
		{
			return new[]
			{
				BuildColorRule(group, BuildSelectorString(scheme.Name, group.Name) + " ",
					new DeclarationInfo("shadow", "box-shadow", FormatBoxShadowColor),
					new DeclarationInfo("bg", "background", FormatColor)),

				BuildColorRule(group, BuildSelectorString(scheme.Name, group.Name, "link"),
					new DeclarationInfo("link_text", "color", FormatColor)),

				BuildColorRule(group, BuildSelectorString(scheme.Name, group.Name, "link:hover"),
					new DeclarationInfo("link_hover", "color", FormatColor)),

				BuildColorRule(group, BuildSelectorString(scheme.Name, group.Name, "name"),
					new DeclarationInfo("name_text", "color", FormatColor))
			};
		}

		/// <summary>
		/// Colours the seek bar, its button icons and their shadow. The icon hover fill is written
		/// for :hover and .hover ahead of the plain icon rule; the pseudo-class or extra class
		/// makes those selectors more specific, so they still win when hovered.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildSeekControlRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "seekcontrol", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("bg", "background", FormatColor),
						new DeclarationInfo("border", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button:hover", "icon"),
						new DeclarationInfo("btn_icon_hover", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button.hover", "icon"),
						new DeclarationInfo("btn_icon_hover", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button", "icon-shadow"),
						new DeclarationInfo("btn_icon_shadow", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button", "icon"),
						new DeclarationInfo("btn_icon_color", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "seek", "fill"),
						new DeclarationInfo("seek_position", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "seek"),
						new DeclarationInfo("seek_bg", "background", FormatColor),
						new DeclarationInfo("seek_border", "border-color", FormatBorderColor))
				};
			});
		}

		/// <summary>
		/// The input rule sets text, border and background. Focus swaps text and background to the
		/// _active colours, and hover adds a glow through FormatInnerBoxShadow. The button gets an
		/// icon fill, plus a hover fill written for :hover and .hover.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildSearchInputRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "searchinput", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "input"),
						new DeclarationInfo("search_text", "color", FormatColor),
						new DeclarationInfo("border", "border-color", FormatBorderColor),
						new DeclarationInfo("bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "input:focus"),
						new DeclarationInfo("text_active", "color", FormatColor),
						new DeclarationInfo("bg_active", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "input:hover"),
						new DeclarationInfo("hover_glow", "box-shadow", FormatInnerBoxShadow)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "input.hover"),
						new DeclarationInfo("hover_glow", "box-shadow", FormatInnerBoxShadow)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button", "icon"),
						new DeclarationInfo("icon", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button:hover"),
						new DeclarationInfo("button_hover", "fill", FormatColor)),
						BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "button.hover"),
						new DeclarationInfo("button_hover", "fill", FormatColor))
				};
			});
		}

		/// <summary>
		/// The root rule gives the menu a shadow and background. The second selector is built from
		/// the scheme name and the literal "topmenu-item.active" with "tab", not from the group
		/// name, so the active top-menu tab takes the menu background.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildMenuRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "menu", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("shadow", "box-shadow", FormatBoxShadowColor),
						new DeclarationInfo("bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "topmenu-item.active", "tab"),
						new DeclarationInfo("bg", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// A single rule gives the logo a shadow and background from the group's shadow and bg
		/// keys.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildLogoRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "logo", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("shadow", "box-shadow", FormatBoxShadowColor),
						new DeclarationInfo("bg", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Hover changes the checkbox border colour, not its background, written for both :hover
		/// and .hover. The check mark colour is written for the :checked::after pseudo-element and
		/// again for a .checked.after class form.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildCheckboxRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "checkbox", colorGroup =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
						new DeclarationInfo("text", "color", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "checkbox:hover"), new DeclarationInfo("hover", "border-color", FormatBorderColor)),
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "checkbox.hover"), new DeclarationInfo("hover", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "box"),
						new DeclarationInfo("bg", "background", FormatColor),
						new DeclarationInfo("border", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "box:checked::after"),
						new DeclarationInfo("check", "color", FormatColor)),
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "box.checked.after"),
						new DeclarationInfo("check", "color", FormatColor))
				};
			});
		}

		/// <summary>
		/// The root rule carries five declarations. The glow passes fixed extra arguments to
		/// FormatBoxShadowColor through a lambda, while the text shadow uses the method group. The
		/// icon shadow reuses the btn_text_shadow colour as an SVG fill.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildButtonRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "button", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name) + " ",
							new DeclarationInfo("btn_text_shadow", "text-shadow", FormatBoxShadowColor),
							new DeclarationInfo("btn_text", "color", FormatColor),
							new DeclarationInfo("btn_border", "border-color", FormatBorderColor),
							new DeclarationInfo("btn_bg", "background", FormatColor),
							new DeclarationInfo("btn_glow", "box-shadow", color => FormatBoxShadowColor(color, 0, 1, 0))),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "icon"),
						new DeclarationInfo("btn_icon_color", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name, "icon-shadow"),
						new DeclarationInfo("btn_text_shadow", "fill", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button:hover"),
						new DeclarationInfo("btn_hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.hover"),
						new DeclarationInfo("btn_hover", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button:active"),
						new DeclarationInfo("btn_down", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-disabled:hover"),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-disabled.hover"),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-disabled:active"),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-volume:hover"),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-volume.hover"),
						new DeclarationInfo("btn_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, "button.cs-volume:active"),
						new DeclarationInfo("btn_bg", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Unlike the other groups, every selector here starts from schemeSelector, which
		/// CombineSchemeNameAndSelector builds once from the scheme and ".cs-base". It is then
		/// reused by both the base rules and the brand-highlight rules.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildBaseColorRules(ICssColorScheme colorScheme)
		{
			var schemeSelector = CombineSchemeNameAndSelector(colorScheme, ".cs-base");

			// ToList materialises the sequence into a List so the optional brand-highlight rules
			// can be appended with AddRange below.
			var rules = BuildColorGroupRules(colorScheme, "base", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector) + " ",
						new DeclarationInfo("text", "color", FormatColor),
						new DeclarationInfo("border", "border-color", FormatBorderColor),
						new DeclarationInfo("bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "separator", "diva"),
						new DeclarationInfo("diva", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "separator", "divb"),
						new DeclarationInfo("divb", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "topmenu-item.active", "tab"),
						new DeclarationInfo("diva", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "topmenu-item.active", "panel"),
						new DeclarationInfo("diva", "border-color", FormatBorderColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "left"),
						new DeclarationInfo("menu_shade", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(schemeSelector, "area-primary", "slide-container"),
						new DeclarationInfo("slide_bg", "background", FormatColor))
				};
			}).ToList();

			// The brand-highlight rules are added only when the base group defines that colour, so
			// a scheme without it gets just the seven base rules. A scheme that has no base group
			// at all gets no rules from this method.
			if (ColorDefined(colorScheme, "base", "brandhighlight"))
			{
				// Looks the base group up a second time, which again throws if two groups share
				// the name. Every brand-highlight declaration passes true as a fourth argument.
				// ".cs-custom-theme" is joined directly onto schemeSelector with no separator
				// before the whole string is handed to BuildSelectorString.
				rules.AddRange(BuildColorGroupRules(colorScheme, "base", (colorGroup) =>
				{
					return new[]
					{
						BuildColorRule(colorGroup, BuildSelectorString(schemeSelector + ".cs-custom-theme", "brandhighlight-bg"),
							new DeclarationInfo("brandhighlight", "background", FormatColor, true)),

						BuildColorRule(colorGroup, BuildSelectorString(schemeSelector + ".cs-custom-theme", "brandhighlight-border"),
							new DeclarationInfo("brandhighlight", "border-color", FormatBorderColor, true)),

						BuildColorRule(colorGroup, BuildSelectorString(schemeSelector + ".cs-custom-theme", "brandhighlight-text"),
							new DeclarationInfo("brandhighlight", "color", FormatColor, true)),

						BuildColorRule(colorGroup, BuildSelectorString(schemeSelector + ".cs-custom-theme", "brandhighlight-fill"),
							new DeclarationInfo("brandhighlight", "fill", FormatColor, true)),

						BuildColorRule(colorGroup, BuildSelectorString(schemeSelector + ".cs-custom-theme", "listitem.cs-selected"),
							new DeclarationInfo("brandhighlight", "color", FormatColor, true))
					};
				}));
			}

			// Returns the List as IEnumerable. Transform only reads it through AddRange.
			return rules;
		}

		/// <summary>
		/// Each vendor-specific pseudo-element is joined directly onto the group name and given its
		/// own rule. Under standard CSS, a selector list containing a pseudo-element a browser does
		/// not recognise drops the whole rule, so separate rules let each engine keep its own. The
		/// thumb rules set border, inner shadow and background, and the track rules set border and
		/// background.
		/// </summary>
		private IEnumerable<CssColorSchemeRule> BuildVolumeColorRules(ICssColorScheme colorScheme)
		{
			return BuildColorGroupRules(colorScheme, "volume", (colorGroup) =>
			{
				return new[]
				{
					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-moz-range-thumb"),
						new DeclarationInfo("thumb_border", "border-color", FormatBorderColor),
						new DeclarationInfo("thumb_inner", "box-shadow", FormatInnerBoxShadow),
						new DeclarationInfo("thumb_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-ms-thumb"),
						new DeclarationInfo("thumb_border", "border-color", FormatBorderColor),
						new DeclarationInfo("thumb_inner", "box-shadow", FormatInnerBoxShadow),
						new DeclarationInfo("thumb_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-webkit-slider-thumb"),
						new DeclarationInfo("thumb_border", "border-color", FormatBorderColor),
						new DeclarationInfo("thumb_inner", "box-shadow", FormatInnerBoxShadow),
						new DeclarationInfo("thumb_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-moz-range-track"),
						new DeclarationInfo("slider_border", "border-color", FormatBorderColor),
						new DeclarationInfo("slider_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-ms-track"),
						new DeclarationInfo("slider_border", "border-color", FormatBorderColor),
						new DeclarationInfo("slider_bg", "background", FormatColor)),

					BuildColorRule(colorGroup, BuildSelectorString(colorScheme.Name, colorGroup.Name + "::-webkit-slider-runnable-track"),
						new DeclarationInfo("slider_border", "border-color", FormatBorderColor),
						new DeclarationInfo("slider_bg", "background", FormatColor))
				};
			});
		}

		/// <summary>
		/// Shared lookup for every group builder. The builder runs at once and its result is
		/// returned as-is, so whether the result is lazy depends on the builder; every builder in
		/// this class returns an array or a List.
		/// </summary>
		private static IEnumerable<CssColorSchemeRule> BuildColorGroupRules(
			ICssColorScheme colorScheme,
			string colorGroupName,
			Func<ICssColorGroup, IEnumerable<CssColorSchemeRule>> ruleBuilder)
		{
			// Names are compared with string ==, which is ordinal and case-sensitive.
			// SingleOrDefault throws InvalidOperationException when two groups share the name, so
			// duplicate group names stop the whole Transform call.
			var colorGroup = colorScheme.ColorGroups.SingleOrDefault(g => g.Name == colorGroupName);
			if (colorGroup != null)
			{
				return ruleBuilder(colorGroup);
			}
			// A missing group is not an error: the caller receives an empty sequence and adds no
			// rules for that group.
			return Enumerable.Empty<CssColorSchemeRule>();
		}

		/// <summary>
		/// The tuple elements are named Item1 and Item2, which matches their default names. The
		/// selectors use the colour entry's name rather than the group's: for entry "elapsed" they
		/// start with BuildSelectorString(colorScheme.Name, "elapsed").
		/// </summary>
		private (CssColorSchemeRule Item1, CssColorSchemeRule Item2) BuildFirstLastChildColorRules(
			ICssColorScheme colorScheme,
			ICssColorGroup colorGroup,
			string colorEntryName)
		{
			// SingleOrDefault throws when the group lists two colours with this name. When the
			// entry is missing, the method returns a pair of nulls, and the caller adds neither
			// item to its list.
			var colorEntry = colorGroup.Colors.SingleOrDefault(c => c.Name == colorEntryName);
			// The null-conditional check covers both a missing entry and an entry with no fill,
			// and both return the same pair of nulls.
			if (colorEntry?.Fill == null)
			{
				return (null, null);
			}

			// The entry's fill goes through the shared translator so the stop colours match the
			// rest of the stylesheet. A fill with no colour stop gives no rules. With a
			// single stop, both rules get the same colour.
			var translatedColor = CssColorTranslator.TranslateColor(colorEntry.Fill);
			if (translatedColor.ColorStops.Count == 0)
			{
				return (null, null);
			}

			// These rules are built with the constructor and AddDeclaration instead of
			// BuildColorRule, because the value comes from a gradient stop, formatted with
			// FormatRgbaColor, rather than from a named colour in the group.
			var firstStopRule = new CssColorSchemeRule(BuildSelectorString(colorScheme.Name, colorEntryName) + " stop:first-child");
			firstStopRule.AddDeclaration("stop-color", FormatRgbaColor(translatedColor.ColorStops.First().Color));

			var lastStopRule = new CssColorSchemeRule(BuildSelectorString(colorScheme.Name, colorEntryName) + " stop:last-child");
			lastStopRule.AddDeclaration("stop-color", FormatRgbaColor(translatedColor.ColorStops.Last().Color));

			// Both rules are always returned together, which is what lets BuildTimerRules test
			// only Item1.
			return (firstStopRule, lastStopRule);
		}
	}
}
