namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Extensions to <see cref="IllustratedCharacterPerspective" />.
/// </summary>
public static class IllustratedCharacterPerspectiveExtensions
{
    /// <summary>
    /// Flips the specified character perspective i.e. left becomes right and vice versa.
    /// </summary>
    /// <param name="perspective"> The character perspective to flip. </param>
    /// <returns> The flipped character perspective. </returns>
    public static IllustratedCharacterPerspective Flip(this IllustratedCharacterPerspective perspective) =>
        perspective switch
        {
            IllustratedCharacterPerspective.Front => perspective,
            IllustratedCharacterPerspective.Left  => IllustratedCharacterPerspective.Right,
            _                                     => IllustratedCharacterPerspective.Left,
        };

    /// <summary>
    /// Determines the rendered perspective of an asset.
    /// </summary>
    /// <param name="perspective"> The perspective of the native or rendered asset. </param>
    /// <param name="isCharacterFlipped">
    /// Whether or not the character has been flipped i.e. what is seen is the opposite of what the perspective says.
    /// </param>
    /// <returns>
    /// <paramref name="perspective" /> unchanged if the character hasn't been flipped, the opposite perspective
    /// otherwise.
    /// </returns>
    public static IllustratedCharacterPerspective GetRenderedPerspective(
        this IllustratedCharacterPerspective perspective, bool isCharacterFlipped) =>
        isCharacterFlipped ? perspective.Flip() : perspective;
}
