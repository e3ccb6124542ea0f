using Zaldaren.Bridgewater.Player.Accessibility;

namespace Zaldaren.Design;

/// <summary>
/// A slide that can look up the shapes it publishes and attach accessibility data to them.
/// </summary>
public interface IAccessibleSlide
{
        /// <summary>
        /// Returns the shapes that will be published under the given group id.
        /// </summary>
        System.Collections.Generic.IList<IShape> GetPublishableShapesByGroupId(string groupId);

        /// <summary>
        /// Assigns accessibility information to the specified shape
        /// </summary>
        /// <param name="shape">The shape to which the accessibility information should be assigned</param>
        /// <param name="accObj">The accessibilty information</param>
        void AssignAccessibility(IAccessibleShape shape, bwIAccessibility accObj);
}
