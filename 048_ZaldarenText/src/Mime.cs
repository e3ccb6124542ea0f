using System;
using System.IO;

namespace Zaldaren.Text;

/// <summary>
/// MIME body encodings for mail parts.
/// </summary>
public static class Mime
{
    /// <summary>
    /// The file's bytes in base64, broken into lines of 76 characters as a MIME body requires.
    /// </summary>
    public static string Encode64FileBytes(string fileName)
    {
        return Convert.ToBase64String(File.ReadAllBytes(fileName), Base64FormattingOptions.InsertLineBreaks);
    }
}
