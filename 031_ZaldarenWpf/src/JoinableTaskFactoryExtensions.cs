/*
 * Runs async work synchronously from the UI thread while a modal progress dialog keeps the UI
 * responsive. The simpler overloads adapt their delegates down to the core Run, which takes a
 * progress callback and a dialog factory. The core starts the work on the thread pool and may wait
 * up to a grace period under a wait cursor. If the work finishes in that time, it returns without
 * any dialog. Otherwise it shows the dialog centred on the parent window, joins the work once the
 * dialog first activates, and closes the dialog with the outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf;

public static class JoinableTaskFactoryExtensions
{
	public static T Run<T>(this JoinableTaskFactory joinableTaskFactory, Func<CancellationToken, Task<T>> asyncMethod, nint parentWindow, string title, string message = null, TimeSpan delayToShowDialog = default)
		=> joinableTaskFactory.Run(
			(progress, token) => asyncMethod(token),
			parentWindow,
			title,
			message,
			delayToShowDialog);

	public static void Run(this JoinableTaskFactory joinableTaskFactory, Func<CancellationToken, Task> asyncMethod, nint parentWindow, string title, string message = null, TimeSpan delayToShowDialog = default)
		=> joinableTaskFactory.Run(
			(token) => ConvertAsync(asyncMethod(token)),
			parentWindow,
			title,
			message,
			delayToShowDialog);

	public static T Run<T>(this JoinableTaskFactory joinableTaskFactory, Func<IProgress<ThreadedWaitDialogProgressData>, CancellationToken, Task<T>> asyncMethod, nint parentWindow, string title, string message = null, TimeSpan delayToShowDialog = default)
		=> joinableTaskFactory.Run(
			asyncMethod,
			IndeterminateProgressFactory,
			parentWindow,
			title,
			message,
			delayToShowDialog);

	public static T Run<T>(this JoinableTaskFactory joinableTaskFactory, Func<IProgress<ThreadedWaitDialogProgressData>, CancellationToken, Task<T>> asyncMethod, Func<IIndeterminateProgress> dialogFunc, nint parentWindow, string title, string message = null, TimeSpan delayToShowDialog = default)
	{
		// Background and thread pool threads are rejected, because this call blocks and shows a
		// modal dialog.
		if (Thread.CurrentThread.IsBackground || Thread.CurrentThread.IsThreadPoolThread)
		{
			throw new InvalidOperationException("This method must be called from the UI thread.");
		}

		var dialog = (dialogFunc is not null) ?
			dialogFunc() :
			IndeterminateProgressFactory();

		if (dialog is null)
		{
			throw new ArgumentNullException(nameof(dialogFunc), "cannot return null");
		}

		using var userCancelsCts = new CancellationTokenSource();
		dialog.DialogTitle = title;
		dialog.Message = message;
		// Awaiting TaskScheduler.Default moves the work off the UI thread. RunAsync lets the work
		// come back to the UI thread through the factory without deadlocking the blocking call
		// below.
		var task = joinableTaskFactory.RunAsync(async () =>
		{
			await TaskScheduler.Default;
			return await asyncMethod(dialog, userCancelsCts.Token).ConfigureAwait(false);
		});
		if (delayToShowDialog != TimeSpan.Zero)
		{
			using (WaitCursorFactory().Show())
			{
				// Don't show the dialog instantly.
				// Show the wait cursor for a moment, and then the modal dialog.
				// Button clicks and even fast-executing commands can be processed without flicker.
				// If the task completes before the grace period expires, we don't bother showing the dialog at all.
				joinableTaskFactory.Run(
					async () =>
					{
						var JTF_task = task.JoinAsync();
						// The continuation reads the exception so that a faulted join is observed.
						// WhenAny never throws, so a failure surfaces later from Join or
						// JoinAsync.
						JTF_task.ContinueWith(
							joined => joined.Exception,
							CancellationToken.None,
							TaskContinuationOptions.ExecuteSynchronously,
							TaskScheduler.Default)
								.Forget();
						await Task.WhenAny(JTF_task, Task.Delay(delayToShowDialog));
					});
			}
		}

		// Example: with a 500 ms delay and work that takes 100 ms, this branch returns the result
		// or rethrows its exception, and no dialog ever appears.
		if (task.IsCompleted)
		{
			return task.Join();
		}

		Exception? delegateMethodException = null;
		T? result = default;
		IDisposable? waitCursor = null;
		dialog.DialogCanceled += Dialog_DialogCanceled;
		// A failure closes the dialog with false and stores the exception. The finally block also
		// clears any wait cursor that a cancel created.
		dialog.InitialActivated += async delegate
		{
			bool dialogResult = true;
			try
			{
				result = await task.JoinAsync().ConfigureAwait(true);
			}
			catch (Exception ex)
			{
				dialogResult = false;
				delegateMethodException = ex;
			}
			finally
			{
				waitCursor?.Dispose();
				dialog.Close(dialogResult);
			}
		};

		var dialogResult = dialog.ShowCenteredDialog(parentWindow);
		// False with no stored exception means the dialog closed before the work completed. In
		// that case this throws only if the user cancelled; otherwise the default result is
		// returned.
		if (dialogResult is false && delegateMethodException is null)
		{
			userCancelsCts.Token.ThrowIfCancellationRequested();
		}

		if (delegateMethodException is not null)
		{
			throw delegateMethodException;
		}

		return result!;

		// Cancel signals the token given to the work and shows a wait cursor until the work ends.
		// On a repeated cancel, the earlier cursor is disposed first.
		void Dialog_DialogCanceled(object sender, EventArgs e)
		{
			waitCursor?.Dispose();
			waitCursor = WaitCursorFactory().Show();
			userCancelsCts?.Cancel();
		}
	}

	public static void RunWithProgress(this JoinableTaskFactory joinableTaskFactory, Func<IProgress<ThreadedWaitDialogProgressData>, CancellationToken, Task> asyncMethod, nint parentWindow, string title, string message = null, TimeSpan delayToShowDialog = default)
		=> joinableTaskFactory.Run(
			(progress, token) => ConvertAsync(asyncMethod(progress, token)),
			(Func<IIndeterminateProgress>)DeterminateProgressFactory,
			parentWindow,
			title,
			message,
			delayToShowDialog);

	/// <summary>
	/// Lets non-generic tasks reuse the Task&lt;T&gt; path. The false value is discarded by the
	/// callers.
	/// </summary>
	private static async Task<bool> ConvertAsync(this Task task)
	{
		await task.ConfigureAwait(false);
		return false;
	}

	/// <summary>
	/// These factories resolve from the shared container on every call, so the container must exist
	/// before any Run overload is used.
	/// </summary>
	private static readonly Func<IWaitCursor> WaitCursorFactory = () => ContainerFactoryBase.Container.Resolve<IWaitCursor>();
	private static readonly Func<IIndeterminateProgress> IndeterminateProgressFactory = () => ContainerFactoryBase.Container.Resolve<IIndeterminateProgress>();
	private static readonly Func<IDeterminateProgress> DeterminateProgressFactory = () => ContainerFactoryBase.Container.Resolve<IDeterminateProgress>();
}
