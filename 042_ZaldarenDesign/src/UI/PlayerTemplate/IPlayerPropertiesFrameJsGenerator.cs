using Zaldaren.Bridgewater.Frame;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    //NOTE: we're keeping these in the Design assembly as an experiment
    // we'll move them to some other place (possibly zaldaren.player) once we learn the pattern we want to use going forward
    internal interface IPlayerPropertiesFrameJsGenerator
    {
        /// <summary>
        /// Builds the frame object that WriteFrameJs later writes out.
        /// </summary>
        bwFrame CreateFrameObject();

        /// <summary>
        /// Writes the frame script for the given frame into outputFolder.
        /// </summary>
        void WriteFrameJs(bwFrame frame, string outputFolder);
    }
}
