/*
 * Holds the "Best" quality string and a callback delegate that takes a parsed SwfFile.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects;

public static class FlashQuality
{
    public const string Best = "Best";
}

public delegate void ResizeCallback(Zaldaren.SwfSource.SwfFile swfFile);
