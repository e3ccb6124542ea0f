using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    //NOTE: we're keeping these in the Design assembly as an experiment
    // we'll move them to some other place once we learn the pattern we want to use going forward
    internal interface IPlayerPropertiesPreviewGenerator
    {
        /// <summary>
        /// Will generate the frame.js and index.html, NOTE: but any tweaking to it must be handled by the caller
        /// </summary>
        void Generate(IPlayerPropertiesFrameJsGenerator frameJsGenerator, IPlayerPropertiesPreviewHtmlGenerator previewHtmlGenerator, IPlayerData playerData);
    }
}
