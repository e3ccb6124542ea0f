/*
 * Lists the editor kinds a block can ask for.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal enum EditorType
    {
        ComboBox,
        Numeric,
        String,
        Key,
        Url,
        Javascript
    }
}
