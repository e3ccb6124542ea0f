using System;

namespace Zaldaren.Drawing.DirectWrite;

public static partial class DirectWrite
{
    /// <summary>
    /// The names, metrics and file of a DirectWrite font in the given locale. For a face that
    /// DirectWrite makes bold by simulation, normalFaceWeight (when given) supplies the weight of
    /// the real face behind it. With skipFileResolution the file path is not looked up (the face
    /// index still is).
    /// </summary>
    public static DirectWriteFontData ToDirectWriteFontData(
        this SharpDX.DirectWrite.Font font,
        string localeName,
        Func<SharpDX.DirectWrite.Font, SharpDX.DirectWrite.FontWeight> normalFaceWeight,
        bool skipFileResolution = false)
    {
        bool simulatedBold = (font.Simulations & SharpDX.DirectWrite.FontSimulations.Bold) != 0;
        SharpDX.DirectWrite.FontWeight weight = simulatedBold && normalFaceWeight != null ? normalFaceWeight(font) : font.Weight;

        string path = null;
        int faceIndex;
        if (skipFileResolution)
        {
            using SharpDX.DirectWrite.FontFace fontFace = new(font);
            faceIndex = fontFace.Index;
        }
        else
        {
            (path, faceIndex) = font.GetFilePathAndFaceIndex();
        }

        using SharpDX.DirectWrite.FontFamily family = font.FontFamily;
        using SharpDX.DirectWrite.LocalizedStrings familyNames = family.FamilyNames;

        return new DirectWriteFontData
        {
            FaceIndex = faceIndex,
            FamilyName = familyNames.GetStringForLocale(localeName),
            FilePath = path,
            FullName = font.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.FullName),
            InvariantStyleString = font.Style.ToWinFormat().ToString(),
            LocaleName = localeName,
            OpenTypeStretch = (int)font.Stretch,
            OpenTypeWeight = (int)weight,
            PostScriptName = font.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.PostscriptName),
            SimulatedBold = simulatedBold,
            SimulatedItalic = (font.Simulations & SharpDX.DirectWrite.FontSimulations.Oblique) != 0,
            Win32Name = font.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.Win32FamilyNames),
            Win32SubName = font.GetInformationalString(localeName, SharpDX.DirectWrite.InformationalStringId.Win32SubFamilyNames),
        };
    }
}
