/*
 * Sends the picture in context to AI editing. HasEditablePicture, combined with the subscription
 * check, decides visibility and guards execution. Execution reads image 0 from the picture's
 * asset. When the launcher reports it is available, the image opens in the AI image editor;
 * otherwise it is attached to the AI chat and focus moves to the chat side panel.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Forms;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Wpf;
using Autofac;
using Zaldaren;
using Command = Zaldaren.Design.Commands.Command;

namespace ElbeLia.Commands.Ai;

internal sealed class EditPictureWithAiCommand : BaseCommand
{
    public override string Text => Resources.EditPictureWithAiCommandText;

    public override string ToolTipTitle => string.Empty;

    public EditPictureWithAiCommand()
    {
        Image = SR.GetSharedImage(SharedImages.EditPictureWithAi);
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
    }

    internal static bool HasEditablePicture(IChangePicture changeablePicture)
    {
        // Marker shapes qualify only when they have media whose asset type is an image and a
        // non-null picture.
        if (changeablePicture is IMarkerShape markerShape)
        {
            // ReSharper disable once HeuristicUnreachableCode
#pragma warning disable S3874
            return markerShape is { HasMedia: true, MediaAsset: not null } && AssetTypeCalculator.IsImage(markerShape.MediaAsset.AssetType) && markerShape.Picture != null;
#pragma warning restore S3874
        }

        // Since and binds tighter than or, this means a picture shape that is not a character
        // shape, or any vector graphic shape. A character shape passes only if it is also a vector
        // graphic shape. Null matches no pattern and returns false.
        return changeablePicture is IPictureShape and not ICharacterShape or IVectorGraphicShape;
    }

    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Bitmap returns new instance which is cached")]
    protected override void OnExecute(params object?[] values)
    {
        // Returns silently unless the main form is an exMainForm, the subscription is available
        // and an editable picture is in context.
        if (MainForm is not exMainForm exMainForm || !Features.AiAssistantSubscription.IsAvailable() || ChangeablePictureContext.ChangeablePicture is not { } changeablePicture || !HasEditablePicture(changeablePicture))
        {
            return;
        }

        using IImageContainer? imageContainer = changeablePicture.Asset?.GetImage(0, false);
        // The container is disposed when the method ends; a missing asset or image ends the
        // command here.
        if (imageContainer?.Image == null)
        {
            return;
        }

        IAiImageEditorLauncher aiImageEditorLauncher = ContainerFactoryBase.Container.Resolve<IAiImageEditorLauncher>();
        if (aiImageEditorLauncher.IsAvailable)
        {
            aiImageEditorLauncher.Open(imageContainer.Image.ToBitmapImage());
        }
        else
        {
            IChatMessageService chatMessageService = ContainerFactoryBase.Container.Resolve<IChatMessageService>();
            // The shape's unique key goes with the attachment when the picture is a shape;
            // otherwise null is passed.
            chatMessageService.AddAttachmentFromImage(imageContainer.Image, changeablePicture is IShape shape ? shape.UniqueKey : null);
        
            SidePanelAiChatCommand sidePanelAiChatCommand = Command.GetCommand<SidePanelAiChatCommand>();
            exMainForm.FocusRightSidePanel(sidePanelAiChatCommand);

            //Focus in chat's text box after side panel view has updated
            exMainForm.BeginInvoke(() =>
            {
                chatMessageService.FocusTextBox(true);
            });
        }
        
    }

    protected override void OnUpdate()
    {
        Visible = Features.AiAssistantSubscription.IsAvailable() && HasEditablePicture(ChangeablePictureContext.ChangeablePicture);
        Enabled = Visible;
    }
}
