/*
 * Describes a bug-report action: whether its title-bar and ribbon buttons show, their text, and
 * how to run it.
 */
using System;

namespace Zaldaren.Configuration
{
	public interface IReportABugHelper
	{
		Boolean TitleBarButtonsVisible { get; }

		Boolean RibbonButtonVisible { get; }

		String Text { get; }

		String ButtonText { get; }

		void Execute();
	}
}
