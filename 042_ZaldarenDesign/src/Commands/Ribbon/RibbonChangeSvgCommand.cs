/*
 * Picture replacement command that inherits all behavior from RibbonChangePictureCommand but
 * returns a fixed caption resource, so the language suffix of the base caption is never added.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    internal sealed class RibbonChangeSvgCommand : RibbonChangePictureCommand
    {
        #region constructor

        public RibbonChangeSvgCommand()
            : base()
        {
        }

        public override string Text
        {
            get { return Resources.ReplacePictureNewline; }
        }


        #endregion
     
    }
}
