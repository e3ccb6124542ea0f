/*
 * Builds the toast shown after a translation or translation-update run, choosing an error, warning
 * or success toast from a result summary and a layout-issue count. Create checks outcomes in a
 * fixed order: nothing succeeded, some failures, then full success with or without layout issues.
 * Failed can also be called directly with a reason. Every message is a title wrapped in double
 * asterisks, a newline, then a detail line.
 */
using ElbeLia.Properties;
using Zaldaren.Toast;
using Zaldaren.Translation;

namespace ElbeLia.Localization;

internal sealed record TranslationResultToast(ToastType Type, string Message)
{
    public static TranslationResultToast Create(TranslationOperation operation, TranslationResultSummary summary, int layoutIssueCount)
    {
        bool isUpdate = operation == TranslationOperation.Update;

        // When nothing succeeded, a shortage of credits wins over the generic reason, even if
        // other errors also occurred.
        if (summary.TextSuccessCount == 0)
        {
            return Failed(operation,
                summary.InsufficientCreditsCount > 0
                    ? Resources.TranslationToastNotEnoughCredits
                    : Resources.TranslationToastSomethingWentWrong);
        }

        // Only reached with at least one success, so any failure here gives a partial-result
        // warning.
        if (summary.HasFailures)
        {
            return new TranslationResultToast(ToastType.Warning, Format(
                isUpdate ? Resources.TranslationToastUpdatesPartial : Resources.TranslationToastTranslationsPartial,
                Resources.TranslationToastPartialDetails));
        }

        string title = isUpdate ? Resources.TranslationToastUpdatesComplete : Resources.TranslationToastTranslationsComplete;

        if (layoutIssueCount == 0)
        {
            return new TranslationResultToast(ToastType.Success, title);
        }

        // The resource string takes the issue count as its single placeholder, so 4 issues puts 4
        // into the detail line.
        string layoutIssueDetail = string.Format(
            isUpdate ? Resources.TranslationToastUpdatesLayoutIssues : Resources.TranslationToastTranslationsLayoutIssues,
            layoutIssueCount);

        return new TranslationResultToast(ToastType.Success, Format(title, layoutIssueDetail));
    }

    public static TranslationResultToast Failed(TranslationOperation operation, string reason)
    {
        string title = operation == TranslationOperation.Update
            ? Resources.TranslationToastUpdatesFailed
            : Resources.TranslationToastTranslationsFailed;

        return new TranslationResultToast(ToastType.Error, Format(title, reason));
    }

    static string Format(string title, string detail) => $"**{title}**\n{detail}";
}
