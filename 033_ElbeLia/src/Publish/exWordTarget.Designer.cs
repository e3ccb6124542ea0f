using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;

namespace ElbeLia.Publish; 
 
public sealed class exWordTarget : WordTarget {
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private IContainer components = null;
 
	#region · Constructors ·

	public exWordTarget() {
		InitializeComponent();
	}

	public exWordTarget(IPublishTarget target) : base(target) {
		InitializeComponent();
			
		labelProperties.Top = textBoxFolder.Bottom + 16;
		panelProperties.Top = labelProperties.Bottom + 4;
	}

	protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target) {
		return new exWordProperties(target);
	}

	#endregion

	#region · Implementation IPublishTarget ·

	public override void SetState(string state) {
		base.SetState(state);
		Properties.SetState(state);
	}

	#endregion

	#region · Dispose ·

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be 
	/// disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing) {
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#endregion

	#region · Windows Designer Generated Code ·

	/// <summary> 
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		SuspendLayout();

		//buttonMetadata
		buttonMetadata.AccessibleName = "buttonMetadata";

		//labelDescription
		labelDescription.AccessibleName = "labelDescription";

		//textBoxDescription
		textBoxDescription.AccessibleName = "textBoxDescription";

		//labelProperties
		labelProperties.LabelType = MetroLabelType.Header;
		labelProperties.Location = new Point(28, 218);
		labelProperties.Size = new Size(72, 19);

		//panelProperties
		panelProperties.Location = new Point(26, 244);
		panelProperties.Size = new Size(586, 219);

		//progressBar
		progressBar.Location = new Point(28, 338);

		//labelProgress
		labelProgress.Location = new Point(28, 369);

		//exWordTarget
		Size = new Size(616, 700);
		Name = "exWordTarget";

		ResumeLayout(false);
		PerformLayout();
	}

	#endregion 
}
