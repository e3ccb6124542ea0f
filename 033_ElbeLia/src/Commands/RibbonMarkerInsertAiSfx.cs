using Zaldaren.Design;
using Zaldaren.Design.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Configuration.Design.Audio.SoundEffect;
using Zaldaren.Design.Export;
using Zaldaren.Design.Formatting;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Extensions;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.FileAssets;
using Zaldaren.Workflow;
using Zaldaren.Design.Security;
using ElbeLia.Controls.Responsive;
using ElbeLia.Commands.Ai;

namespace ElbeLia.Commands;

/// <summary>
/// Marker-context AI sound effect insert with all behaviour inherited.
/// </summary>
internal class RibbonMarkerInsertAiSfx : InsertAiSfxCommand
{
	public RibbonMarkerInsertAiSfx() : base()
	{
	}
}
