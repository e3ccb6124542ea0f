/*
 * Names three result slide bases: success, failure and root.
 */
namespace ElbeLia.Quizmaker.Project
{
    public enum ResultSlideBaseType
    {
        Success,
        Failure,
        Root
    }
}
