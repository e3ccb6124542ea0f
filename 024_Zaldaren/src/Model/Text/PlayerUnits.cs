namespace Zaldaren.Model.Text;

/// <summary>
/// Converts lengths between pixels and the units of the player's text records: twips, twenty to
/// the pixel, as the Flash stage measures.
/// </summary>
public static class PlayerUnits
{
    private const float UnitsPerPixel = 20f;

    public static float PixelsToPlayerUnits(float pixels) => pixels * UnitsPerPixel;

    public static float PlayerUnitsToPixels(float playerUnits) => playerUnits / UnitsPerPixel;
}
