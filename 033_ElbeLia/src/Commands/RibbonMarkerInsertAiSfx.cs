/*
 * Marker-specific subclass of InsertAiSfxCommand that only calls the base constructor, so all its
 * behaviour comes from the base command.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Commands.Ai;

namespace ElbeLia.Commands;

internal class RibbonMarkerInsertAiSfx : InsertAiSfxCommand
{
	public RibbonMarkerInsertAiSfx() : base()
	{
	}
}
