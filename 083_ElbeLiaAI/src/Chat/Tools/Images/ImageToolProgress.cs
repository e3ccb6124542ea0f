/*
 * Tracks the live state of one image operation for its observers: the session, the received image,
 * the error flags and completion. Every setter goes through UpdateState, which applies the change
 * and then raises StateChanged once. A run starts with Generating true and ends with Complete.
 * RequestRetry clears all image and error state and raises RetryRequested so a subscribed handler
 * can start the run again.
 */
using System.Drawing;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.Images.Results;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Images;

internal sealed class ImageToolProgress
{
    public event EventHandler? StateChanged;
    public event EventHandler? RetryRequested;

    public bool IsComplete { get; private set; }
    public string? CustomErrorMessage { get; private set; }
    public bool ShowGenericError { get; private set;  }
    public bool ShowTimeoutError { get; private set;  }
    public bool ShowHighTrafficError { get; private set;  }
    public bool ShowRateLimitedError { get; private set;  }
    public bool ShowNaughtyPromptError { get; private set;  }
    public bool ShowOffensiveImageError { get; private set;  }
    public bool ShowLegalImageError { get; private set;  }
    /// <summary>
    /// Starts true, so a new progress reads as running until Complete is called.
    /// </summary>
    public bool Generating { get; private set; } = true;
    public System.Windows.Media.ImageSource? ImageSource { get; private set;  }

    // Keep track of the bytes of the image in case they want to insert the image
    public byte[]? ImageBytes { get; private set; }
    public string? ImageDownloadUrl { get; private set; }
    public AiImageGenerationData? AiImageGenerationData { get; private set;  }
    /// <summary>
    /// A System.Drawing size, set together with the session.
    /// </summary>
    public Size ImageSize { get; private set; }
    public AiImageGenerationSession? Session { get; private set; }

    public void SetSession(AiImageGenerationSession session, AiImageGenerationData aiImageGenerationData, Size imageSize)
    {
        UpdateState(() =>
        {
            Session = session;
            AiImageGenerationData = aiImageGenerationData;
            ImageSize = imageSize;
        });
    }

    public void SetGenerationData(AiImageGenerationData aiImageGenerationData)
    {
        UpdateState(() =>
        {
            AiImageGenerationData = aiImageGenerationData;
        });
    }

    public void SetImage(System.Windows.Media.ImageSource? imageSource, byte[]? imageBytes, string? imageDownloadUrl)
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
            // SetErrors overwrites every flag it sets, so errors from an earlier call do not
            // linger; ShowHighTrafficError is not among them and keeps its value.
            ShowGenericError = errorTypes.Contains(AiImageErrorType.Generic);
            ShowTimeoutError = errorTypes.Contains(AiImageErrorType.Timeout);
            ShowRateLimitedError = errorTypes.Contains(AiImageErrorType.RateLimited);
            // Naughty prompt and naughty style errors share this one flag.
            ShowNaughtyPromptError = errorTypes.Contains(AiImageErrorType.NaughtyPrompt) || errorTypes.Contains(AiImageErrorType.NaughtyStyle);
            ShowOffensiveImageError = errorTypes.Contains(AiImageErrorType.ImageModeration);
            ShowLegalImageError = errorTypes.Contains(AiImageErrorType.LegalReasons);
        });
    }

    public void Complete(bool isComplete = true, string errorMessage = "")
    {
        UpdateState(() =>
        {
            Generating = false;
            IsComplete = isComplete;
            // An empty message leaves any earlier CustomErrorMessage in place instead of clearing
            // it.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                CustomErrorMessage = errorMessage;
            }
        });
    }

    public bool RequestRetry()
    {
        // Retry is allowed only after Complete(false), as with a cancelled generation, when
        // Generating and IsComplete are both false. For a running or finished operation it returns
        // false and nothing changes.
        if (Generating || IsComplete)
        {
            return false;
        }

        UpdateState(() =>
        {
            Generating = true;
            IsComplete = false;
            ShowGenericError = false;
            ShowTimeoutError = false;
            ShowHighTrafficError = false;
            ShowRateLimitedError = false;
            ShowNaughtyPromptError = false;
            ShowOffensiveImageError = false;
            ShowLegalImageError = false;
            ImageSource = null;
            ImageBytes = null;
            ImageDownloadUrl = null;
            AiImageGenerationData = null;
            ImageSize = default;
            Session = null;
        });

        // Raised after the reset and its StateChanged, so a handler that restarts the operation
        // sees cleared state.
        RetryRequested?.Invoke(this, EventArgs.Empty);
        return true;
    }
    
    /// <summary>
    /// Observers get one StateChanged per call, on the calling thread, after all fields of the
    /// batch are set.
    /// </summary>
    private void UpdateState(Action update)
    {
        update();
        StateChanged?.Invoke(this, EventArgs.Empty);
    }
}
