using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// A helper tab creator for method consistency.
	/// </summary>
	public sealed class RibbonTabBuiltInDialToolsDesignCommand : RibbonTabBaseCommand
	{
		[ExcludeFromCodeCoverage]
		internal RibbonTabBuiltInDialToolsDesignCommand()
		{
			// Same key tip as the dial tools design tab.
			QuickAccessKey = "JD";
		}

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties.Resources.StarDesignStar; }
		}
	}
}
