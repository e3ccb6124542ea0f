/*
 * Tracks whether an item is being renamed and runs the supplied rename operation on commit.
 * StartRename and CancelRename only toggle IsRenaming. CommitRenameAsync runs the operation; on
 * failure it logs and shows errorMessage. It always leaves rename mode, then asks notifyUpdated to
 * refresh. RenameStateChanged fires only when IsRenaming actually changes value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class Renameable : IRenameable
{
	public event EventHandler<EventArgs<bool>> RenameStateChanged;

	private bool isRenaming;
	/// <summary>
	/// Either 0 or 1: it is 1 while a commit is running.
	/// </summary>
	private int committingCount;

	private readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
	private readonly INotifyUpdated notifyUpdated;
	private readonly Func<string, Task> renameOperation;
	private readonly string errorMessage;

	public bool IsRenaming
	{
		get
		{
			return isRenaming;
		}
		private set
		{
			// Setting the same value again raises no event.
			if (isRenaming == value)
			{
				return;
			}

			isRenaming = value;
			OnRenameStateChanged();
		}
	}

	public Renameable(Zaldaren.Windows.Forms.IMessageBox messageBox, INotifyUpdated notifyUpdated, Func<string, Task> renameOperation, string errorMessage)
	{
		this.messageBox = messageBox;
		this.notifyUpdated = notifyUpdated;
		this.renameOperation = renameOperation;
		this.errorMessage = errorMessage;
	}

	public void StartRename()
	{
		IsRenaming = true;
	}

	public async Task CommitRenameAsync(string newName)
	{
		// A commit started while another is still awaiting the operation returns at once without
		// renaming.
		if (Interlocked.CompareExchange(ref committingCount, 1, 0) != 0)
		{
			return;
		}

		try
		{
			// ConfigureAwait(true) resumes on the captured context, so the message box and the
			// state events run there.
			await renameOperation(newName).ConfigureAwait(true);
		}
		catch (Exception e)
		{
			Loggers.TeamSlides.LogCritical(e, "Renameable.CommitRenameAsync Exception when renaming: {ExceptionMessage}", e.Message);
			messageBox.Show(errorMessage, Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
		finally
		{
			IsRenaming = false;
			// Resets the guard to 0 so the next commit can run, whether or not this one failed.
			Interlocked.Decrement(ref committingCount);
		}

		// This also runs after a failure, because the catch block swallows the exception.
		CompleteRename();
	}

	public void CancelRename()
	{
		IsRenaming = false;
	}

	private void OnRenameStateChanged()
	{
		RenameStateChanged?.Invoke(this, new Zaldaren.ThreeSixty.Model.EventArgs<bool>(isRenaming));
	}

	private void CompleteRename()
	{
		notifyUpdated.NotifyUpdated();
	}
}
