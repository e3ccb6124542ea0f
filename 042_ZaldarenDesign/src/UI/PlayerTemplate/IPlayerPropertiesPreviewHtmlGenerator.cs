using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    //NOTE: we're keeping these in the Design assembly as an experiment
    // we'll move them to some other place once we learn the pattern we want to use going forward
    internal interface IPlayerPropertiesPreviewHtmlGenerator
    {
        /// <summary>
        /// Writes the preview page into outputFolder, taking player files from
        /// playerSourceDirectoryPath.
        /// </summary>
        void GeneratePreviewHtml(IPlayerData playerData, string outputFolder, string playerSourceDirectoryPath);
    }
}
