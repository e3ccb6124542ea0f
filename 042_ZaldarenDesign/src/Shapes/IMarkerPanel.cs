/*
 * Scrollable panel tied to one marker; the marker is read-only and is supplied through Initialize.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls;

namespace Zaldaren.Design.Shapes
{
    public interface IMarkerPanel : IPanel, IScrollableControl
    {
        #region Properties

        IMarkerShape Marker { get; }

        #endregion

        #region Methods

        void Initialize(IMarkerShape marker);

        #endregion
    }
}
