/*
 * Declares one awaitable call taking a PreviewType, returning no value.
 */
using ElbeLia.AI.Chat.Tools.Preview.Args;
using System.Threading.Tasks;

namespace ElbeLia.AI.Utils;

internal interface IPreviewLauncher {
    Task LaunchPreviewAsync(PreviewType previewType);
}
