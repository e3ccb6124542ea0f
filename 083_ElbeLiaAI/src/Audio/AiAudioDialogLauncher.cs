/*
 * Opens the AI audio dialog and turns how it closes into an IAiAudioResult. LaunchAsync first
 * requires an internet connection. It then refuses to open a second dialog while one is still held
 * in the dialog field. Otherwise it builds a view model from the injected services and the
 * options, shows the dialog, and reports either an insert or an abandon analytics event depending
 * on the response.
 */
using ElbeLia.Ai;
using ElbeLia.Ai.Audio;
using Zaldaren;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.View;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using AiAudioResult = ElbeLia.Ai.Audio.AiAudioResult;

namespace ElbeLia.AI.Audio;

class AiAudioDialogLauncher : IAiAudioDialogLauncher
{
    private readonly IAiConnectionHelper aiConnectionHelper;
    private readonly IAiVoicesProvider voicesProvider;
    private readonly IAiAudioAnalyticsReporter analyticsReporter;
    private readonly ITtsModels ttsModels;
    private readonly IInProductContent inProductContent;
    private readonly IAiConnect aiConnect;
    private readonly AiAnalyticsHelper analyticsHelper;
    private readonly JoinableTaskFactory jtf;
    /// <summary>
    /// Non-null only while a dialog is being shown; it is reset to null as soon as
    /// ShowCenteredDialog returns.
    /// </summary>
    AiAudioDialog dialog;

    public AiAudioDialogLauncher(IAiConnectionHelper aiConnectionHelper, IAiVoicesProvider voicesProvider, IAiAudioAnalyticsReporter analyticsReporter, ITtsModels ttsModels, IInProductContent inProductContent, IAiConnect aiConnect, AiAnalyticsHelper analyticsHelper, JoinableTaskFactory jtf)
    {
        this.aiConnectionHelper = aiConnectionHelper;
        this.voicesProvider = voicesProvider;
        this.analyticsReporter = analyticsReporter;
        this.ttsModels = ttsModels;
        this.inProductContent = inProductContent;
        this.aiConnect = aiConnect;
        this.analyticsHelper = analyticsHelper;
        this.jtf = jtf;
    }

    public async Task<IAiAudioResult> LaunchAsync(nint parentWindowHandle, AiAudioDialogLaunchOptions options)
    {
        if (!await aiConnectionHelper.EnsureInternetConnectionAsync(false, true))
            return AiAudioResult.Empty;

        // A launch that comes in while a dialog is still open gets an empty result instead of a
        // second dialog.
        if (dialog != null)
        {
            return AiAudioResult.Empty;
        }

        var viewModel = new AiAudioDialogViewModel(voicesProvider, analyticsReporter, ttsModels, inProductContent, aiConnect, analyticsHelper, jtf, options);
        dialog = new AiAudioDialog(viewModel);

        var response = dialog.ShowCenteredDialog(parentWindowHandle);
        // Audio playback is stopped on every close, whether the user inserted or cancelled.
        AiAudioPlayer.Instance.Stop();
        dialog = null;

        // Only an explicit true response returns the view model's result; any other response
        // records abandon events and returns AiAudioResult.Empty.
        if (response == true)
        {
            viewModel.TrackInsertEvent();
            return viewModel.GetResult();
        }

        viewModel.TrackAbandonEvents();
        return AiAudioResult.Empty;
    }
}
