using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Containers.Strips;

namespace Zaldaren.Ribbon.Design.Controls
{
	/// <summary>
	/// Designer for the StatusBar control
	/// </summary>
	internal class StatusBarDesigner : ControlHostDesigner
	{
		private DesignerVerbCollection customVerbs;
		private IDesignerHost designerHost;
		private IComponentChangeService changeService;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			designerHost = (IDesignerHost) GetService(typeof(IDesignerHost));
			changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
		}

		/// <summary>
		/// Gets a collection of components associated with the component managed by the designer.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				// The list holds whichever strips exist, so a status bar with no strips falls back
				// to the base collection.
				if(StatusBar.MainStrip != null && StatusBar.ExtendedStrip != null)
				{
					return new object[] { StatusBar.MainStrip, StatusBar.ExtendedStrip };
				}
				else if(StatusBar.MainStrip != null)
				{
					return new object[] { StatusBar.MainStrip };
				}
				else if(StatusBar.ExtendedStrip != null)
				{
					return new object[] { StatusBar.ExtendedStrip };
				}
				return base.AssociatedComponents;
			}
		}

		/// <summary>
		/// Provides a collection of DesignerVerb objects.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verbs are built once and appended to the base collection; later calls return
				// that same collection, so the verb is never added twice.
				if(customVerbs == null)
				{
					customVerbs = new DesignerVerbCollection(new DesignerVerb[]
					{
						new DesignerVerb("Add Extended Controls", OnAddExtendedControls)
					});
					base.Verbs.AddRange(customVerbs);
				}

				return base.Verbs;
			}
		}

		private void OnAddExtendedControls(object sender, EventArgs e)
		{
			// Only one extended strip is allowed; choosing the verb again does nothing.
			if(StatusBar.ExtendedStrip != null)
			{
				// Extended Controls Strip already exists
				return;
			}

			// Begin the transaction
			DesignerTransaction transaction = designerHost.CreateTransaction("Add Extended Controls" );
			StatusBarStrip strip = (StatusBarStrip) DesignerUtilities.CreateWidget(typeof (StatusBarStrip), designerHost);

			// Initialize the control with its default settings.
			((ComponentDesigner)designerHost.GetDesigner(strip)).OnSetComponentDefaults();

			// Make some custom modifications.
			strip.ItemSpacing = 4;
			
			// Changing and changed notifications bracket the assignment so the designer records it
			// for undo and serialization inside the transaction.
			RaiseComponentChanging(TypeDescriptor.GetProperties(StatusBar)["ExtendedStrip"]);
			StatusBar.ExtendedStrip = strip;
			RaiseComponentChanged(TypeDescriptor.GetProperties(StatusBar)["ExtendedStrip"], null, null);

			// Commit the transaction.
			transaction.Commit();
		}

		/// <summary>
		/// Called after control defaults are set.
		/// </summary>
		[Obsolete()]
		public override void OnSetComponentDefaults()
		{
			// The main strip is created only when defaults are applied, which happens for a newly
			// dropped control and not when loading a saved form.
			base.OnSetComponentDefaults();

			// Add the main strip to the control
			AddStatusBarStrip();
		}

		private void AddStatusBarStrip()
		{
			// Begin the transaction
			DesignerTransaction transaction = designerHost.CreateTransaction("Add Root Strip" );
			// Each strip is created through the designer host so it is sited and gets its own
			// designer before defaults are applied to it.
			StatusBarStrip strip = (StatusBarStrip) DesignerUtilities.CreateWidget(typeof (StatusBarStrip), designerHost);

			// Initialize the control with its default settings.
			((ComponentDesigner)designerHost.GetDesigner(strip)).OnSetComponentDefaults();

			RaiseComponentChanging(TypeDescriptor.GetProperties(StatusBar)["MainStrip"]);
			StatusBar.MainStrip = strip;
			RaiseComponentChanged(TypeDescriptor.GetProperties(StatusBar)["MainStrip"], null, null);

			// Commit the transaction.
			transaction.Commit();
		}

		/// <summary>
		/// Null when the designed control is not a status bar, which makes every member that uses
		/// it throw.
		/// </summary>
		private Zaldaren.Ribbon.Controls.StatusBar StatusBar
		{
			get { return Control as Zaldaren.Ribbon.Controls.StatusBar; }
		}
	}
}
