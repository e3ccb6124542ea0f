/*
 * Ribbon command for button effects that keeps all behavior of the generic shape-effects command
 * and only swaps in button-specific caption and tooltip resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel.Design;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonButtonEffectsCommand : RibbonShapeEffectsCommand
    {

        #region Constructor

        /// <summary>
        /// The private constructor means no other class can create it with new.
        /// </summary>
        private RibbonButtonEffectsCommand()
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
            get { return Resources.ButtonEffectsToolTipTitle1; }
        }

        #endregion

    }
}
