/*
 * Hyperlink ribbon command that picks its editor from the project rules. Projects that support
 * triggers use the trigger wizard and the base ribbon action. Other projects add a plain hyperlink
 * and edit it in the HyperlinkOptions dialog. In the StorylineAlt product the keyboard shortcut is
 * cleared.
 */
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using ElbeLia.Shapes.Interactions;
using Autofac;
using IHyperlink = Zaldaren.Model.Text.IHyperlink;

namespace ElbeLia.Commands
{
	public class RibbonHyperlinkCommand : Zaldaren.Design.Commands.Ribbon.RibbonHyperlinkCommand
	{
		protected RibbonHyperlinkCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Base490);
			if (ProductInformation.Product == Product.StorylineAlt)
			{
				Shortcut = Shortcut.None;
			}
		}

		protected override DialogResult ShowHyperlinkDialog(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, IHyperlink hyperLink)
		{


			if (ProjectFile.ProjectRules.SupportsTriggers)
			{
				// The wizard returns a bool, which is mapped to a dialog result: false becomes
				// Cancel and true becomes OK.
				if (!ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchHyperlink(triggerProvider, hyperlinkTrigger, hyperLink))
					return DialogResult.Cancel;

				return DialogResult.OK;
			}

			// The trigger is seeded with the current link text; the dialog edits the link's target
			// and browser options, and the link keeps its text.
			hyperlinkTrigger.LinkText = hyperLink.Text;
			var result = HyperlinkOptions.Show(hyperlinkTrigger);

			return result;
		}

		protected override void ExecuteRibbonAction()
		{
			// This uses the same SupportsTriggers test as ShowHyperlinkDialog, so the ribbon
			// action and the editor it opens stay paired.
			if (ProjectFile.ProjectRules.SupportsTriggers)
			{
				base.ExecuteRibbonAction();
				return;
			}
			else
			{
				base.AddNewHyperlink();
			}
		}
	}
}
