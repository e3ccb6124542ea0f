/*
 * Contract for one publish destination, with its tab and header images, its UI panel and a back
 * link to the owning target set. Publish returns success and fills in the folder and files it
 * produced.
 */
using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
	public interface IPublishTarget
	{
		Image TabImage{get;}
		Image HeaderImage{get;}
		Image HeaderText{get;}

		PublishTargetBase UI {get;}

		/// <summary>
		/// The ref parameters arrive with caller values that the target may change. The folder and
		/// files are out parameters, so every implementation must assign them.
		/// </summary>
		bool Publish(ref ActionCollection actions, ref bool showSuccess, ref string helpTopic, ref string description, ref string buttonText, out string folder, out string[] files);
		void Activate();
		void Cancel();
		IPublishTargets PublishTargets{get;}
	}
}
