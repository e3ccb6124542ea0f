using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;

namespace Zaldaren.Ribbon.Design.Controls
{
	/// <summary>
	/// Designer for the toolbar control
	/// </summary>
	internal class ToolBarDesigner : ControlHostDesigner
	{
		private DesignerVerbCollection customVerbs;
		private IDesignerHost designerHost;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			designerHost = (IDesignerHost) GetService(typeof(IDesignerHost));
		}

		/// <summary>
		/// Called after control defaults are set.
		/// </summary>
		[Obsolete()]
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults();

			// Add our RootStrip bar to the control
			AddRootStrip();
		}

		private void AddRootStrip()
		{
			// Begin the transaction
			DesignerTransaction transaction = designerHost.CreateTransaction("Add Root Strip" );
			ToolBarStrip strip = (ToolBarStrip) DesignerUtilities.CreateWidget(typeof (ToolBarStrip), designerHost);

			// Initialize the control with its default settings.
			((ComponentDesigner)designerHost.GetDesigner(strip)).OnSetComponentDefaults();

			RaiseComponentChanging(TypeDescriptor.GetProperties(ToolBar)["RootStrip"]);
			ToolBar.RootStrip = strip;
			RaiseComponentChanged(TypeDescriptor.GetProperties(ToolBar)["RootStrip"], null, null);

			// Commit the transaction.
			transaction.Commit();
		}

		/// <summary>
		/// Gets a collection of components associated with the component managed by the designer.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				// A one-element list holding the root strip, which may be null if no root strip
				// was ever assigned.
				return new object[] { ToolBar.RootStrip };
			}
		}

		/// <summary>
		/// Provides a collection of DesignerVerb objects.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if(customVerbs == null)
				{
					// Add a verb for each item type the strip suggests as a child.
					customVerbs = new DesignerVerbCollection();

					// The verb list is fixed on first access, so types the strip suggests later
					// are not reflected.
					foreach(Type childType in ToolBarBase.SuggestedChildTypes)
					{
						string title = "Add " + childType.Name;
						
						DescriptionAttribute[] attrs = childType.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
						// A single Description attribute replaces the type name in the verb title;
						// with none or more than one, the type name is used.
						if(attrs.Length == 1) title = "Add " + attrs[0].Description;
						
						customVerbs.Add(new TypeDesignerVerb(title, childType, new EventHandler(OnAddWidget)));
					}

					base.Verbs.AddRange(customVerbs);
				}

				return base.Verbs;
			}
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules rules = base.SelectionRules;

				// Only vertical resizing is blocked; horizontal handles stay available while
				// auto-sizing.
				if(ToolBar.AutoSize)
				{
					// Vertical sizing is not supported when the ToolBar is auto-sizable.
					rules &= ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				}

				return rules;
			}
		}
		private void OnAddWidget(object sender, EventArgs e)
		{
			TypeDesignerVerb verb = (TypeDesignerVerb)sender;
			AddWidgetCore(verb.Type);
		}

		protected void AddWidgetCore(Type widgetType)
		{
			// Begin the transaction
			DesignerTransaction transaction = designerHost.CreateTransaction("Add " + widgetType.Name);
			// The widget is created inside the transaction, so cancelling the transaction undoes
			// both its creation and its addition to Items.
			WidgetBase widget = DesignerUtilities.CreateWidget(widgetType, designerHost);

			// Initialize the item with its default settings.
			((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();

			// The notifications name the Items property of the toolbar, so the designer sees the
			// collection change.
			RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Items"]);
			ToolBar.Items.Add(widget);
			RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Items"], null, null);

			// Commit the transaction.
			transaction.Commit();
		}

		private Zaldaren.Ribbon.Controls.ToolBar ToolBar
		{
			get { return ((Zaldaren.Ribbon.Controls.ToolBar)Component); }
		}

		private ToolBarStrip ToolBarBase
		{
			// The cast assumes the root widget is a ToolBarStrip; any other type throws here.
			get { return ((ToolBarStrip)ToolBar.RootWidget); }
		}
	}
}
