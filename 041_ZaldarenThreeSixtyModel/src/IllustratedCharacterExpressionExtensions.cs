using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Extensions to <see cref="IllustratedCharacterExpression" />.
/// </summary>
public static class IllustratedCharacterExpressionExtensions
{
    /// <summary>
    /// Each partner pose is resolved by reflection once per expression and then served from here;
    /// ConcurrentDictionary lets callers on different threads share it, though the factory may run
    /// more than once for the same key under contention.
    /// </summary>
    private static readonly ConcurrentDictionary<CharacterExpression, CharacterPose> partnerPoseCache = new();

    /// <summary>
    /// Gets whether the character can display a native image in the specified perspective.
    /// </summary>
    /// <param name="expression"> The character expression. </param>
    /// <param name="perspective"> The perspective of the image. </param>
    /// <returns>
    /// Whether the character has a native image for the given perspective. Always <c>true</c> for
    /// <see cref="IllustratedCharacterPerspective.Front" />.
    /// </returns>
    public static bool SupportsNative(this IllustratedCharacterExpression expression,
                                      IllustratedCharacterPerspective perspective) =>
        GetAttributes<NativeIllustratedCharacterPerspectiveAttribute>(expression)
           .Any(illustratedCharacterPerspectiveAttribute =>
                    illustratedCharacterPerspectiveAttribute.Perspective == perspective);

    /// <summary>
    /// Gets whether the character can display a rendered image in the specified perspective.
    /// </summary>
    /// <param name="expression"> The character expression. </param>
    /// <param name="perspective"> The perspective of the image. </param>
    /// <returns>
    /// Whether the character has an rendered image for the given perspective. Always <c>true</c> for
    /// <see cref="IllustratedCharacterPerspective.Front" />.
    /// </returns>
    public static bool SupportsRendered(this IllustratedCharacterExpression expression,
                                        IllustratedCharacterPerspective perspective) =>
        GetAttributes<RenderedIllustratedCharacterPerspectiveAttribute>(expression)
           .Any(illustratedCharacterPerspectiveAttribute =>
                    illustratedCharacterPerspectiveAttribute.Perspective == perspective);

    /// <summary>
    /// Gets the character expression that is displayed on the opposite character to the specified character expression.
    /// </summary>
    /// <param name="expression"> The character expression. </param>
    /// <returns> The characters partner. </returns>
    public static IllustratedCharacterPose GetPartner(this IllustratedCharacterExpression expression) =>
        (IllustratedCharacterPose)((CharacterExpression)expression).GetPartner();

    /// <summary>
    /// Gets the character expression that is displayed on the opposite character to the specified character expression.
    /// </summary>
    /// <param name="expression"> The character expression. </param>
    /// <returns> The characters partner. </returns>
    public static CharacterPose GetPartner(this CharacterExpression expression) =>
        partnerPoseCache.GetOrAdd(expression, expr =>
                                                  GetAttributes<CharacterPartnerPoseAttribute>(expr)
                                                 .First().Pose);

    /// <summary>
    /// Gets the list of image file name components for the given character expression.
    /// </summary>
    /// <param name="expression"> The character expression. </param>
    /// <returns>
    /// A number of ordered file name parts that comprise all of the acceptable filenames for the image.
    /// </returns>
    public static IEnumerable<IEnumerable<string>> GetFileNameComponents(
        this IllustratedCharacterExpression expression) =>
        GetAttributes<FileNameComponentsAttribute>(expression)
           .Select(attribute => attribute.FileNameComponents);

    /// <summary>
    /// Looks up the enum field whose name matches the value, so it only works for values declared
    /// in the enum. For an undeclared or combined value GetField returns null and the call throws
    /// NullReferenceException.
    /// </summary>
    private static IEnumerable<T> GetAttributes<T>(CharacterExpression expression) =>
        expression.GetType().GetField(expression.ToString())
                  .GetCustomAttributes(typeof(T), false)
                  .OfType<T>();

    /// <summary>
    /// Same lookup for the illustrated expression type. Attributes are read from the declared field
    /// with inherit set to false, so an expression without the requested attribute yields an empty
    /// sequence rather than failing.
    /// </summary>
    private static IEnumerable<T> GetAttributes<T>(IllustratedCharacterExpression expression) =>
        expression.GetType().GetField(expression.ToString())
                  .GetCustomAttributes(typeof(T), false)
                  .OfType<T>();
}
