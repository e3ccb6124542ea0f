/*
 * A publish target control that lays out a progress bar and label and, outside design mode, adds a
 * properties panel created for the target passed in. Subclasses supply their own panel by
 * overriding CreatePropertiesInstance. Activate does nothing unless a subclass overrides it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren;

using Zaldaren.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms
{
	[ToolboxItem(false)]
	public class PublishTargetBase : BaseTarget
	{
		#region Fields (3) 

		private IContainer components;
		private PublishPropertiesBase properties;
		private string folder = string.Empty;

		#endregion Fields 

		#region Constructors (2) 

		protected PublishTargetBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// CreatePropertiesInstance is a virtual call made inside a constructor, so an override
		/// runs before the derived class's constructor body and must not rely on fields that body
		/// sets. A null result adds no panel.
		/// </summary>
		public PublishTargetBase(IPublishTarget target) : base(target)
		{
			InitializeComponent();
			if (!IDE.DesignMode)
			{
				properties = CreatePropertiesInstance(target);
				if (properties != null)
				{
					Controls.Add(properties);
				}
			}
		}

		#endregion Constructors 

		#region Properties (2) 

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Folder
		{
			get
			{
				return folder;
			}
			set
			{
				folder = value;
			}
		}

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PublishPropertiesBase Properties
        {
            get
            {
                return properties;
            }
        }

		#endregion Properties 

		#region Methods (4) 

		/// <summary>
		/// Overrideable API to activate this target.
		/// </summary>
		public virtual void Activate()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(28, 204);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(560, 23);
			// 
			// labelProgress
			// 
			this.labelProgress.Location = new System.Drawing.Point(28, 235);
			this.labelProgress.Name = "labelProgress";
			// 
			// PublishTargetBase
			// 
			this.Name = "PublishTargetBase";
			this.Size = new System.Drawing.Size(616, 432);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Returns a base properties panel for the target by default; called once per instance, and
		/// only outside design mode.
		/// </summary>
		protected virtual PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target)
		{
			return new PublishPropertiesBase(target);
		}

		#endregion Methods 
	}
}
