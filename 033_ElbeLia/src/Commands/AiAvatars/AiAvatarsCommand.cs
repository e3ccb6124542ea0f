using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Ai.Avatars.View;
using ElbeLia.Ai.Avatars.ViewModel;
using ElbeLia.Engagement;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands.AiAvatars;

/// <summary>
/// Base class for AI Avatars commands. Provides a single place to launch the dialog
/// and update editor context afterwards.
/// </summary>
public abstract class AiAvatarsCommand : AsyncBaseCommand
{
	private JoinableTaskFactory joinableTaskFactory;

	protected static bool AiAvatarsAvailable => FeatureExtensions.IsAvailable(Features.AiAvatarsAvailable);

	private JoinableTaskFactory Jtf => joinableTaskFactory ?? (joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

	protected override async Task OnExecuteAsync(params object[] values)
	{
		// Only the first argument is considered; anything other than a placeholder becomes null.
		IPlaceholder targetPlaceholder = values?.FirstOrDefault() as IPlaceholder;
		// Forward the placeholder argument (if any) as the target of the new avatar.
		await ShowAvatarsDialogAndUpdateContextAsync(null, null, null, targetPlaceholder).ConfigureAwait(continueOnCapturedContext: false);
	}

	/// <summary>
	/// Shows the AI Avatars dialog and updates the editor context to reflect changes.
	/// </summary>
	/// <param name="initialDataJson">Optional JSON data to preload into the dialog.</param>
	/// <param name="existingAvatarShape">Optional existing AI avatar shape.</param>
	/// <param name="videoToReplace">Optional existing video shape being replaced.</param>
	/// <param name="targetPlaceholder">Optional placeholder being targeted.</param>
	protected async Task ShowAvatarsDialogAndUpdateContextAsync(string initialDataJson = null, IAiAvatarShape existingAvatarShape = null, Video videoToReplace = null, IPlaceholder targetPlaceholder = null)
	{
		// Returns silently when avatars are off; otherwise the engagement window may be shown and
		// block the dialog.
		if (!AiAvatarsAvailable || !EngagementWindow.ShowWindowIfFeatureUnavailable(Zaldaren.Configuration.Subscriptions.SubscriptionFeatures.AiAssistant))
		{
			return;
		}
		// Continuation leaves the UI context, so the main-thread switch below is needed before
		// touching controls.
		AiAvatarsResult avatarsResult = await AiAvatarsDialog.ShowDialogAsync(MainForm.Handle, initialDataJson, existingAvatarShape, videoToReplace, targetPlaceholder).ConfigureAwait(continueOnCapturedContext: false);
		AiAvatarsRenderResult renderResult = avatarsResult?.RenderResult;
		// A cancelled dialog or an invalid render leaves the editor untouched.
		if (renderResult == null || !renderResult.IsValid)
		{
			return;
		}
		await Jtf.SwitchToMainThreadAsync();
		SlideView slideView = SlideView;
		// Refreshes only a visible slide view hosted in a main form.
		if (slideView != null && slideView.Visible && ((System.Windows.Forms.ContainerControl)slideView).ParentForm is MainFormBase mainFormBase)
		{
			mainFormBase.UpdateEditingContext(true);
		}
	}
}
