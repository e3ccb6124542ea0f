using System;
using System.Drawing;

namespace Zaldaren.Design.ErrorList.Actions
{
    /// <summary>
    /// A text box's layout before a layout action changed it (its bounds and autofit), kept with the
    /// issue so that the action can be undone.
    /// </summary>
    [Serializable]
    public sealed class IssueState
    {
        public IssueState(RectangleF location, Zaldaren.Enums.Autofit autofit)
        {
            Location = location;
            Autofit = autofit;
        }

        public RectangleF Location { get; }

        public Zaldaren.Enums.Autofit Autofit { get; }
    }
}
