/*
 * Turns a bulk operation's name or item type into the text, learn-more link, icon, upload consent
 * and completion action that the bulk-operation UI needs. Names are compared ordinally with two
 * resource strings, the short names of the missing-captions and missing-custom-alt-text issues.
 * The alt-text-on-import operation is matched by substring instead. Completion actions open the
 * accessibility checker through the command registry, then select and scroll to the first issue of
 * the matching group in the lazily resolved issue list view. Upload consent depends on the item
 * type, and some checks go through the alt-text generation service or a workspace setting.
 */
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design.Ai.AltText.Services;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <inheritdoc cref="IBulkOperationHelper"/>
    public class BulkOperationHelper : IBulkOperationHelper
    {
        #region Constants and Fields

        /// <summary>
        /// When alt-text issue items come from this source, UserAgreesToUploadAsync asks the
        /// generation service for on-launch consent.
        /// </summary>
        private const string BulkAltTextOnLaunchSource = "AccessibilityCheckerCommand";
        /// <summary>
        /// This is matched with Contains, so any operation name that includes this text gets the
        /// alt-text completion action.
        /// </summary>
        private const string AltTextOnImportOperation = "AltTextOnImport";

        private readonly IAiAltTextGenerationService aiAltTextGenerationService;
        private readonly ICommandRegistry commandRegistry;
        /// <summary>
        /// The view is first resolved inside AccCheckerScrollToIssue, after the checker pane has
        /// been displayed.
        /// </summary>
        private readonly Lazy<IAccessibilityIssueListView> accessibilityIssueListView;
        /// <summary>
        /// These resource strings are read once per instance and serve as the operation names that
        /// select captions-specific or alt-text-specific behaviour.
        /// </summary>
        private readonly string captionsAdded = Resources.A11yIssueMissingCaptionsShortName;
        private readonly string customAltTextAdded = Resources.A11yIssueMissingCustomAltTextShortName;

        #endregion Constants and Fields

        #region Constructors

        public BulkOperationHelper(IAiAltTextGenerationService aiAltTextGenerationService,
                                   ICommandRegistry commandRegistry,
                                   Lazy<IAccessibilityIssueListView> accessibilityIssueListView)
        {
            this.aiAltTextGenerationService = aiAltTextGenerationService;
            this.commandRegistry = commandRegistry;
            this.accessibilityIssueListView = accessibilityIssueListView;
        }

        #endregion

        /// <inheritdoc cref="IBulkOperationHelper.GetCompletionMessage"/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "<Pending>")]
        public string GetCompletionMessage(string bulkOperationName = "")
        {
            // The type pattern never matches null, so null and the default empty name both fall
            // through to the generic message.
            return bulkOperationName switch
            {
                string name when name.Equals(captionsAdded, StringComparison.Ordinal) => Resources.AiBulkClosedCaptionsCompleteToastMessage,
                string name when name.Equals(customAltTextAdded, StringComparison.Ordinal) => Resources.AiAltTextSuggestionsReadyToastMessage,
                _ => Resources.BulkOperationCompleteGenericMessage,
            };
        }

        /// <inheritdoc cref="IBulkOperationHelper.GetCompletionAction"/>
        public Action GetCompletionAction(string bulkOperationName)
        {
            // Returns null for null or unrecognised names, so callers must check before invoking.
            // The exact-name cases are tested first, so a name equal to the captions name never
            // reaches the Contains check.
            return bulkOperationName switch
            {
                not null when bulkOperationName.Equals(captionsAdded, StringComparison.Ordinal) =>
                    () =>
                    {
                        AccCheckerScrollToIssue(IssueCode.A11yIssueMissingCaptions);
                    }
                ,
                not null when bulkOperationName.Equals(customAltTextAdded, StringComparison.Ordinal) =>
                    () =>
                    {
                        AccCheckerScrollToIssue(IssueCode.A11yIssueMissingCustomAltText);
                    }
                ,
                not null when bulkOperationName.Contains(AltTextOnImportOperation, StringComparison.Ordinal) =>
                    () =>
                    {
                        AccCheckerScrollToIssue(IssueCode.A11yIssueMissingCustomAltText);
                    }
                ,
                _ => null,
            };
        }

        /// <inheritdoc cref="IBulkOperationHelper.GetValidationsMessageBoxHeader"/>
        public string GetValidationsMessageBoxHeader(string bulkOperationName)
        {
            // Equals is called on the argument itself, so this method does not accept a null name.
            return bulkOperationName.Equals(captionsAdded, StringComparison.Ordinal)
                ? Resources.BulkCcValidationErrorHeader
                : Resources.BulkOperationValidationErrorsHeader;
        }

        /// <summary>
        /// Captions operations get their own learn-more content, and every other name gets the
        /// generic validation link.
        /// </summary>
        public InProductContentId GetValidationsMessageBoxLearnMoreLink(string bulkOperationName)
        {
            return bulkOperationName.Equals(captionsAdded, StringComparison.Ordinal)
                ? InProductContentId.ClosedCaptionsBeforeFirebaseConsent
                : InProductContentId.BulkOperationValidationErrorsHeader;
        }

        /// <inheritdoc cref="IBulkOperationHelper.GetValidationsMessageBoxIcon"/>
        public Image GetValidationsMessageBoxIcon(string bulkOperationName)
        {
            // Only the captions operation has an icon, and every other name yields null.
            return bulkOperationName.Equals(captionsAdded, StringComparison.Ordinal)
                ? StockResources.GetSharedImage(StockImages.CurrentMediaClosedCaptions)
                : null;
        }

        /// <inheritdoc cref="IBulkOperationHelper.UserAgreesToUploadAsync"/>
        public async Task<bool> UserAgreesToUploadAsync(Type bulkOperationItemType, string source)
        {
            // Alt-text issue items agree without a prompt unless the source equals
            // BulkAltTextOnLaunchSource. Because of short-circuiting, the service is awaited only
            // in that case. For example, source "Menu" gives true at once. Any item type not
            // listed gives false.
            return bulkOperationItemType switch
            {
                _ when bulkOperationItemType == typeof(CaptionsIssueViewModel) => true,
                _ when bulkOperationItemType == typeof(AltTextIssueViewModel) =>
                    source != BulkAltTextOnLaunchSource || await aiAltTextGenerationService.UserAgreesToUploadInBulkOnLaunchAsync().ConfigureAwait(false),
                _ when bulkOperationItemType == typeof(AiAltTextShapeItem) => Workspace.GenerateAiAltTextWhenMissing,
                _ when bulkOperationItemType == typeof(AiAltTextAssetItem) => Workspace.GenerateAiAltTextWhenMissing,

#pragma warning disable AIC0001
                _ when bulkOperationItemType == typeof(Zaldaren.Design.Ai.Captions.MediaAiCaptionBulkOperationItem) => true,
#pragma warning restore AIC0001

                _ => false,
            };
        }

        /// <summary>
        /// Specifies whether the source of the bulk operation should be included in analytics.
        /// </summary>
        /// <returns><c>true</c> If source should be included in analytics. <c>false</c> otherwise.</returns>
        public bool IncludeSourceInAnalytics(Type bulkOperationItemType)
        {
            // Only media caption items include their source, and all other types give false.
            return bulkOperationItemType switch
            {
#pragma warning disable AIC0001
                _ when bulkOperationItemType == typeof(Zaldaren.Design.Ai.Captions.MediaAiCaptionBulkOperationItem) => true,
#pragma warning restore AIC0001

                _ => false,
            };
        }

        /// <summary>
        /// Display Accessibility Checker Pane, Filters to Target Issue (accessibility issue) and Scrolls to the Target Issue Item. 
        /// </summary>
        /// <param name="code">The target accessibility issue code.</param>
        private void AccCheckerScrollToIssue(IssueCode code)
        {
            // If the command is missing or does not implement the count-command interface, nothing
            // is shown, selected or scrolled.
            if (commandRegistry.GetCommand("AccessibilityChecker") is not IAccessibilityCheckerCountCommand accCheckerCommand)
            {
                return;
            }

            // The caller label is built from this class's name and GetCompletionAction's name.
            accCheckerCommand.DisplayAccessibilityChecker($"{nameof(BulkOperationHelper)}.{nameof(GetCompletionAction)}");

            var targetAccessibilityIssue = accessibilityIssueListView.Value;

            switch (code)
            {
                case IssueCode.A11yIssueMissingCustomAltText:
                    _ = targetAccessibilityIssue.SelectFirstFromGroup(IssueCode.A11yIssueMissingCustomAltText);
                    break;
                case IssueCode.A11yIssueMissingCaptions:
                    // Captions that need approval take priority, and the missing-captions group is
                    // tried only when nothing in the approval group was selected.
                    if (!targetAccessibilityIssue.SelectFirstFromGroup(IssueCode.A11yIssueCaptionsNeedApproval))
                    {
                       _ = targetAccessibilityIssue.SelectFirstFromGroup(IssueCode.A11yIssueMissingCaptions);
                    }

                    break;
                default:
                    // GetCompletionAction passes only the two codes handled above, so this is
                    // reached only when some other code is passed.
                    throw new ArgumentOutOfRangeException(nameof(code), code, null);
            }

            // This runs even when no item was selected, because the alt-text selection result is
            // discarded.
            targetAccessibilityIssue.ScrollToSelectedItem();
        }
    }
}
