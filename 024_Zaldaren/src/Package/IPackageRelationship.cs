using System;

namespace Zaldaren.Package;

/// <summary>Logical representation of a relationshipPart XML element.</summary>
/// <remarks>
/// A relationship is an explicit tie between a package and a namespace, and
/// between namespaces or components inside an Open XML Package.
/// A relation must have the following properties:
/// - Identifier (unique within the source):
/// Used to specify a reference to a relationship from a content of a Part.
/// The relationship is expressed by defining the value of the
/// r:id attribute on an XML element where r is the
/// namespace defining the relationships vocabulary
/// - URI to the target,
/// Expressed in this API as the TargetUri property.
/// - Type - Defines the role that the target plays
/// Expressed in this API as the RelationshipType property
///
/// A relationship may also have TargetMode associated with it.
/// The TargetMode specifies if the URI associated with the target points to a resource
/// that is internal or external to the package. This can indicate if a resource
/// is in the package or outside it.
///
/// The relationship element may also have an AlternateContent elements as part of
/// the arbitrary extension point. In this case the relationship part includes
/// following attribute as defined by the markup-compatibility namespace:
/// ignorable,
/// The ignorable from the markup-compatibility namespace can be used as an attribute
/// to specify namespaces for section of relationship file’s extensions that can be
/// safely ignored by a consumer.
/// preserve element and its attribute element from the markup-compatibility namespace
/// may be used to annotate namespaces in the relationships file that are to be preserved
/// by a consumer even if the consumer is not aware of these namespaces.
/// </remarks>
public interface IPackageRelationship
{
    /// <summary>
    /// Identifier, used to specify a reference to a relationship from the
    /// source content of a Part.
    /// The relationship is expressed by defining the value of the
    /// r:id attribute on an Xml element (where r is the
    /// namespace defining the relationships vocabulary)
    /// </summary>
    string Id { get; }

    /// <summary>
    /// RelationshipType defines the role that the target plays
    /// </summary>
    string RelationshipType { get; }

    /// <summary>
    /// Indicates if the TargetUri is internal to the package or external
    /// </summary>
    TargetMode TargetMode { get; }

    /// <summary>
    /// Uri of the target
    /// </summary>
    Uri TargetUri { get; }

    /// <summary>
    /// Uri of the source
    /// </summary>
    Uri SourceUri { get; }
}

/// <summary>
/// Specifies if a URI references an object that is internal or external to the container.
/// </summary>
public enum TargetMode
{
    /// <summary>
    /// Internal targets are parts inside the package.
    /// </summary>
    Internal,
    /// <summary>
    /// External targets point outside the package and have no part to load.
    /// </summary>
    External
}
