/*
 * Hosts ToolItems and places each item's tool panel, docked to fill, in a separate site control.
 * AddTool links item and panel, parents the panel in the current site and then adds the item,
 * whose Toolbox assignment moves the item into this panel. Changing ToolPanelSite re-parents every
 * existing panel. The selected panel is the first visible one in list order. An attached command
 * drives Enabled, Visible, Text and the tooltip.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;


namespace Zaldaren.Windows.Forms
{
	public class Toolbox : BufferedPanel, ICommandControl
	{
		private ToolItemCollection tools;
		private Control toolpanelsite;
		private ICommand command;

		public Toolbox()
		{
			tools = new ToolItemCollection(this);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			// Clearing Command after base disposal unsubscribes from the command's Updated event.
			Command = null;
		}

		protected override Size DefaultSize 
		{
			get { return new Size(100, 100); }
		}

		public ToolItemCollection Tools 
		{
			get { return tools; }
		}

		public virtual Control ToolPanelSite 
		{
			get { return toolpanelsite; }
			set 
			{
				if(toolpanelsite != value) 
				{
					toolpanelsite = value;
					foreach(ToolItem toolitem in tools) 
					{
						if(toolitem.ToolPanel != null) 
						{
							toolitem.ToolPanel.Parent = toolpanelsite;
							toolitem.ToolPanel.Dock = DockStyle.Fill;
						}
					}
				}
			}
		}

		public void AddTool(ToolItem toolItem, BaseToolPanel toolPanel)
		{
			toolItem.ToolPanel = toolPanel;
			// If ToolPanelSite is still null here, the panel has no parent until a site is set, at
			// which point the setter re-parents it.
			toolPanel.Parent = ToolPanelSite;
			toolPanel.Dock = DockStyle.Fill;
			tools.Add(toolItem);
		}

		[Browsable(false)]
		public BaseToolPanel Selected 
		{
			get 
			{ 
				foreach(ToolItem toolitem in tools) 
				{
					if(toolitem.ToolPanel != null && toolitem.ToolPanel.Visible)
						return toolitem.ToolPanel;
				}
				return null;
			}
		}

		public virtual void UpdateContext(params object[] values) 
		{
			foreach(ToolItem toolitem in tools) 
			{
				if(toolitem.ToolPanel != null) toolitem.ToolPanel.UpdateContext(values);
			}			
		}

		[Browsable(false)]
		public ICommand Command 
		{
			get { return command; }
			set 
			{
				if(command != value) 
				{
					if(command != null) command.Updated -= new CommandEventHandler(command_Updated);
					command = value;
					if(command != null) 
					{
						command.Updated += new CommandEventHandler(command_Updated);
						command_Updated(command, new CommandEventArgs(command));
					}
				}
			}
		}

		private void command_Updated(object sender, CommandEventArgs e)
		{
			Enabled = e.Command.Enabled;
			Visible = e.Command.Visible;
			Text = e.Command.Text;
			if(e.Command.ToolTipProvider != null) e.Command.SetToolTip(this);
		}
	}
}
