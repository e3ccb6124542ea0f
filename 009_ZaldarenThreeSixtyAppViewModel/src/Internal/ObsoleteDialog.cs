using System;
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The prompt shown while the desktop app is obsolete or soon will be, from each obsolescence
/// status that arrives: its title and message (the "updates disabled" wording when in-app updates
/// are off), an update-now action while updates are on, a skip action that closes the prompt
/// while the app still works, and the learn-more button.
/// </summary>
internal sealed class ObsoleteDialog : NotifyPropertyChangedSource, IObsoleteDialog
{
    private readonly IThreeSixtyDeploymentSettings deploymentSettings;
    private readonly ActionButton primaryAction;
    private readonly ActionButton skipAction;
    private readonly IDisposable subscription;
    private Visibility visibility = Visibility.Collapsed;
    private string? title;
    private string? message;
    private bool skipped;

    public ObsoleteDialog(IObservable<IDesktopAppObsolescenceStatus> desktopAppObsolescenceObservable, IDesktopAppObsoleteLearnMoreButton learnMoreButton,
        ILatestDesktopProduct latestDesktopProduct, IThreeSixtyDeploymentSettings deploymentSettings, IDispatcher dispatcher)
    {
        this.deploymentSettings = deploymentSettings;
        LearnMore = learnMoreButton;
        primaryAction = new ActionButton(() => latestDesktopProduct.InstallAsync().ForceExceptionsToForeground(), dispatcher);
        skipAction = new ActionButton(() =>
        {
            skipped = true;
            Visibility = Visibility.Collapsed;
        }, dispatcher);
        subscription = desktopAppObsolescenceObservable.Subscribe(Update);
    }

    public Visibility Visibility { get => visibility; private set => SetField(ref visibility, value); }
    public string? Title { get => title; private set => SetField(ref title, value); }
    public string? Message { get => message; private set => SetField(ref message, value); }
    public IButton? PrimaryAction => primaryAction;
    public IButton? SkipAction => skipAction;
    public IButton? LearnMore { get; }

    public void Dispose() => subscription.Dispose();

    private void Update(IDesktopAppObsolescenceStatus status)
    {
        var updatesEnabled = deploymentSettings.AreInAppUpdatesEnabled;
        var date = status.ObsoleteDate?.LocalDateTime.ToShortDateString();
        if (status.IsObsolete)
        {
            Title = updatesEnabled ? Properties.Resources.ThisVersionOfLandaraIsNoLongerSupported : Properties.Resources.ThisVersionOfLandaraIsNoLongerSupportedUpdatesDisabled;
            Message = Properties.Resources.WontBeAbleToUseLandaraUntilUpdate;
        }
        else if (status.IsObsoleteSoon)
        {
            Title = Properties.Resources.LandaraWillStopWorkingSoon;
            Message = string.Format(updatesEnabled ? Properties.Resources.YouMustUpdateLandaraByXToKeepUsingIt : Properties.Resources.YouMustUpdateLandaraByXToKeepUsingItUpdatesDisabled, date);
        }

        primaryAction.SetText(Properties.Resources.UpdateLandaraNow);
        primaryAction.SetVisibility(updatesEnabled ? Visibility.Visible : Visibility.Collapsed);
        skipAction.SetText(Design.Properties.Resources.Skip);
        skipAction.SetVisibility(status.IsObsolete ? Visibility.Collapsed : Visibility.Visible);
        Visibility = (status.IsObsolete || (status.IsObsoleteSoon && !skipped)) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// A button whose text and visibility the dialog sets.
    /// </summary>
    private sealed class ActionButton : ButtonBase
    {
        private readonly Action executeAction;

        public ActionButton(Action executeAction, IDispatcher dispatcher) : base(dispatcher) => this.executeAction = executeAction;

        public override void Execute(object parameter) => executeAction();

        public void SetText(string text) => Text = text;

        public void SetVisibility(Visibility value) => Visibility = value;
    }
}
