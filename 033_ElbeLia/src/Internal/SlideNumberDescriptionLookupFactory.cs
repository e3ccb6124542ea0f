/*
 * Builds, for one slide, a map from each slide-number variable GUID to a description string that
 * is formatted from a resource string only when its Lazy value is first read. The slide's
 * numbering data is fetched once, and every entry's lambda captures it. Entries with a per-slide
 * value pass it through Text, so a present value appears in parentheses and a missing one
 * disappears. Menu entries with a per-slide value also go through SlideIsInMenu, which blanks the
 * value when the slide is not in the menu. Entries for viewed counts and progress return their
 * resource string unformatted.
 */
namespace ElbeLia.Internal
{
    using System.Collections.Generic;
    using System;
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using ElbeLia.SlideNumbers;

    internal sealed class SlideNumberDescriptionLookupFactory : ISlideNumberDescriptionLookupFactory
    {
        public IReadOnlyDictionary<Guid, Lazy<string>> CreateLookup(ISlideBase slide)
        {
            // The hard cast is a precondition: if slide.Project is not a Story, it throws
            // InvalidCastException before any entry is built.
            var slideNumberProvider = ((Story)slide.Project).SlideNumberProvider;
            // This object is captured by the lambdas below, so each Lazy reads from the same
            // numbering data when it is first evaluated, not when the dictionary is built.
            var slideNumberingData = slideNumberProvider.Get(slide);

            // The local function receives validExample as null when the underlying number is
            // absent, because the callers use ?.ToString().
            string SlideIsInMenu(string baseString, string validExample)
            {
                // When the slide is not in the menu, an empty string fills the placeholder and
                // Trim removes whitespace left around it; Text also maps a null or empty example
                // to "", so both cases leave no parentheses.
                return string.Format(baseString, Text(slideNumberingData.SlideIsInMenu ? validExample : string.Empty)).Trim();
            }

            // Totals entries read items of ProjectTotals (Item1, Item3, Item4, Item5) and do not
            // depend on whether this slide is in the menu. The collection initializer calls Add,
            // so two equal GUID keys would throw ArgumentException here.
            return new Dictionary<Guid, Lazy<string>>
            {
                // Menu
                {
                    SlideNumberVariables.MenuSlideNumberVariableGuid,
                    new Lazy<string>(()
                        => SlideIsInMenu(Resources.MenuSlideNumberComboItem, slideNumberingData.MenuSlideNumber?.ToString()))
                },
                {
                    SlideNumberVariables.MenuSlideTitleVariableGuid,
                    new Lazy<string>(() => SlideIsInMenu(Resources.MenuSlideTitleComboItem, slideNumberingData.MenuSlideTitle))
                },
                {
                    SlideNumberVariables.MenuSlideReferenceVariableGuid,
                    new Lazy<string>(() => SlideIsInMenu(Resources.MenuSlideReferenceComboItem, slideNumberingData.MenuSlideReference))
                },
                {
                    SlideNumberVariables.MenuSlidesViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.SlidesViewedInMenuComboItem)
                },
                {
                    SlideNumberVariables.MenuTotalSlidesVariableGuid,
                    new Lazy<string>(() => string.Format(Resources.TotalSlidesInMenuComboItem, Text(slideNumberProvider.ProjectTotals.Item5.ToString())))
                },
                {
                    SlideNumberVariables.MenuProgressVariableGuid,
                    new Lazy<string>(()
                        => Resources.ProgressThroughMenuComboItem)
                },
                {
                    SlideNumberVariables.MenuSectionNumberVariableGuid,
                    new Lazy<string>(()
                        => SlideIsInMenu(Resources.MenuSectionNumberComboItem, slideNumberingData.MenuSectionNumber?.ToString()))
                },
                {
                    SlideNumberVariables.MenuSectionsViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.MenuSectionsViewedComboItem)
                },
                {
                    SlideNumberVariables.MenuTotalSectionsVariableGuid,
                    new Lazy<string>(() => string.Format(Resources.TotalSectionsInMenuComboItem, Text(slideNumberProvider.ProjectTotals.Item4.ToString())))
                },
                {
                    SlideNumberVariables.MenuSectionSlideNumberVariableGuid,
                    new Lazy<string>(() => SlideIsInMenu(Resources.SlideNumberInCurrentMenuSectionComboItem, slideNumberingData.MenuSlideNumberInSection?.ToString()))
                },
                {
                    SlideNumberVariables.MenuSectionSlidesViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.SlidesViewedInMenuSectionComboItem)
                },
                {
                    SlideNumberVariables.MenuSectionTotalSlidesVariableGuid,
                    new Lazy<string>(() => SlideIsInMenu(Resources.TotalSlidesInMenuSectionComboItem, slideNumberingData.MenuSectionTotalSlides?.ToString()))
                },
                {
                    SlideNumberVariables.MenuSectionProgressVariableGuid,
                    new Lazy<string>(()
                        => Resources.ProgressThroughMenuSectionComboItem)
                },

