/*
 * Wraps one secondary-style label whose text LabelText reads and writes; both static warning texts
 * come from the same resource string.
 */
namespace ElbeLia.Forms.FormView
{
    using ElbeLia.Properties;
    using Resources = ElbeLia.Properties.Resources;
    using Zaldaren.Windows.Forms;

    public sealed partial class FreeFormWarningLabel : BaseUserControl
    {
        public static string StandardFormViewWarning => Resources.FreeFormWarningLabelText;

        /// <summary>
        /// Identical to StandardFormViewWarning.
        /// </summary>
        public static string StandardSlideViewWarning => StandardFormViewWarning;

        public string LabelText
        {
            get
            {
                return this.label.Text;
            }

            set
            {
                this.label.Text = value;
            }
        }

        public FreeFormWarningLabel()
        {
            this.InitializeComponent();
        }
    }
}
