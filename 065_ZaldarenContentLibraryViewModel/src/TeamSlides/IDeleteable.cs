/*
 * Declares an asynchronous delete operation for anything that can be removed.
 */
using System.Threading.Tasks;
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public interface IDeleteable
    {
        Task DeleteAsync();
    }
}
