/*
 * Imports AI-generated images by borrowing the command registered as "InsertAiImage". That command
 * supplies the label and, cast to IAiImageProvider, the images. Each result is wrapped in an
 * ImageContainer with its short description and generation data, then handed to ImportImagesFunc,
 * which must be set before execution.
 */
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Design.Ai;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Execute the AI 
/// </summary>
internal sealed class ImportImageFromAiCommand : AsyncBaseCommand
{
    private ICommand? aiCommand;

    public ImportImageFromAiCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageLibrary);
    }

    internal Func<IEnumerable<(IImageContainer imageContainer, string Description, AiImageGenerationData aiGenerationData)>,
        Task>? ImportImagesFunc { get; set; }

    public override string Text => AiCommand?.Text ?? string.Empty;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// The lookup result is cached in aiCommand; a null result is not cached, because ??= assigns
    /// only when the field is null, so the lookup is repeated on the next access.
    /// </summary>
    private ICommand? AiCommand => aiCommand ??= Command.GetCommand("InsertAiImage");

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // ToList materialises the results once, so the Any check and the later Select read the
        // same items.
        var images = (await ((IAiImageProvider)AiCommand!).GetImagesAsync(false).ConfigureAwait(true)).ToList();
        if (images.Any())
        {
            await ImportImagesFunc!(images.Select(image => (new ImageContainer(image.Image) as IImageContainer,
                    image.ShortDescription,
                    image.AiGenerationData)))
                .ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
    }
}
