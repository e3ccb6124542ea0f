/*
 * Declares a four-state failure response enum, plus a delegate that passes one of its values along
 * with the sender.
 */
namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;

public enum FailureResponse
{
    None,
    Retry,
    Continue,
    Cancelled
}

public delegate void UserResponseHandler(object sender, FailureResponse response);
