/*
 * Contract for the target set, with its targets, the active target index, its actions and a
 * default folder.
 */
namespace Zaldaren.Windows.Forms
{
	public interface IPublishTargets
	{
		TargetCollection Targets{get;}
		int ActiveTargetIndex{get;set;}
		ActionCollection Actions{get;}
		void View();
		void SaveState();
		string DefaultFolder{get;set;}
	}
}
