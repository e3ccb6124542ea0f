/*
 * Contract for a named, iconed action that runs on a set of files.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
	public interface IPublishAction
	{
		Image Icon{get;}
		string Name{get;}
		void Execute(string[] files);
	}
}
