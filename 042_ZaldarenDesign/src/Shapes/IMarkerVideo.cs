/*
 * Video shape used as marker media, with web-object preview; Initialize receives the owning marker
 * and the video asset.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes
{
    public interface IMarkerVideo : IVideoShape, IWebObjectPreview, IMarkerMediaAsset
    {
        #region Methods

        void Initialize(IMarkerShape marker, IVideoAsset asset);

        #endregion
    }
}
