/*
 * Declares a single parameterless Cancel call for stopping a product download.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IProductDownloadCanceler
    {
        void Cancel();
    }
}
