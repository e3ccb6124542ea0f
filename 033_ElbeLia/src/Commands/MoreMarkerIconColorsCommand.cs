using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using System;

namespace ElbeLia.Commands
{
    /// <summary>
    /// A colour picker for marker icons. It applies the chosen colour and also records it as the
    /// last icon colour.
    /// </summary>
    public sealed class MoreMarkerIconColorsCommand : MoreColorsCommand
    {
        #region Constructors

        private MoreMarkerIconColorsCommand()
        {
        }
        #endregion

        #region Properties

        public override string Text
        {
            get { return Properties.Resources.AndMoreIconColorsDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.MoreIconColors; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The last-used colour is stored before the colour is applied, and both changes share one
        /// undo group.
        /// </summary>
        protected override void OnColorChanged(EventArgs e)
        {
            base.OnColorChanged(e);
            using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.IconColor, null))
            {
                exFormatterContext.LastMarkerIconColor = Color;
                exFormatterContext.MarkerIconColor = Color;
            }
        }
        #endregion
    }
}
