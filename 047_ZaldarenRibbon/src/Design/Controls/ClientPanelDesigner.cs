using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Zaldaren.Ribbon.Controls;


namespace Zaldaren.Ribbon.Design.Controls
{
	/// <summary>
	/// Designer for the client panel.
	/// </summary>
	internal class ClientPanelDesigner : ParentControlDesigner
	{

		ISelectionService		selectionService;
		IDesignerHost			designerHost;



		#region Initialization

		/// <summary>
		/// Initializes the designer with the specified component
		/// </summary>
		/// <param name="component">The component to edit with this designer</param>
		public override void Initialize (IComponent component)
		{
			base.Initialize (component);

			// get and cache services
			this.selectionService = (ISelectionService)GetService (typeof (ISelectionService));
			this.designerHost = (IDesignerHost)GetService (typeof (IDesignerHost));
		}





        [Obsolete]
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults ();

			// attempt to find a ribbon manager on the form, and, if found, set its manager
			foreach (object obj in this.designerHost.Container.Components)
			{
				RibbonManager manager = obj as RibbonManager;
				if (manager != null)
				{
					RaiseComponentChanging (TypeDescriptor.GetProperties (Component)["Manager"]);
					ClientPanel.Manager = manager;
					RaiseComponentChanged (TypeDescriptor.GetProperties (Component)["Manager"], null, null);
					break;
				}
			}
		}





        
		#endregion



		#region Properties

		private ClientPanel ClientPanel
		{
			get { return (this.Control as ClientPanel); }
		}

		#endregion Properties

	}
}
