/*
 * Derives a publish's output file and folder names from the player service's content name,
 * switching to a fixed preview name while previewing. Each file name is the content name plus a
 * fixed suffix or extension.
 */
using Zaldaren.Player;

namespace Zaldaren.Design.Publish
{
    internal sealed class ContentFileNameBuilder
    {
        private const string ContentFolderSuffix = "_content";
        private const string FlashFileNameSuffix = "_flash.html";
        private const string Html5FileNameSuffix = "_html5.html";
        private const string HtmlFileExtension = ".html";
        private const string JsFileExtension = ".js";
        private const string PreviewContentName = "preview";
        private const string LmsContentName = "index_lms";

        private readonly string outputLmsContentName;

        public string ContentFolderName { get; }

        public string ContentName { get; }

        public string FlashFileName => this.ContentName + FlashFileNameSuffix;

        public string Html5FileName => this.ContentName + Html5FileNameSuffix;

        public string HtmlFileName => this.ContentName + HtmlFileExtension;

        public string JsFileName => this.ContentName + JsFileExtension;

        public static string LmsFileName => "index_lms.html";

        public string LmsHtml5FileName => this.outputLmsContentName + Html5FileNameSuffix;

        public string LmsFlashFileName => this.outputLmsContentName + FlashFileNameSuffix;

        public ContentFileNameBuilder(IPlayerService playerService)
        {
            // The folder always uses the published content name, even in preview. For example,
            // content name "course" gives "course_content", while ContentName in preview is
            // "preview", giving "preview.html".
            this.ContentFolderName = playerService.PublishSettings.ContentName + ContentFolderSuffix;
            this.ContentName = playerService.Previewing ? PreviewContentName : playerService.PublishSettings.ContentName;
            // The LMS names ignore the content name, so LmsHtml5FileName is always
            // "index_lms_html5.html".
            this.outputLmsContentName = LmsContentName;
        }
    }
}
