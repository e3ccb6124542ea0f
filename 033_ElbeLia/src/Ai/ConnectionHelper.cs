/*
 * Checks that the AI service, and optionally the image generation service, report Connected before
 * a caller goes on, and warns the user otherwise. EnsureInternetConnectionAsync starts the AI
 * check, adds the image check on request, and awaits all checks together under a wait cursor. The
 * two private helpers only await Factory.Connection calls.
 */
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;

namespace ElbeLia.Ai
{
    public class ConnectionHelper
    {
        public static async Task<bool> EnsureInternetConnectionAsync(bool checkImgGen = false)
        {
            var connectionCheckTasks = new System.Collections.Generic.List<Task<ConnectionStatus>> { GetAiConnectStatusAsync() };

            if (checkImgGen)
            {
                connectionCheckTasks.Add(GetImageGenerationStatusAsync());
            }

            using (new WaitCursorWrapper().Show())
            {
                // Any status other than Connected fails the whole check; for example, AI Connected
                // with image generation not Connected still warns and returns false.
                // ConfigureAwait(true) resumes on the captured context, where the message box is
                // shown and the cursor is restored.
                if ((await Task.WhenAll(connectionCheckTasks).ConfigureAwait(true)).Any(status => status != ConnectionStatus.Connected))
                {
                    ShowInternetDisconnectedWarning();
                    return false;
                }
                return true;
            }
        }

        private static void ShowInternetDisconnectedWarning()
        {
            new MessageBoxWrapper().ShowWarning(
                Zaldaren.Design.Properties.Resources.InternetDisconnectedWarning,
                MessageBoxButtons.OK
            );
        }

        private static async Task<ConnectionStatus> GetAiConnectStatusAsync()
        {
            return await Factory.Connection.CheckAiConnectStatusAsync().ConfigureAwait(true);
        }

        private static async Task<ConnectionStatus> GetImageGenerationStatusAsync()
        {
            return await Factory.Connection.CheckImageGenerationStatusAsync().ConfigureAwait(true);
        }
    }
}
