/*
 * Ribbon audio encoding combo that always stays visible. When the formatting context holds a
 * sound, it is enabled only with a project and compress-on-publish support, and it copies that
 * setting into the combo.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonSoundEncodingCommand : RibbonMediaEncodingBase
	{
		public override string ToolTipTitle => Resources.RibbonAudioEncodingToolTip;

	    protected override void OnUpdate()
		{
			base.OnUpdate();
            
	        Visible = true;

            if (FormatterContext.Sound == null)
			{
				return;
			}

			Enabled = HasProject && FormatterContext.SupportsCompressOnPublish;
			ComboBox.CompressOnPublish = FormatterContext.CompressOnPublish;
		}
	}
}
