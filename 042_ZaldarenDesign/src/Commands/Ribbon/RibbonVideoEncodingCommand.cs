/*
 * Video version of the media encoding ribbon control. After the base update it enables the control
 * only for a non-web video when compress-on-publish is supported, and copies the context's
 * CompressOnPublish value into the combo box.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Shapes.Controls;
using SpinButtonEx = Zaldaren.Windows.Forms.SpinButtonEx;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonVideoEncodingCommand : RibbonMediaEncodingBase
    {
        public override string ToolTipTitle => Properties.Resources.RibbonVideoEncodingToolTip;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // With no video, the method returns right after the base update, leaving Enabled and
            // the combo box as the base left them.
            if (FormatterContext.Video == null)
                return;

            var video = FormatterContext.Video;

            this.Enabled = HasProject && video != null && !video.IsWebObject && FormatterContext.SupportsCompressOnPublish;
            this.ComboBox.CompressOnPublish = FormatterContext.CompressOnPublish;
        }
    }
}
