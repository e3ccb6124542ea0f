/*
 * Runs the API connectivity tests over a set of diagnostic groups and reports progress as a
 * percentage. StartApiTestsAsync goes through an ExclusiveAsyncOperation that wraps
 * NextDelayAsync. NextDelayAsync calls Initialize, starts every group's tests and waits at least
 * the refresh delay. Groups hooked by GroupInitialize raise TestCompleted, which leads to
 * UpdateTestProgress and then the TestProgress event. As a session listener, UpdateAsync records
 * the sign-in state and asks bindings to re-read ApiDiagnosticGroups.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Design.Properties;
using ApiDiagnostic = Zaldaren.ThreeSixty.Design.ViewModel.DelegateFactories.ApiDiagnostic;
using ApiDiagnosticGroup = Zaldaren.ThreeSixty.Design.ViewModel.DelegateFactories.ApiDiagnosticGroup;
using IApiDiagnosticGroup = Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.IApiDiagnosticGroup;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;

internal sealed partial class ApiDiagnosticProvider : NotifyPropertyChangedSource, IApiDiagnosticProvider, ISessionListener
{
    /// <summary>
    /// Progress reported when no diagnostics exist, so an empty run reads as complete.
    /// </summary>
    private const int MaxProgressValue = 100;
    /// <summary>
    /// Default minimum length of one test run in seconds, because the delay is awaited alongside
    /// the tests.
    /// </summary>
    private const int RefreshDelaySeconds = 30;

    /// <summary>
    /// Starts as an empty array so readers and the progress maths never meet null before groups are
    /// created.
    /// </summary>
    private IApiDiagnosticGroup[] apiDiagnosticGroups;
    private bool isSignedIn;

    private readonly ExclusiveAsyncOperation testExclusiveAsyncOperation;

    private readonly IConnection connection;
    private readonly IDiagnostics diagnostics;
    private readonly Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.IApiGroupDefinitionProvider groupDefinitionProvider;
    private readonly ApiDiagnosticGroup apiDiagnosticGroupFactory;
    private readonly ApiDiagnostic apiDiagnosticFactory;

    public ApiDiagnosticProvider(
        IConnection connection,
        IDiagnostics diagnostics,
        Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.IApiGroupDefinitionProvider groupDefinitionProvider,
        ApiDiagnosticGroup apiDiagnosticGroupFactory,
        ApiDiagnostic apiDiagnosticFactory,
        int refreshDelaySeconds = RefreshDelaySeconds)
    {
        this.connection = connection;
        this.diagnostics = diagnostics;
        this.groupDefinitionProvider = groupDefinitionProvider;
        this.apiDiagnosticGroupFactory = apiDiagnosticGroupFactory;
        this.apiDiagnosticFactory = apiDiagnosticFactory;
        this.apiDiagnosticGroups = Array.Empty<IApiDiagnosticGroup>();

        // The lambda captures refreshDelaySeconds, so every run started through the operation uses
        // the delay fixed at construction.
        this.testExclusiveAsyncOperation = new ExclusiveAsyncOperation(() => NextDelayAsync(refreshDelaySeconds));
    }

    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<int>> TestProgress;

    public IApiDiagnosticGroup[] ApiDiagnosticGroups
    {
        get => this.apiDiagnosticGroups;
        private set
        {
            // This is a reference comparison, so a new array with the same groups still raises
            // PropertyChanged.
            if (this.apiDiagnosticGroups == value)
            {
                return;
            }

            this.apiDiagnosticGroups = value;
            NotifyPropertyChanged();
        }
    }

    public async Task StartApiTestsAsync() =>
        await this.testExclusiveAsyncOperation.StartAsync()
                  .ConfigureAwait(continueOnCapturedContext: false);

    public Task UpdateAsync(ISession newSession)
    {
        // The group array is not replaced here; raising the notification only makes bindings read
        // the property again. The completed task lets the session update finish at once.
        this.isSignedIn = newSession.SignInResult.IsSignedIn;

        NotifyPropertyChanged(nameof(this.ApiDiagnosticGroups));

        return Task.FromResult(true);
    }

    private async Task NextDelayAsync(int refreshDelaySeconds)
    {
        Initialize();

        // The delay joins WhenAll with the group tests, so a run lasts as long as the slower of
        // the two. With 30 seconds and tests done in 5, it completes after about 30 seconds. The
        // groups are read after Initialize, so its result is what gets tested.
        await Task.WhenAll(this.ApiDiagnosticGroups.Select(x => x.StartTestsAsync())
                                                   .Concat(new [] { Task.Delay(TimeSpan.FromSeconds(refreshDelaySeconds)) }))
                  .ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Definitions for which CreateGroup yields null are dropped, so the array holds only usable
    /// groups.
    /// </summary>
    private IApiDiagnosticGroup[] CreateGroups() =>
        this.groupDefinitionProvider.GetApiGroupDefinitions()
            .Select(CreateGroup)
            .Where(group => group is not null)
            .ToArray();

    private IApiDiagnostic CreateApiDiagnostic(string name, Func<Task<string>> taskFunc, bool ignoreResponseBody = false) => this.apiDiagnosticFactory(name, taskFunc, ignoreResponseBody);

    private void UpdateTestProgress()
    {
        // Each group whose status has left Loading counts as one unit of finished work.
        var valueIfGroupTestEnded = 1 * this.ApiDiagnosticGroups.Count(apiDiagnosticGroup => apiDiagnosticGroup.DiagnosticStatus != ApiDiagnosticStatus.Loading);

        var testedApiDiagnostics = this.ApiDiagnosticGroups.SelectMany(apiDiagnosticGroup => apiDiagnosticGroup.ApiDiagnostics)
                                                           .ToArray();

        var testedApiDiagnosticCount = testedApiDiagnostics.Count(apiDiagnostic => apiDiagnostic.DiagnosticStatus != ApiDiagnosticStatus.Loading);

        // Counts groups and diagnostics alike as units of work, each counted done once its status
        // leaves Loading. With 2 groups of 3 and 4 diagnostics, one group started and 5
        // diagnostics started gives (1 + 5) / (2 + 7) * 100 = 66, truncated by the int cast. With
        // no diagnostics at all the result is 100.
        var value = !testedApiDiagnostics.Any() ? MaxProgressValue
                                                : (int)((valueIfGroupTestEnded + testedApiDiagnosticCount) * 1f / (this.ApiDiagnosticGroups.Length + testedApiDiagnostics.Length) * 100);

        OnTestStatusChanged(value);
    }

    /// <summary>
    /// With no subscribers the null-conditional call skips raising the event.
    /// </summary>
    private void OnTestStatusChanged(int value) => TestProgress?.Invoke(sender: this, EventArgs.Create(value));

    /// <summary>
    /// Each call adds another handler, so a group passed twice would trigger two progress updates
    /// per completion.
    /// </summary>
    private void GroupInitialize(IApiDiagnosticGroup apiDiagnosticGroup) => apiDiagnosticGroup.TestCompleted += (_, _) => UpdateTestProgress();

    private Task<string> SynchronizeDiagnosticsAsync() => this.diagnostics.SynchronizeAsync();
}
