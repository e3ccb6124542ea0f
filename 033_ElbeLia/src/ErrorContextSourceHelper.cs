using System.Collections.Generic;
using Zaldaren.Configuration;
using ElbeLia.Design;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia;

internal sealed class ErrorContextSourceHelper : IErrorContextSource
{
    private const string UnavailableOffUiThread = "(unavailable: not on UI thread)";

    public Dictionary<string, string> GetErrorContext()
    {
        MainFormBase form = MainFormBase.Current;
        // Controls may only be read on the UI thread. Off it, placeholders are returned rather
        // than marshalling the call. With no main form, the values are read directly.
        bool offUiThread = form?.InvokeRequired == true;
        return new Dictionary<string, string>
        {
            ["MainForm.View"] = offUiThread ? UnavailableOffUiThread : exView.GetViewName(MainFormBase.CurrentView),
            ["Ribbon.SelectedTab"] = offUiThread ? UnavailableOffUiThread : (form is RibbonForm rf ? rf.Ribbon?.SelectedTab?.Text ?? "(null)" : "(null)"),
        };
    }
}
