using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Zaldaren.Configuration;
using Zaldaren.Video.Design;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Video.BackgroundConversion;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.BackgroundJobs;
using static Instances;
using static AssetMessages;
using static Project;
using Zaldaren.Video.Encoder;
using Zaldaren.Windows.Forms;
using Zaldaren.BackgroundJobs;
using static Windows.Forms.Instances;

internal sealed class VideoBackgroundConversionManager : IVideoBackgroundConversionManager, IDisposable
{
	private readonly IBackgroundJobManager backgroundJobManager;
	private readonly JoinableTaskFactory joinableTaskFactory;
	private IDisposable? subscriptionDisposable;
	/// <summary>
	/// The queue is shared by every worker and also serves as the lock guarding both itself and
	/// projectWorkItemsByAssetId.
	/// </summary>
	private readonly Queue<IVideoBackgroundWorkItem> workItemQueue = new();
	private readonly Dictionary<Guid, IVideoBackgroundWorkItem> projectWorkItemsByAssetId = new();

	/// <summary>
	/// Worker count is a quarter of the logical processors minus one, never below one, so
	/// conversions leave most cores free: 16 processors give 3 workers, 4 or fewer give 1.
	/// </summary>
	private readonly VideoBackgroundWorker[] workers =
		new VideoBackgroundWorker[Math.Max(1, Environment.ProcessorCount / 4 - 1)];

	public VideoBackgroundConversionManager(IBackgroundJobManager backgroundJobManager, IMessageDispatcher messageDispatcher, JoinableTaskFactory joinableTaskFactory)
	{
		this.backgroundJobManager = backgroundJobManager;
		this.joinableTaskFactory = joinableTaskFactory;

		// Without the feature no workers or subscriptions are created, so the workers array stays
		// all null; Dispose and abandon tolerate that with null checks.
		if (!Features.PublicCefSharpSupport.IsAvailable(false))
			return;

		for (int i = 0; i < this.workers.Length; i++)
		{
			this.workers[i] = new VideoBackgroundWorker(this.workItemQueue);
		}

		this.backgroundJobManager.AbandonProjectJobs += this.BackgroundJobManager_AbandonProjectJobs;

		this.subscriptionDisposable = new CompositeDisposable
		(
			messageDispatcher.GetObservable<NewCaptionableAssetsImported>().Subscribe(message =>
			{
				// Assets from external slides do not prefer the source file; every other import
				// source does.
				this.EnsureWebmAlternateFormat(ProjectFile.Current.Project, message.Assets, message.Source != NewCaptionableAssetsImportedSource.ExternalSlides);
			}),
			
			messageDispatcher.GetObservable<Project.Messages.ProjectImportedAdditionalSlides>().Subscribe(message => this.EnsureWebmAlternateFormat(message.Project)),

			messageDispatcher.GetObservable<Project.Messages.ProjectReadyForBackgroundProcessing>().Subscribe(message => this.EnsureWebmAlternateFormat(message.Project))
		);
	}

	/// <summary>
	/// Workers are stopped before the subscriptions are dropped, so no new work is started after
	/// shutdown begins.
	/// </summary>
	public void Dispose()
	{
		foreach (var worker in this.workers)
		{
			worker?.Stop();
		}

		this.subscriptionDisposable?.Dispose();
		this.subscriptionDisposable = null;

		this.backgroundJobManager.AbandonProjectJobs -= this.BackgroundJobManager_AbandonProjectJobs;
	}

	/// <summary>
	/// Cancels whatever each worker is running and drops every tracked job, all under the queue
	/// lock so no work item is created halfway through the reset.
	/// </summary>
	private void BackgroundJobManager_AbandonProjectJobs(object sender, EventArgs e)
	{
		lock (this.workItemQueue)
		{
			foreach (var worker in this.workers)
			{
				worker?.AbandonProjectJob();
			}

			foreach (var workItem in this.projectWorkItemsByAssetId.Values)
			{
				this.backgroundJobManager.DeRegisterJob(workItem.BackgroundJobInfo);
			}

			// Queued items stay in the queue; once the project is no longer current, ShouldExecute
			// makes them cancel themselves when dequeued.
			this.projectWorkItemsByAssetId.Clear();
		}

	}

