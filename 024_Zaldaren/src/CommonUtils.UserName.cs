using System;
using Microsoft.Win32;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// The user name that the office applications sign documents with (their "UserInfo" setting of
    /// the current user); the Windows user name when none is set.
    /// </summary>
    public static string GetOfficeUserName()
    {
        using var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Common\UserInfo");
        var name = key?.GetValue("UserName") as string;
        return string.IsNullOrWhiteSpace(name) ? Environment.UserName : name;
    }
}
