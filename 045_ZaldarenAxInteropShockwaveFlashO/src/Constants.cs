namespace Zaldaren.AxInterop.ShockwaveFlashObjects;

public static class FlashQuality
{
    public const string Best = "Best";
}

public delegate void ResizeCallback(SwfSource.SwfFile swfFile);
