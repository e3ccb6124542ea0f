namespace Zaldaren.Design.Publish;

using Zaldaren.Windows.Forms;

public partial class LmsMetadata : BaseDialogForm
{

}