	public void EnsureWebmAlternateFormat(IProject project, IMutableVideoAsset videoAsset)
	{
		this.EnsureWebmAlternateFormatForAssets(project, [videoAsset], false);
	}

	private void EnsureWebmAlternateFormat(IProject project, IMediaAsset[] mediaAssets, bool preferSourceFile)
	{
		this.EnsureWebmAlternateFormatForAssets(project, mediaAssets, preferSourceFile);
	}

	private void EnsureWebmAlternateFormat(IProject project)
	{
		if (!project.IsReadyForBackgroundProcessing)
			return;

		this.EnsureWebmAlternateFormatForAssets(project, project.Assets);
	}

	/// <summary>
	/// Only mutable video assets are considered, and workers start only if at least one new item
	/// was queued.
	/// </summary>
	private void EnsureWebmAlternateFormatForAssets(IProject project, IEnumerable<IAsset> assets, bool preferSourceFile = false)
	{
		if (!Features.PublicCefSharpSupport.IsAvailable(false) || Environment.IsIntegrationTestRun)
			return;

		var anyWorkItemWasCreated = false;
		foreach (var asset in assets)
		{
			if (asset is not IMutableVideoAsset videoAsset)
				continue;

			var workItemCreated = this.CreateWebmAlternateFormatWorkItem(project, videoAsset, preferSourceFile);
			if (workItemCreated)
				anyWorkItemWasCreated = true;
		}

		if (anyWorkItemWasCreated)
			this.Start();
	}

	private bool CreateWebmAlternateFormatWorkItem(IProject project, IMutableVideoAsset videoAsset, bool preferSourceFile)
	{
		// Checked before taking the lock so assets that never qualify do not contend with the
		// workers.
		if (!WebmAlternateFormatWorkItem.ShouldExecute(project, videoAsset))
			return false;

		lock (this.workItemQueue)
		{
			var assetGuid = videoAsset.Guid;

			// One tracked item per asset: a started job is left running, and a pending one is
			// replaced, so a re-import never encodes the same asset twice at once.
			if (this.projectWorkItemsByAssetId.TryGetValue(assetGuid, out var existring))
			{
				if (existring.BackgroundJobInfo.Status == BackgroundJobStatus.Busy)
					return false;

				// The replaced item stays in the queue; it may still run, since ShouldExecute
				// alone decides that.
				this.backgroundJobManager.DeRegisterJob(existring.BackgroundJobInfo);
			}
			
			var workItem = new WebmAlternateFormatWorkItem(project, videoAsset, preferSourceFile, this.backgroundJobManager);
			this.projectWorkItemsByAssetId[assetGuid] = workItem;
			this.workItemQueue.Enqueue(workItem);
		}
		
		return true;
	}

	private void Start()
	{
		// Start is idempotent per worker: it always signals, but creates a thread only once.
		foreach (var worker in this.workers)
		{
			worker.Start();
		}

		// Runs synchronously on the calling thread until the notice is closed, because Run blocks
		// on the main-thread switch.
		if (Workspace.ShowWebmVideoConversionNotice)
			this.joinableTaskFactory.Run(async () =>
			{
				await this.joinableTaskFactory.SwitchToMainThreadAsync();
				var dsn = false;
				MessageBoxEx.Show(Windows.Forms.Forms.MainFormBase.Current, Zaldaren.Design.Properties.Resources.WebmVideoConversionNoticeText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, ref dsn, Zaldaren.Resources.Properties.Resources.DontShowAgain, true);
				if (dsn)
					Workspace.ShowWebmVideoConversionNotice = false;
			});
	}
	
	/// <summary>
	/// One dedicated thread that drains the shared queue each time it is signalled and runs until
	/// Stop is called.
	/// </summary>
	private sealed class VideoBackgroundWorker
	{
		private readonly Queue<IVideoBackgroundWorkItem> queue;
		