                // Project
                {
                    SlideNumberVariables.ProjectSlideNumberVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.SlideNumberComboItem, Text(slideNumberingData.ProjectSlideNumber?.ToString())))
                },
                {
                    SlideNumberVariables.ProjectSlideTitleVariableGuid,
                    new Lazy<string>(() => string.Format(Resources.SlideTitleComboItem, Text(slideNumberingData.ProjectSlideTitle)))
                },
                {
                    SlideNumberVariables.ProjectSlideReferenceVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.SlideReferenceComboItem, Text(slideNumberingData.ProjectSlideReference)))
                },
                {
                    SlideNumberVariables.ProjectSlidesViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.SlidesViewedInCourseComboItem)
                },
                {
                    SlideNumberVariables.ProjectTotalSlidesVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.TotalSlidesInCourseComboItem, Text(slideNumberProvider.ProjectTotals.Item1.ToString())))
                },
                {
                    SlideNumberVariables.ProjectProgressVariableGuid,
                    new Lazy<string>(()
                        => Resources.ProgressThroughCourseComboItem)
                },
                {
                    SlideNumberVariables.ProjectSceneNumberVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.SceneNumberComboItem, Text(slideNumberingData.ProjectSceneNumber?.ToString())))
                },
                {
                    SlideNumberVariables.ProjectScenesViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.ScenesViewedComboItem)
                },
                {
                    SlideNumberVariables.ProjectTotalScenesVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.TotalScenesInCourseComboItem, Text(slideNumberProvider.ProjectTotals.Item3.ToString())))
                },

                // Scene
                {
                    SlideNumberVariables.SceneSlideNumberVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.SlideNumberInCurrentSceneComboItem, Text(slideNumberingData.ProjectSceneSlideNumber?.ToString())))
                },
                {
                    SlideNumberVariables.SceneSlidesViewedVariableGuid,
                    new Lazy<string>(()
                        => Resources.SlidesViewedInSceneComboItem)
                },
                {
                    SlideNumberVariables.SceneTotalSlidesVariableGuid,
                    new Lazy<string>(()
                        => string.Format(Resources.TotalSlidesInSceneComboItem, Text(slideNumberingData.ProjectSceneTotalSlides?.ToString())))
                },
                {
                    SlideNumberVariables.SceneProgressVariableGuid,
                    new Lazy<string>(()
                        => Resources.ProgressThroughSceneComboItem)
                }
            };
        }

        /// <summary>
        /// Surrounds a string with parentheses, or returns an empty string if it's null or empty
        /// </summary>
        internal static string Text(string text)
        {
            // For example, "3" becomes "(3)", while null and "" both become "", so the format
            // placeholder is left empty.
            return string.IsNullOrEmpty(text) ? string.Empty : $"({text})";
        }
    }
}
