using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Displays the dial options dialog. Allows the user to select their options for dial creation. 
	/// </summary>
	public sealed class RibbonChunkDialOptionsCommand : RibbonChunkCommand
	{
		/// <summary>
		/// The constructor only sets the image and key tip, so it is left out of coverage.
		/// </summary>
		[ExcludeFromCodeCoverage]
		internal RibbonChunkDialOptionsCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Option24New);
			// Key tip letter for reaching this chunk from the keyboard.
			QuickAccessKey = "O";
		}

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties.Resources.DialProperties; }
		}
	}
}
