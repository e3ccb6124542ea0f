/*
 * Lists three slide numbering choices: none, project-based or menu-based.
 */
namespace ElbeLia.SlideNumbers
{
    public enum SlideNumbersMode
    {
        None,
        Project,
        Menu
    }
}
