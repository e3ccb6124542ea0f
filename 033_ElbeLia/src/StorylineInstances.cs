/*
 * Answers whether the lookup of processes with the same executable name returns any ids, returning
 * the caller's onFailure value if it throws; the interface member forwards here.
 */
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;

namespace ElbeLia;

public sealed class StorylineInstances : IStorylineInstances
{
    bool IStorylineInstances.IsAnotherStorylineInstanceRunning(bool onFailure) => IsAnotherStorylineInstanceRunning(onFailure);
    
    public static bool IsAnotherStorylineInstanceRunning(bool onFailure)
    {
        try
        {
            var processes = kernel32.GetProcessIdsWithSameExeName(0);
            return processes.Count != 0;
        }
        catch
        {
            return onFailure;
        }
    }
}
