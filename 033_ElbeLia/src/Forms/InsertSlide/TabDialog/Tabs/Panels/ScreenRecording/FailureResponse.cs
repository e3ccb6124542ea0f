/*
 * Declares a four-state failure response enum for screen recording. It is a separate type from the
 * same-named enum in Panels.Common, so values need mapping between them.
 */
namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording;

public enum FailureResponse
{
    None,
    Retry,
    Continue,
    Cancelled
}
