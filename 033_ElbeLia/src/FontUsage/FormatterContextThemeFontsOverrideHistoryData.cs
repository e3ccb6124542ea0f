using System.Runtime.Serialization;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.FontUsage;

/// <summary>
/// Undo/redo entry for the formatter's theme fonts override: saving keeps the override as it is
/// then, restoring puts that override back.
/// </summary>
internal sealed class FormatterContextThemeFontsOverrideHistoryData : IHistoryData
{
    private static class SerializationConstants
    {
        public const string ThemeFontsOverride = "themeFontsOverride";
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.ThemeFontsOverride, FormatterContext.ThemeFontsOverride);
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true, false);
    }

    public void Restore(IHistoryState state)
    {
        FormatterContext.ThemeFontsOverride =
            (IThemeFonts)state.Info.GetValue(SerializationConstants.ThemeFontsOverride, typeof(IThemeFonts));
    }
}