		private readonly CancellationTokenSource cts = new();
		private readonly AutoResetEvent processingResetEvent = new(false);
		private Thread? processingThread;

		private IVideoBackgroundWorkItem? currentWorkItem;

		public VideoBackgroundWorker(Queue<IVideoBackgroundWorkItem> queue)
		{
			this.queue = queue;
		}

		public void Start()
		{
			// Signalling before the thread exists is harmless because the AutoResetEvent stays set
			// until the first WaitOne.
			this.Signal();

			lock (this)
			{
				if (this.processingThread != null)
					return;

				this.processingThread = new Thread(this.ExecuteWorkItems);
				this.processingThread.Start();
			}
		}

		public void Stop()
		{
			// Cancel the token first so the loop exits after the current item instead of taking
			// another.
			this.cts.Cancel();
			this.currentWorkItem?.Cancel();
			this.Signal();
		}

		private void Signal()
		{
			this.processingResetEvent.Set();
		}

		public void AbandonProjectJob()
		{
			this.currentWorkItem?.Cancel();
		}

		private void ExecuteWorkItems()
		{
			while (!this.cts.IsCancellationRequested)
			{
				this.processingResetEvent.WaitOne();

				while (!this.cts.IsCancellationRequested)
				{
					lock (this.queue)
					{
						// Cancellation is checked again inside the lock so a Stop racing with a
						// dequeue takes no further item.
						if (this.cts.IsCancellationRequested || this.queue.Count == 0)
							break;

						this.currentWorkItem = this.queue.Dequeue();
					}

					try
					{
						this.currentWorkItem.Execute();
					}
					catch (Exception ex)
					{
						Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
					}

					// Cleared outside the lock, so AbandonProjectJob or Stop may see the finished
					// item briefly; cancelling it then only raises an event with no handler.
					this.currentWorkItem = null;
				}
			}
		}
	}

	private interface IVideoBackgroundWorkItem
	{
		IBackgroundJob BackgroundJobInfo { get; }
		void Cancel();
		void Execute();
	}

	private sealed class WebmAlternateFormatWorkItem : IVideoBackgroundWorkItem
	{
		private IProject Project { get; }
		private IMutableVideoAsset VideoAsset { get; }
		
		private bool PreferSourceFile { get; }

		private event EventHandler? Cancelled;

		public IBackgroundJob BackgroundJobInfo { get; }

		private IBackgroundJobManager BackgroundJobManager { get; }
		
		public WebmAlternateFormatWorkItem(IProject project, IMutableVideoAsset videoAsset, bool preferSourceFile, IBackgroundJobManager backgroundJobManager)
		{
			this.Project = project;
			this.VideoAsset = videoAsset;
			this.PreferSourceFile = preferSourceFile;
			this.BackgroundJobManager = backgroundJobManager;

			// The job is registered as soon as the item is created, so a queued conversion is
			// visible before any worker picks it up.
			this.BackgroundJobInfo = this.BackgroundJobManager.RegisterJob(this.VideoAsset.DisplayName, "Pending");
		}
		
		public void Cancel()
		{
			this.Cancelled?.Invoke(this, EventArgs.Empty);
		}

		public static bool ShouldExecute(IProject project, IMutableVideoAsset videoAsset)
		{
			// Conversion only applies to the current open project and to assets that are neither
			// WebM themselves nor already have a WebM alternate.
			return !project.IsDisposing && !project.IsDisposed
			                            && ReferenceEquals(project, ProjectFile.Current?.Project)
			                            && !videoAsset.IsAlternateFormat
			                            && videoAsset.AssetType != AssetType.WebM
			                            && videoAsset.AssetType != AssetType.WebM
			                            && videoAsset.AlternateFormatAsset?.AssetType != AssetType.WebM;
		}

		private bool ShouldExecute()
		{
			return ShouldExecute(this.Project, this.VideoAsset);
		}

