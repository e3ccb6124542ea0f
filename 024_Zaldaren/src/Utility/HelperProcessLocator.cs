using System;
using System.IO;

namespace Zaldaren.Utility;

/// <summary>
/// Finds the .NET Framework helper programs the applications start. They are installed beside
/// the application, so a helper's path is its file name in the application's base directory.
/// </summary>
public static class HelperProcessLocator
{
    public static string FindNetFrameworkExePath(string exeFileName)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeFileName);
    }
}
