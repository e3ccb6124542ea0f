/*
 * Holds one settable, process-wide ILivePreviewService reference, null until assigned.
 */
namespace Zaldaren.Windows.Forms
{
    public static class LivePreviewContext
    {
        public static ILivePreviewService LivePreviewService { get; set; }
    }
}
