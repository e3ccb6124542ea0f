/*
 * Ribbon button command that adds a flat rectangular button shape. It draws its own 200 by 58
 * preview image with text, and it restyles each shape after the base class has added it.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.Assets;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonRectButtonCommand : RibbonButtonCommand
	{
		internal RibbonRectButtonCommand()
		{ }

		public override string Text => Resources.Rectangle;

		protected override Rectangle ImageRectangle => new Rectangle( 0, 0, 200, 58 );

		protected override int TextTopOffset => 11;

		protected override bool ShouldDrawText
		{
			get { return true; }
		}

		protected override void OnAddShape( StageOperationEventArgs e )
		{
			base.OnAddShape( e );
			var shape = e.Shape as IButtonShape;
			if ( shape != null )
			{
				// Undo registration is off while the style and default appearance are set, so
				// these changes are not recorded as separate undo steps. Shapes that are not
				// IButtonShape keep whatever the base class gave them.
				using ( UndoManager.DisableUndoRegistration() )
				{
					shape.Style = ButtonStyle.RectFlat;
					shape.SetDefaultShapeAppearance();
				}
			}
		}
	}
}
