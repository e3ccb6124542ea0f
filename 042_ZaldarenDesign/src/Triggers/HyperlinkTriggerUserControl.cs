/*
 * A wizard panel with one labelled text box for hyperlink text. LinkText reads and writes that box
 * directly, so HyperLinkTrigger fills it when the panel is built and reads it back when editing
 * completes. The layout overrides let the wizard line up the label and box with shared columns.
 * The panel reports jumpToFileUrl as its default action.
 */
namespace Zaldaren.Design.Triggers
{
    using System;
    using System.Windows.Forms;
    using Zaldaren;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Triggers.UI;
    using Zaldaren.Enums;
    
    public sealed partial class HyperlinkTriggerUserControl : TriggerWizardUserControl
    {
        public HyperlinkTriggerUserControl()
        {
            this.InitializeComponent();
        }
        
        public string LinkText
        {
            get
            {
                return this.textBoxLink.Text;
            }
            
            set
            {
                this.textBoxLink.Text = value;
            }
        }

        public override string DefaultTriggerAction
        {
            get
            {
                return Action.jumpToFileUrl.ToString();
            }
        }

        public override void SetLabelsLeft(int value)
        {
            labelLink.Left = value;
        }

        public override void SetControlsLeft(int value)
        {
            this.textBoxLink.Left = value;
        }

        public override void SetControlsWidth(int value)
        {
            this.textBoxLink.Width = value;
        }
    }
}
