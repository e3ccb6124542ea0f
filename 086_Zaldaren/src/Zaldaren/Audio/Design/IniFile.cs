/*
 * Reads and writes values in the INI file at path through the Windows profile-string functions in
 * kernel32, with a helper that parses integers.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Audio.Design;

sealed class IniFile(string path)
{
    public string path = path;

    //Write Data in Ini File
    [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    static extern int WritePrivateProfileString(string lpAppName, string lpKeyName,
        string lpString, string lpFilename);
    public void IniWriteValue(string section, string key, string value)
    {
        WritePrivateProfileString(section, key, value, path);
    }

    [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]

    static extern int GetPrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpDefault,
        string lpReturnString,
        int nSize,
        string lpFilename);

    public string IniReadValueW(string section, string key)
    {
        // The 255-space string is the output buffer for the native call; the text before the first
        // NUL written into it is returned, so a missing key with a null default yields an empty
        // string.
        var temp = new string(' ', 255);
        GetPrivateProfileString(section, key, null, temp, 255, path);
        return temp.Split('\0')[0];
    }

    public string IniReadValue(string section, string key)
    {
        var temp = new string(' ', 255);
        GetPrivateProfileString(section, key, null, temp, 255, path);
        return temp.Split('\0')[0];
    }

    public int IniReadInt(string section, string key)
    {
        var x = IniReadValue(section, key);
        // Returns 0 both for an empty value and for text that int.TryParse rejects, so a stored 0
        // cannot be told apart from a missing key.
        if (x.Length > 0)
        {
            if (int.TryParse(x, out var intX))
            {
                return intX;
            }
        }
        return 0;
    }


}
