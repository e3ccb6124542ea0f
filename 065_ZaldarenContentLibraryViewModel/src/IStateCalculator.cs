/*
 * Works out a package's state, either at once or as a task.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Threading.Tasks;
using ThreeSixty.Model;

public interface IStateCalculator
{
	State Calculate(IContentLibraryPackageMeta contentLibraryPackageMeta);
	Task<State> CalculateAsync(IContentLibraryPackageMeta contentLibraryPackageMeta);
}
