/*
 * Asynchronous hooks: one yields a string, one takes argument strings, plus reset and cancel.
 */
using System.Threading.Tasks;

namespace Zaldaren
{
    public interface IOidcData
    {
        Task<string> ServerCallbackTaskAsync();

        Task CallbackDataAsync(string[] args);

        Task ResetTaskAsync();

        Task CancelTaskAsync();
    }
}
