/*
 * Holds the observable state of one image generation run: a generating flag, completion, error
 * flags, and the resulting session and image. Every setter goes through UpdateState, which applies
 * the change and then raises StateChanged. RequestRetry resets all of it and raises
 * RetryRequested, which the tool handles by starting a new run that reuses this object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Utils;

namespace ElbeLia.AI.Chat.Tools.ToolResults
{
	internal sealed class GenerateImageToolProgress
	{
		public event EventHandler StateChanged;
		public event EventHandler RetryRequested;

		/// <summary>
		/// Starts true, so a new progress reads as generating before any run has begun.
		/// </summary>
		public bool Generating { get; private set; } = true;

		public bool IsComplete { get; private set; }

		public bool ShowGenericError { get; private set; }

		public bool ShowHighTrafficError { get; private set; }

		public bool ShowRateLimitedError { get; private set; }

		public bool ShowNaughtyPromptError { get; private set; }

		public bool ShowOffensiveImageError { get; private set; }

		public System.Windows.Media.ImageSource ImageSource { get; private set; }

		public byte[] ImageBytes { get; private set; }

		public string ImageDownloadUrl { get; private set; }

		public AiImageGenerationData AiImageGenerationData { get; private set; }

		public Size ImageSize { get; private set; }

		public AiImageGenerationSession Session { get; private set; }

		public void SetSession(AiImageGenerationSession session, AiImageGenerationData aiImageGenerationData, Size imageSize)
		{
			UpdateState(() =>
			{
				Session = session;
				AiImageGenerationData = aiImageGenerationData;
				ImageSize = imageSize;
			});
		}

		public void SetImage(System.Windows.Media.ImageSource imageSource, byte[] imageBytes, string imageDownloadUrl)
		{
			UpdateState(() =>
			{
				ImageSource = imageSource;
				ImageBytes = imageBytes;
				ImageDownloadUrl = imageDownloadUrl;
			});
		}

		public void SetImageStatusUnavailable()
		{
			UpdateState(() =>
			{
				ShowGenericError = true;
			});
		}

		public void SetHighTrafficError()
		{
			UpdateState(() =>
			{
				ShowHighTrafficError = true;
			});
		}

		public void SetErrors(IList<AiImageErrorType> errorTypes)
		{
			UpdateState(() =>
			{
				// Each flag is reassigned, so a type missing from the list clears its flag.
				// NaughtyPrompt and NaughtyStyle share one flag.
				ShowGenericError = errorTypes.Contains(AiImageErrorType.Generic);
				ShowRateLimitedError = errorTypes.Contains(AiImageErrorType.RateLimited);
				ShowNaughtyPromptError = errorTypes.Contains(AiImageErrorType.NaughtyPrompt) || errorTypes.Contains(AiImageErrorType.NaughtyStyle);
				ShowOffensiveImageError = errorTypes.Contains(AiImageErrorType.ImageModeration);
			});
		}

		public void Complete(bool isComplete = true)
		{
			UpdateState(() =>
			{
				Generating = false;
				IsComplete = isComplete;
			});
		}

		public bool RequestRetry()
		{
			// Allowed only after a run stopped without completing. In GenerateImageTool that
			// happens only on the cancelled path, through Complete(false).
			if (Generating || IsComplete)
			{
				return false;
			}

			UpdateState(() =>
			{
				Generating = true;
				IsComplete = false;
				ShowGenericError = false;
				ShowHighTrafficError = false;
				ShowRateLimitedError = false;
				ShowNaughtyPromptError = false;
				ShowOffensiveImageError = false;
				ImageSource = null;
				ImageBytes = null;
				ImageDownloadUrl = null;
				AiImageGenerationData = null;
				ImageSize = default;
				Session = null;
			});

			// Raised after the reset and its StateChanged, so the new run starts from cleared
			// state.
			RetryRequested?.Invoke(this, EventArgs.Empty);
			return true;
		}

		private void UpdateState(Action update)
		{
			// Listeners run synchronously on whichever thread made the change, after it has been
			// applied.
			update();
			StateChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
