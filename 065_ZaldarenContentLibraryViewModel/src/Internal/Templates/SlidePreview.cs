/*
 * View model for the preview pane of the slide browser, built on Preview<ISlideMeta> and driven by
 * the current selection. The description texts and the template link are produced only when
 * exactly one slide is selected; otherwise they fall back to empty strings or false. Built-in
 * slides supply their own description texts, while other slides get texts composed from localized
 * resource keys. The display name is recomputed in UpdateCore, and every read of the private
 * Localizer first passes CheckInitialized.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System;

    using Zaldaren.ContentLibrary.ViewModel.Templates;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Utility;

    using System.Linq;

    internal sealed class SlidePreview : 
        Preview<ISlideMeta>, 
        ISlidePreview
    {
        /// <summary>
        /// Appended to the slide type's filter value to form a localization key; for example, a
        /// filter value "content" gives "content_description".
        /// </summary>
        private const string DescriptionLocalizationSuffix = "_description";

        /// <summary>
        /// Read once from the browser context in the constructor, so later changes there are not
        /// reflected.
        /// </summary>
        private readonly string oneOrMoreLockedLabelText;
        private readonly ILocalizer localizer;

        /// <summary>
        /// For a single built-in slide this returns its own description. Any other single slide
        /// gets the "ASlideFromTemplateFormat" pattern, filled with the localized type prefix and
        /// the localized package name.
        /// </summary>
        public string SlideDescription
        {
            get
            {
                this.CheckInitialized();

                // Count() enumerates the selection, and Single() below enumerates it again.
                if (this.Selection.Current.Count() != 1)
                {
                    return string.Empty;
                }

                var slide = this.Selection.Current.Single();

                var builtInSlideMeta = slide as IBuiltInSlideMeta;
                // An unlisted slide type makes CalculateTemplateDescriptionSlideTypePrefix throw
                // ArgumentException, so this getter throws too.
                return builtInSlideMeta != null ? builtInSlideMeta.SlideDescription : string.Format(System.Globalization.CultureInfo.CurrentUICulture, this.Localizer.GetLocalization("ASlideFromTemplateFormat"), this.Localizer.GetLocalization(this.CalculateTemplateDescriptionSlideTypePrefix(slide.Type)), this.Localizer.GetLocalization(slide.PackageReference.Name));
            }
        }

        public string SlideTypeDescription
        {
            get
            {
                this.CheckInitialized();

                if (this.Selection.Current.Count() != 1)
                {
                    return string.Empty;
                }

                var builtInSlideMeta = this.Selection.Current.Single() as IBuiltInSlideMeta;
                // The key is built even for built-in slides, where it goes unused.
                var slideTypeDescriptionLocalizationKey = this.Selection.Current.Single().Type.FilterValueReference.Value + DescriptionLocalizationSuffix;
                return builtInSlideMeta != null ? builtInSlideMeta.SlideTypeDescription : this.Localizer.GetLocalization(slideTypeDescriptionLocalizationKey);
            }
        }

        public bool ShowOneOrMoreLockedLabel
        {
            get
            {
                // True when the selection is not locked and the count of selected items differs
                // from the count of insertable ones; for example, 3 selected with 2 insertable
                // gives true. The cast to ISelection exposes Insertable.
                return !this.Selection.IsLocked && (this.Selection.Current.Count() != ((ISelection)this.Selection).Insertable.Count());
            }
        }

        public string OneOrMoreLockedLabelText
        {
            get
            {
                return this.oneOrMoreLockedLabelText;
            }
        }

        public bool HasTemplatePreviewUrl
        {
            get
            {
                // Any selection size other than one gives false.
                if (this.Selection.Current.Count() != 1)
                {
                    return false;
                }

                // The cast yields null when the package reference is not a content library
                // package, and that case gives false.
                var contentLibraryPackageMeta = this.Selection.Current.Single().PackageReference as IContentLibraryPackageMeta;
                return contentLibraryPackageMeta != null && contentLibraryPackageMeta.Url != null;
            }
        }

        /// <summary>
        /// Each read passes CheckInitialized, so the getters above that use it also require the
        /// preview to be initialized.
        /// </summary>
        private ILocalizer Localizer
        {
            get
            {
                this.CheckInitialized();
                return this.localizer;
            }
        }     

        public SlidePreview(IPreviewImage previewImage, IAcceptButton acceptButton, ISelection selection, IUrlHandler urlHandler, IInProductContent inProductContent, ILocalizer localizer, IBrowserContext browserContext)
            : base(previewImage, acceptButton, selection, urlHandler, inProductContent)
        {
            this.localizer = localizer;
            this.oneOrMoreLockedLabelText = browserContext.OneOrMoreLockedLabelText;
        }

        /// <summary>
        /// Requires exactly one selected slide whose package is content library package meta;
        /// HasTemplatePreviewUrl checks that, along with a non-null Url.
        /// </summary>
        public void OpenTemplateUri()
        {
            var contentLibraryPackageMeta = this.Selection.Current.Single().PackageReference as IContentLibraryPackageMeta;
            this.UrlHandler.Open(contentLibraryPackageMeta.Url, true);
        }

        protected override void UpdateCore()
        {
            // The selection is copied to a list once, so Any, Count and Single all see the same
            // items.
            var current = this.Selection.Current.ToList();
            // Empty selection gives an empty name, more than one fills "NSlidesSelectedFormat"
            // with the count (3 selected passes 3), and exactly one gives the localized slide
            // name.
            this.DisplayName = current.Any() ? current.Count > 1 ? string.Format(System.Globalization.CultureInfo.CurrentUICulture, this.Localizer.GetLocalization("NSlidesSelectedFormat"), current.Count) : this.Localizer.GetLocalization(current.Single().Name) : string.Empty;
        }

        /// <summary>
        /// Maps each of the thirteen listed slide types to a resource key; any other value reaches
        /// Default and throws ArgumentException.
        /// </summary>
        private string CalculateTemplateDescriptionSlideTypePrefix(SlideType slideType)
        {
            // Stays null until the matching Case lambda assigns it.
            string resourceKey = null;

            Switch<SlideType>.On(slideType, @switch => @switch.Case(SlideType.Opening, () => resourceKey = "AnOpening").Case(SlideType.TitleOrSection, () => resourceKey = "ATitleSection").Case(SlideType.Content, () => resourceKey = "AContent").Case(SlideType.ChartOrGraph, () => resourceKey = "AChartGraph").Case(SlideType.Scenario, () => resourceKey = "AScenario").Case(SlideType.Interaction, () => resourceKey = "AnInteraction").Case(SlideType.Closing, () => resourceKey = "AClosing").Case(SlideType.GradedQuestion, () => resourceKey = "AGradedQuestion").Case(SlideType.SurveyQuestion, () => resourceKey = "ASurveyQuestion").Case(SlideType.FreeFormQuestion, () => resourceKey = "AFreeFormQuestion").Case(SlideType.GradedResult, () => resourceKey = "AGradedResult").Case(SlideType.SurveyResult, () => resourceKey = "ASurveyResult").Case(SlideType.BlankResult, () => resourceKey = "ABlankResult").Default(() => { throw new ArgumentException(); }));

            return resourceKey;
        }
    }
}
