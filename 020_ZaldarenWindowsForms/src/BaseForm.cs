using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the program's plain (non-dialog) windows: a Metro styled form.
    /// </summary>
    public class BaseForm : MetroForm
    {
        /// <summary>The window's help topic, kept for the forms that set or override it; help itself goes by InProductContentId.</summary>
        public virtual string HelpTopic { get; set; }
    }
}
