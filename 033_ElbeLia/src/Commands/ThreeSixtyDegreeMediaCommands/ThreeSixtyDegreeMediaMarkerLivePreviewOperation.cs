/*
 * Forms a ribbon live-preview operation that applies a theme accent color to the 360-degree editor
 * as soon as the operation is created.
 */
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands
{
    sealed class ThreeSixtyDegreeMediaMarkerLivePreviewOperation : RibbonLivePreviewOperation
    {
        internal ThreeSixtyDegreeMediaMarkerLivePreviewOperation(LivePreviewEventArgs e, ThreeSixtyDegreeMediaEditor editor, ThemeColor accentColor) : base(e)
        {
            // Forget starts the color change without awaiting it, so the constructor returns
            // before the change finishes.
            editor.ChangeAccentColorAsync(accentColor).Forget();
        }
    }
}
