/*
 * Base UserControl for trigger wizard pages, with overridable defaults. CanClose is true,
 * DefaultTriggerAction is null, the default subtype is JumpToNext, and the three layout setters do
 * nothing. The Tooltip property keeps its text and, when the text changes outside design mode,
 * passes it to the application tooltip provider.
 */
using System.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI
{
    public class TriggerWizardUserControl : System.Windows.Forms.UserControl
    {
        public virtual bool CanClose { get { return true; } }

        /// <summary>
        /// Static and left out of designer serialization. It reads
        /// ZaldarenApplication.ToolTipProvider on each access.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static IToolTipProvider ToolTipProvider { get { return ZaldarenApplication.ToolTipProvider; } }

        private string tooltip = string.Empty;

        [DefaultValue(""),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual string Tooltip
        {
            get {
                return tooltip; 
            }
            set
            {
                // Assigning the same text does nothing, so the provider is not called again.
                if (tooltip != value)
                {
                    tooltip = value;
                    // Skipped at design time. A null provider is skipped through ?..
                    if (!Configuration.IDE.DesignMode) ToolTipProvider?.SetToolTip(this, Tooltip, false);
                }
            }
        }

        public virtual string DefaultTriggerAction { get { return null; } }

        public virtual Enums.ActionSubType DefaultTriggerActionSubType { get { return Enums.ActionSubType.JumpToNext; } }

        public virtual object Data { get; set; }

        /// <summary>
        /// Does nothing by default; subclasses override it to place their labels.
        /// </summary>
        public virtual void SetLabelsLeft(int value)
        {
            
        }

        public virtual void SetControlsLeft(int value)
        {

        }

        public virtual void SetControlsWidth(int value)
        {
            
        }

    }
} //end of root namespace
