/*
 * Checks internet access, optionally also for image generation, with a message box by default;
 * reads image service status; opens a status page.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Ai;

public interface IAiConnectionHelper
{
    Task<bool> EnsureInternetConnectionAsync(bool checkImgGen = false, bool showMessageBox = true);

    Task<AiConnectImageStatus> GetImageStatusAsync(IAiConnect aiConnectApi);

    void OpenCheckStatusPage();
}
