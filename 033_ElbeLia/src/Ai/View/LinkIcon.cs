/*
 * Link icon choice, where None is 0, the default, else Reset or Back.
 */
namespace ElbeLia.Ai.View
{
    public enum LinkIcon
    {
        None,
        Reset,
        Back
    }
}
