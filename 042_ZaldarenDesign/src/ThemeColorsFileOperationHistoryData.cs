/*
 * Makes the creation or deletion of a custom theme colors file undoable. It stores the colors
 * object under one serialization key; Save captures it as a history state and Restore reads it
 * back. Restore then toggles the file: if the file exists, it is deleted and the colors are
 * unregistered. Otherwise the colors are written out, registered and the custom list is re-sorted.
 */
using System.Runtime.Serialization;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

using System.IO;
namespace Zaldaren.Design;

internal sealed class ThemeColorsFileOperationHistoryData(IThemeColors themeColors) : IHistoryData
{
    private static class SerializationConstants
    {
        public const string ThemeColors = "themeColors";
    }
    private IThemeColors themeColors = themeColors;
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.ThemeColors, themeColors);
    }
    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true, false);
    }
    public void Restore(IHistoryState state)
    {
        SetObjectData(state.Info, new StreamingContext(
            StreamingContextStates.Other, state));
        // Restore flips the state on disk, so applying it twice returns to where it started.
        if (File.Exists(themeColors.Filename))
        {
            FileHelper.TryDelete(themeColors.Filename);
            ThemesProvider.Current.RemoveCustomColors(themeColors);
        }
        else
        {
            themeColors?.SaveToFile(themeColors.Filename!);
            ThemesProvider.Current.AddCustomColors(themeColors!);
            ThemesProvider.Current.SortCustomColors();
        }
    }
    private void SetObjectData(SerializationInfo info, StreamingContext _)
    {
        themeColors = info.GetValue(SerializationConstants.ThemeColors, themeColors);
    }
}
