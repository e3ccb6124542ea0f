using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Extensions to <see cref="IllustratedCharacterPose" />.
/// </summary>
public static class IllustratedCharacterPoseExtensions
{
    /// <summary>
    /// Gets whether the character can display a native image in the specified pose.
    /// </summary>
    /// <param name="pose"> The character pose. </param>
    /// <param name="perspective"> The perspective of the image. </param>
    /// <returns>
    /// Whether the character has an native image for the given perspective. Always <c>true</c> for
    /// <see cref="IllustratedCharacterPerspective.Front" />.
    /// </returns>
    public static bool SupportsNative(this IllustratedCharacterPose pose,
                                      IllustratedCharacterPerspective perspective) =>
        GetAttributes<NativeIllustratedCharacterPerspectiveAttribute>(pose)
           .Any(illustratedCharacterPerspectiveAttribute =>
                    illustratedCharacterPerspectiveAttribute.Perspective == perspective);

    /// <summary>
    /// Gets whether the character can display a rendered image in the specified pose.
    /// </summary>
    /// <param name="pose"> The character pose. </param>
    /// <param name="perspective"> The perspective of the image. </param>
    /// <returns>
    /// Whether the character has an rendered image for the given perspective. Always <c>true</c> for
    /// <see cref="IllustratedCharacterPerspective.Front" />.
    /// </returns>
    public static bool SupportsRendered(this IllustratedCharacterPose pose,
                                        IllustratedCharacterPerspective perspective) =>
        GetAttributes<RenderedIllustratedCharacterPerspectiveAttribute>(pose)
           .Any(illustratedCharacterPerspectiveAttribute =>
                    illustratedCharacterPerspectiveAttribute.Perspective == perspective);

    /// <summary>
    /// Gets whether the character supports the given crop type
    /// </summary>
    /// <param name="pose"> <see cref="IllustratedCharacterPose" /> to check if it supports given <paramref name="cropType" /> </param>
    /// <param name="cropType"> <see cref="CropType" /> to check if <paramref name="pose" /> supports </param>
    /// <returns> <see cref="bool" /> representing whether <paramref name="pose" /> supports <paramref name="cropType" /> </returns>
    public static bool Supports(this IllustratedCharacterPose pose, CropType cropType) =>
        GetAttributes<CropTypeAttribute>(pose).Any(cropTypeAttribute => cropTypeAttribute.CropType == cropType);

    /// <summary>
    /// Gets the stance the illustrated character is in.
    /// </summary>
    /// <param name="pose"> The character pose. </param>
    /// <returns> The illustrated character stance. </returns>
    public static IllustratedCharacterStance GetStance(this IllustratedCharacterPose pose) =>
        GetAttributes<IllustratedCharacterStanceAttribute>(pose).First().Stance;

    /// <summary>
    /// Gets the list of image file name components for the given pose.
    /// </summary>
    /// <param name="pose"> The character pose. </param>
    /// <returns>
    /// A number of ordered file name parts that comprise all of the acceptable filenames for the image.
    /// </returns>
    public static IEnumerable<IEnumerable<string>> GetFileNameComponents(this IllustratedCharacterPose pose) =>
        GetAttributes<FileNameComponentsAttribute>(pose).Select(attribute => attribute.FileNameComponents);

    /// <summary>
    /// Resolves the enum field by name. An undeclared pose value makes GetField return null and
    /// throws. GetStance calls First on this result, so it throws InvalidOperationException for a
    /// pose with no stance attribute.
    /// </summary>
    private static IEnumerable<T> GetAttributes<T>(IllustratedCharacterPose pose) =>
        pose.GetType().GetField(pose.ToString())
            .GetCustomAttributes(typeof(T), false)
            .OfType<T>();
}
