/*
 * Lets a clipboard-aware text box turn pasted or dropped images into chat attachments on the view
 * model in its DataContext. Paste arrives through the Paste override and through preview handlers
 * for ApplicationCommands.Paste, and both call TryPasteImageFromClipboard. That method tries
 * clipboard file paths first, then raw Bitmap or PNG data. When nothing image-like is committed,
 * the normal text paste goes ahead. Drag-and-drop is driven through ApplyPreviewDragOver and
 * TryDropSupportedFile. Every image ends in CommitPastedImage, which hands it to the view model
 * and refocuses the text box.
 */
using Zaldaren.Design.Controls;
using Zaldaren.Drawing;
using Zaldaren.Model;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using String = System.String;

namespace ElbeLia.AI.Chat.UI.View;

internal sealed class AiChatClipboardTextBox : ClipboardTextBox
{
    /// <summary>
    /// Named clipboard format checked after Bitmap; its data is read as a stream in
    /// TryCreateImageFromClipboardData.
    /// </summary>
    private const string PngFormat = "PNG";
    /// <summary>
    /// Compared case-insensitively against Path.GetExtension, which keeps the leading dot, so
    /// "photo.PNG" matches ".png".
    /// </summary>
    private static readonly HashSet<string> SupportedImageExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".emf",
        ".wmf",
        ".jpg",
        ".jpeg",
        ".jfif",
        ".jpe",
        ".png",
        ".bmp",
        ".gif",
        ".gfa",
        ".tif",
        ".tiff"
    };

    private IChatControlViewModel? _viewModel;

    /// <summary>
    /// Read lazily from DataContext and cached. OnDataContextChanged clears the cache so the next
    /// read picks up the new context. A DataContext of another type yields null, which is not
    /// cached, and every ViewModel?. call then does nothing.
    /// </summary>
    private IChatControlViewModel? ViewModel
    {
        get => _viewModel ??= DataContext as IChatControlViewModel;
        set => _viewModel = value;
    }

    public AiChatClipboardTextBox()
    {
        // Passing true for handledEventsToo makes the handler run even after another handler has
        // marked the command handled.
        AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(OnPreviewPasteExecuted), true);
        // Lets Paste report as executable when the clipboard holds an image rather than text.
        CommandManager.AddPreviewCanExecuteHandler(this, OnPreviewCanExecutePaste);
        DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// Images take priority; the base text paste runs only when no image was attached.
    /// </summary>
    public override bool Paste(PasteFormatting pasteFormatting)
    {
        if (TryPasteImageFromClipboard())
        {
            return true;
        }

        return base.Paste(pasteFormatting);
    }

    private void OnDataContextChanged(
        object sender,
        DependencyPropertyChangedEventArgs e)
    {
        ViewModel = null;
    }

    private static void OnPreviewCanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
    {
        // Only ever sets CanExecute to true. For other commands, or a clipboard without a usable
        // image, the event is left untouched for normal routing.
        if (!ReferenceEquals(e.Command, ApplicationCommands.Paste) ||
            !ClipboardContainsPastableImage())
        {
            return;
        }

        e.CanExecute = true;
        e.Handled = true;
    }

    private void OnPreviewPasteExecuted(
        object sender,
        ExecutedRoutedEventArgs e)
    {
        // The event stays unhandled unless an image was actually committed, so a text-only
        // clipboard still pastes normally.
        if (!ReferenceEquals(e.Command, ApplicationCommands.Paste) ||
            !ReferenceEquals(sender, this) ||
            !TryPasteImageFromClipboard())
        {
            return;
        }

        e.Handled = true;
    }

    internal void ApplyPreviewDragOver(DragEventArgs e)
    {
        // Marks the drag as a copy only if at least one path is an existing file with a listed
        // extension; otherwise the effects are left for other handlers.
        if (!e.Data.GetDataPresent(DataFormats.FileDrop) ||
            e.Data.GetData(DataFormats.FileDrop) is not string[] filePaths ||
            !filePaths.Any(IsSupportedImageFilePath))
        {
            return;
        }

        e.Effects = DragDropEffects.Copy;
        e.Handled = true;
    }

    internal bool TryDropSupportedFile(DragEventArgs e)
    {
        // Returns true only when at least one file was attached.
        if (!e.Data.GetDataPresent(DataFormats.FileDrop) ||
            e.Data.GetData(DataFormats.FileDrop) is not string[] filePaths ||
            !TryCommitSupportedImagesFromPaths(filePaths))
        {
            return false;
        }

        e.Handled = true;
        return true;
    }

    /// <summary>
    /// Used for CanExecute, so it only checks which formats are present and, for file drops,
    /// whether a listed file exists, without decoding any image.
    /// </summary>
    private static bool ClipboardContainsPastableImage()
    {
        System.Windows.Forms.IDataObject? data = ClipboardEx.GetDataObject();
        if (data is null)
        {
            return false;
        }

        if (data.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
        {
            return true;
        }

        if (data.GetDataPresent(PngFormat))
        {
            return true;
        }

        return ContainsPastableImageFileDrop(data);
    }

    private static bool ContainsPastableImageFileDrop(System.Windows.Forms.IDataObject data)
    {
        if (!data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) ||
            data.GetData(System.Windows.Forms.DataFormats.FileDrop) is not string[] filePaths ||
            filePaths is null)
        {
            return false;
        }

        return filePaths.Any(IsSupportedImageFilePath);
    }

    private static bool IsSupportedImageFilePath(string? path)
    {
        // Null, blank and nonexistent paths are rejected, and an exception from File.Exists also
        // counts as unsupported. Example: an existing "b.TIF" passes, while an existing "b.txt"
        // does not.
        if (string.IsNullOrWhiteSpace(path))
        {
            return false;
        }

        try
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
        }
        catch
        {
            return false;
        }

        return SupportedImageExtensions.Contains(System.IO.Path.GetExtension(path));
    }

    private bool TryPasteImageFromClipboard()
    {
        // If paths exist but none could be committed, for example because the files are
        // unreadable, this falls through to the Bitmap and PNG formats.
        if (TryCreateImageFilePathsFromClipboard(out string[]? filePaths) &&
            TryCommitSupportedImagesFromPaths(filePaths))
        {
            return true;
        }

        if (!TryCreateImageFromClipboard(out System.Drawing.Image? image) ||
            image is null)
        {
            return false;
        }

        // The temporary bitmap is disposed once CommitPastedImage returns.
        using (image)
        {
            CommitPastedImage(image);
            return true;
        }
    }

    private void CommitPastedImage(System.Drawing.Image image)
    {
        if (image is null)
        {
            throw new ArgumentNullException(nameof(image));
        }

        // Without a view model nothing is attached, yet callers still count the image as
        // committed.
        ViewModel?.AddAttachment(image, null);
        ViewModel?.FocusTextBox(false);
    }

    private static bool TryCreateImageFromClipboard(out System.Drawing.Image? image)
    {
        return TryCreateImageFromClipboardData(ClipboardEx.GetDataObject(), out image);
    }

    /// <summary>
    /// Returns true if any listed path is a supported image. filePaths then holds the whole list,
    /// unsupported entries included, and TryCommitSupportedImagesFromPaths filters it again.
    /// </summary>
    private static bool TryCreateImageFilePathsFromClipboard(out string[]? filePaths)
    {
        filePaths = null;

        System.Windows.Forms.IDataObject? data = ClipboardEx.GetDataObject();
        if (data is null || !data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
        {
            return false;
        }

        filePaths = data.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];
        if (filePaths is null || filePaths.Length == 0)
        {
            return false;
        }

        return filePaths.Any(IsSupportedImageFilePath);
    }

    private static bool TryCreateImageFromClipboardData(System.Windows.Forms.IDataObject data, out System.Drawing.Image? image)
    {
        image = null;

        if (data is null)
        {
            return false;
        }

        try
        {
            // Bitmap data may be a WPF BitmapSource, which is converted, or a
            // System.Drawing.Image, which is copied. Any exception reports false.
            if (data.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
            {
                object? bitmapData = data.GetData(System.Windows.Forms.DataFormats.Bitmap);
                if (bitmapData is BitmapSource bitmapSource)
                {
                    image = ImageExtensions.ImageSourceToImage(bitmapSource);
                    return image is not null;
                }

                if (bitmapData is System.Drawing.Image imageData)
                {
                    // Copies into a new Bitmap so the returned image is not the clipboard's own
                    // object.
                    image = new System.Drawing.Bitmap(imageData);
                    return true;
                }
            }

            if (data.GetDataPresent(PngFormat) &&
                data.GetData(PngFormat) is System.IO.Stream stream)
            {
                using (stream)
                using (System.IO.MemoryStream buffer = new())
                {
                    // GDI+ needs the source stream open for the image's lifetime. So the data is
                    // decoded from a buffered copy and then copied into a Bitmap before the buffer
                    // is disposed.
                    stream.CopyTo(buffer);
                    buffer.Position = 0;

                    using (System.Drawing.Image source = System.Drawing.Image.FromStream(buffer))
                    {
                        image = new System.Drawing.Bitmap(source);
                        return true;
                    }
                }
            }
        }
        catch
        {
            return false;
        }

        return false;
    }

    private bool TryCommitSupportedImagesFromPaths(IReadOnlyList<string>? filePaths)
    {
        if (filePaths is null || filePaths.Count == 0)
        {
            return false;
        }

        int committed = 0;
        // The limit is at least 1, even with no view model or a limit of zero or less. Example:
        // with four dropped images and a limit of 2, the first two readable supported files are
        // attached and the rest are skipped.
        int maxAttachments = Math.Max(1, ViewModel?.MaxSupportedAttachments ?? 1);
        foreach (string? filePath in filePaths)
        {
            if (committed >= maxAttachments || !IsSupportedImageFilePath(filePath))
            {
                continue;
            }

            try
            {
                using ImageContainer imageContainer = new(filePath!);
                if (imageContainer.Image is null)
                {
                    continue;
                }

                // The ImageContainer is disposed at the end of each iteration, after its image has
                // been committed.
                CommitPastedImage(imageContainer.Image);
                committed++;
            }
            catch
            {
                // Skip unreadable or unsupported files and keep processing the rest of the drop.
            }
        }

        return committed > 0;
    }
}