		public void Execute()
		{
			// Rechecked at execution time because the project may have been closed or the asset
			// converted while the item waited in the queue.
			if (!this.ShouldExecute())
			{
				this.BackgroundJobInfo.Update(BackgroundJobStatus.Cancelled);
				this.BackgroundJobManager.DeRegisterJob(this.BackgroundJobInfo);
				return;
			}

			// ReSharper disable CompareOfFloatsByEqualityOperator
			// Only use alternate source file if the same source file is used as the working file for the asset.
			// Otherwise the source file might be a trim of the working file and just encoding the source file
			// can mess up things like the trim positions.
			var useSourceFile = this.PreferSourceFile && !string.IsNullOrEmpty(this.VideoAsset.Source) && File.Exists(this.VideoAsset.Source);
			string inputFilePath = useSourceFile ? this.VideoAsset.Source! : this.VideoAsset.WorkingFilename;
			
			var package = this.VideoAsset.EncodingPackage;

			var outputFormat = ExportVideoFormat.VP9WEBM;
			
			// Encoding starts after the hidden trim, so the WebM copy lines up with the working
			// file's timeline.
			var startPosition = package?.HiddenTrimMilliseconds ?? 0;
			var size = this.Project.Size;
			var mediaInfo = MediaInfoReader.ReadMediaInfo(inputFilePath);

			var outputPath = Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.GetTempFileName(FileHelper.GetFileExtensionFromOutputFormat(outputFormat));
			
			var args = new EncodeArgs(inputFilePath, outputPath, outputFormat, startPosition, size, mediaInfo);

			var encodingOperation = new EncodingOperation();

			try
			{
				var wasSuccessful = false;

				Action cancelAction = encodingOperation.Cancel;
				EventHandler handler = (_, _) => cancelAction();

				this.Cancelled += handler;
				
				this.BackgroundJobInfo.Update(BackgroundJobStatus.Busy, Zaldaren.Design.Properties.Resources.Encoding + " - 0%", cancelAction, Zaldaren.Resources.Properties.Resources.ButtonCancelText);
				
				encodingOperation.EncodingProgress += (_, e) =>
				{
					// At 100% the job is marked complete before Encode returns; later progress
					// updates are ignored because the status is no longer Started.
					if (e.PercentComplete == 100)
					{
						this.BackgroundJobInfo.Update(BackgroundJobStatus.Complete, Design.Properties.Resources.Complete);
						return;
					}

					if (this.BackgroundJobInfo.Status == BackgroundJobStatus.Busy)
						this.BackgroundJobInfo.Update(BackgroundJobStatus.Busy, $"{Zaldaren.Design.Properties.Resources.Encoding} - {e.PercentComplete}%", cancelAction, Zaldaren.Resources.Properties.Resources.ButtonCancelText);
				};

				try
				{
					wasSuccessful = encodingOperation.Encode(args);
				}
				catch (Exception ex)
				{
					Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
				}

				// deregister event handler to make sure that the jobmanager can still cancel the current background job work
				// otherwise the jobmanager will try to cancel the job but the handler that will never execute will keep the job from canceling
				// essentially a shutdown cancel event handler for a project that was previously closed without elegantly shutting down the whole application
				this.Cancelled -= handler;

				if (!wasSuccessful)
				{
					this.BackgroundJobInfo.Update(BackgroundJobStatus.Failed);
					return;
				}

				// A project closed during encoding gets no alternate asset; the encoded temp file
				// is simply left unused.
				if (this.Project.IsDisposing || this.Project.IsDisposed)
					return;

				var importAsset = new VideoImportAsset
				{
					AssetType = AssetType.WebM,
					CompressedOnInsert = true,
					EncodingPackage = package!,
					InputFilePath = useSourceFile ? inputFilePath : this.VideoAsset.DisplayName,
					OutputFilePath = outputPath
				};
				
				this.VideoAsset.AlternateFormatAsset = this.Project.Assets.CreateVideoAsset(importAsset);
			}
			finally
			{
				((IDisposable)encodingOperation)?.Dispose();
			}
		}
	}
}
