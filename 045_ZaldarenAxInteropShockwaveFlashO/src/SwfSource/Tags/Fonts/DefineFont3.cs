/*
 * DefineFont2 plus a native font name; reading and writing are inherited unchanged.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
public sealed class DefineFont3 : DefineFont2 {
    public string NativeFontName { get; set; }
}
