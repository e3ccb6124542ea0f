using ElbeLia.AI.Chat.Agents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.UI.ViewModel;

public interface IChatAttachment
{
   byte[] ThumbnailImageBytes { get; }
   byte[] FullSizeImageBytes { get; }
   string SourceShapeId { get; }
}

public interface IChatMessageService
{
   event EventHandler UserChatSubmitted;

   IReadOnlyCollection<IReadOnlyCollection<IChatAttachment>> AttachmentHistory { get; }

   /// <summary>
   /// True when the Writer agency is active; false for all other agencies.
   /// </summary>
   bool IsWriterAgency { get; }

   /// <summary>
   /// True while the input box shows the user's primary localized watermark (not a workflow string such as essay drafting).
   /// </summary>
   bool IsDisplayingPrimaryLanguage { get; }

   /// <summary>
   /// imageAttachments and customPromptAnalytics default to null, so callers may leave them out.
   /// displayPrompt is shown in the chat, while chatPrompt is what gets sent.
   /// </summary>
   Task SendChatMessageAsync(string displayPrompt, string chatPrompt,
       KnownAgent knownAgent = KnownAgent.None,
       IReadOnlyList<byte[]> imageAttachments = null, bool skipInitialTaskLaunchAnalytics = false,
       IDictionary<string, object> customPromptAnalytics = null);
   void SetInputWatermarkText(string watermark);
   /// <summary>
   /// Puts back the watermark that was in place before SetInputWatermarkText, which
   /// IsDisplayingPrimaryLanguage reports on.
   /// </summary>
   void RestoreInputWatermarkText();
   void TrackAiTaskLaunched(string taskType, string taskResourceType, string triggeredFrom);
   void ResetAgent();
   /// <summary>
   /// sourceShapeId links the attachment back to a slide shape and is null when the image has no
   /// shape behind it.
   /// </summary>
   void AddAttachmentFromImage(System.Drawing.Image image, string sourceShapeId = null);
   void FocusTextBox(bool cursorToEnd);
}
