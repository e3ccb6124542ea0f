/*
 * Check-box effects command that keeps all behavior of the generic shape-effects command and only
 * returns its own caption and tooltip resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel.Design;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonCheckBoxEffectsCommand : RibbonShapeEffectsCommand
    {

        #region Constructor

        /// <summary>
        /// The private constructor means no other class can create it with new.
        /// </summary>
        private RibbonCheckBoxEffectsCommand()
            : base()
        {

        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.ButtonEffects; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.ButtonEffectsToolTipTitle; }
        }

        #endregion

    }
}
