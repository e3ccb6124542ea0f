/*
 * Base panel for sidebar tools. It starts disabled and hidden until a ToolItem is linked to it.
 * Assigning the item links the item back to this panel and copies the item's Enabled state.
 * Activate shows the panel and copies its Title to the enclosing SideBarGroup.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren;
using Zaldaren.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms
{
	[ToolboxItem(false)]
	public class BaseToolPanel : BaseUserControl
	{
		private System.ComponentModel.IContainer components;
		protected ToolItem toolitem = null;
		public BaseToolPanel() : base()
		{
			InitializeComponent();
			Enabled = false;
			Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Name = "BaseToolPanel";
        }
        #endregion
		public virtual void UpdateContext(params object[] values){}

		private string title = string.Empty;
		public string Title
		{
			get{return title;}
			set{title = value;}
		}
		[Browsable(false)]
		public ToolItem ToolItem
		{
			get{return toolitem;}
			// Assigning the same item does nothing. Assigning null clears the field without
			// unlinking the previous item.
			set
			{
				if(toolitem != value)
				{
					toolitem = value;
					if(toolitem != null)
					{
						toolitem.ToolPanel = this;
						Enabled = toolitem.Enabled;
					}
				}
			}
		}
		
		/// <summary>
		/// Requires the panel to have a parent and a grandparent; the title is set only when the
		/// great-grandparent is a SideBarGroup.
		/// </summary>
		public virtual void Activate()
		{
			Show();
			if(Parent.Parent.Parent is SideBarGroup)
				(Parent.Parent.Parent as SideBarGroup).Title = Title;
		}
	}
}
