/*
 * Messages for a bulk operation's start, progress and completion. Started and Progressed have
 * public setters and may be filled in after creation. Completed is init-only and fixed once built.
 */
namespace Zaldaren.Design.BulkOperation;

public static class BulkOperationMessages
{
    public sealed class Started
    {
        public string OperationName { get; set; }
    }

    public sealed class Progressed
    {
        public string OperationName { get; set; }
        public string Source { get; set; }
        public string CurrentItem { get; set; }
        public double PercentComplete { get; set; }
        public string ItemsComplete { get; set; }
    }

    public sealed class Completed
    {
        public IProject Project { get; init; }
        public string OperationName { get; init; }
        public bool IsCanceled { get; init; }
        public int SuccessfulItems { get; init; }
    }
}
