namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// A single action that is invoked without arguments.
/// </summary>
public interface IExecuter
{
	// ReSharper disable all UnusedMemberInSuper.Global
	void Execute();
}
