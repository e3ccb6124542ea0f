/*
 * Lists xAPI verbs, numbered implicitly from Completed as 0; inserting one renumbers the rest.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum XApiVerb
    {
        Completed,
        Passed,
        Failed,
        Abandoned,
        Waived,
        Terminated,
        Satisfied,
        Experienced,
        Attempted,
        Progressed,
        Viewed,
        Interacted,
        Answered,
        Attended,
        Commented,
        Asked,
    }
}
