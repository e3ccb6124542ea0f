/*
 * Per-language row on the survey screen. It exposes the language plus view and copy-link commands
 * that call the parent survey view model. After a successful copy, IsLinkCopied switches the icon
 * to a check and the tooltip to the copied text. A 3-second dispatcher timer then switches it
 * back. The link is only offered when the parent has a multi-language publish action.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren.Translation;
using Zaldaren.Wpf.Icons;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Wpf;

namespace Zaldaren.Design.Localization.ViewModel;

public sealed class LocalizationCsatLanguageViewModel : NotifyPropertyChangedSource
{
    private readonly LocalizationCsatSurveyViewModel viewModel;

    public ILanguage Language { get; }

    private bool _isLinkCopied;
    public bool IsLinkCopied
    {
        get => _isLinkCopied;
        set
        {
            if (_isLinkCopied == value)
                return;

            _isLinkCopied = value;
            NotifyPropertiesChanged(nameof(ShareIconType), nameof(ShareTooltip));

            // Stopping before restarting means a repeat copy waits a full three seconds again. The
            // parent first resets every row to false, which stops the timer, and then sets this
            // row true.
            copyLinkTimer?.Stop();

            if (value)
                DelayResetOfLinkCopied();
        }
    }

    public IconType ShareIconType => IsLinkCopied ? IconType.Check : IconType.Link;

    public string ShareTooltip =>
        IsLinkCopied
            ? Zaldaren.Design.Properties.Resources.LocalizationCsatLinkCopied
            : Zaldaren.Design.Properties.Resources.LocalizationCsatCopyLink;

    public bool ShowLink => viewModel.ShareActions.OfType<IMultiLanguagePublishAction>().Any();

    public ICommand ViewCommand { get; }
    public ICommand CopyLinkCommand { get; }

    public LocalizationCsatLanguageViewModel(ILanguage language, LocalizationCsatSurveyViewModel viewModel)
    {
        this.viewModel = viewModel;

        Language = language;

        ViewCommand = new Command(() => viewModel.ViewLanguage(language));
        // True only when the parent found a multi-language action to run, so a failed copy leaves
        // the link icon unchanged.
        CopyLinkCommand = new Command(() => IsLinkCopied = viewModel.CopyLinkForLanguage(language));
    }

    private DispatcherTimer? copyLinkTimer;

    private void DelayResetOfLinkCopied()
    {
        // Created once and reused; the Tick handler stops the timer so each Start gives one reset.
        if (copyLinkTimer is null)
        {
            copyLinkTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(3000)
            };

            copyLinkTimer.Tick += (_, _) =>
            {
                copyLinkTimer.Stop();
                IsLinkCopied = false;
            };
        }

        copyLinkTimer.Start();
    }

    public override string ToString() => Language.DisplayNativeName;
}
