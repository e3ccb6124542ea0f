namespace ElbeLia;

/// <summary>
/// Tells whether another copy of the program is running, for the updates that must wait for it.
/// </summary>
public interface IStorylineInstances
{
    bool IsAnotherStorylineInstanceRunning(bool onFailure);
}
