using System;
using System.CodeDom.Compiler;

namespace JetBrains.Annotations;

/// <summary>
///     Conditions that an assertion method checks on its parameter.
/// </summary>
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum AssertionConditionType
{
    /// <summary>Indicates that the marked parameter should be evaluated to true.</summary>
    IS_TRUE = 0,

    /// <summary>Indicates that the marked parameter should be evaluated to false.</summary>
    IS_FALSE = 1,

    /// <summary>Indicates that the marked parameter should be evaluated to null value.</summary>
    IS_NULL = 2,

    /// <summary>Indicates that the marked parameter should be evaluated to not null value.</summary>
    IS_NOT_NULL = 3,
}

/// <summary>Determines which types of members and dependant usages are considered implicitly used.</summary>
[Flags]
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum ImplicitUseKindFlags
{
    /// <summary>
    ///     Default value for <see cref="ImplicitUseKindFlags"/>,
    ///     equals to <see cref="Access"/> | <see cref="Assign"/> | <see cref="InstantiatedWithFixedConstructorSignature"/>.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>
    ///     Only entity marked with attribute considered used.
    /// </summary>
    Access = 1,

    /// <summary>
    ///     Indicates implicit assignment to a member.
    /// </summary>
    Assign = 2,

    /// <summary>
    ///     Indicates implicit instantiation of a type with fixed constructor signature. That means any unused constructor
    ///     parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// <summary>
    ///     Indicates implicit instantiation of a type.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8,
}

/// <summary>Specify what is considered used implicitly.</summary>
[Flags]
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum ImplicitUseTargetFlags
{
    /// <summary>Entity marked with attribute is considered used.</summary>
    Default = 1,

    /// <summary>Entity marked with attribute is considered used.</summary>
    Itself = 1,

    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,

    /// <summary>Entity marked with attribute and all its inherited entities considered used.</summary>
    WithInheritors = 4,

    /// <summary>Entity marked with attribute and all its members considered used.</summary>
    WithMembers = Itself | Members,
}

/// <summary>Languages that can be injected into string literals.</summary>
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum InjectedLanguage
{
    CSS,
    HTML,
    JAVASCRIPT,
    JSON,
    XML,
}

/// <summary>Target expressions of a source template.</summary>
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum SourceTemplateTargetExpression
{
    Inner,
    Outer,
}

/// <summary>
///     Describes how a method accesses the content of a collection.
/// </summary>
[Flags]
[GeneratedCode("JetBrains.Annotations", "42.42.42.42")]
internal enum CollectionAccessType
{
    /// <summary>Method does not use or modify content of the collection.</summary>
    None = 0,

    /// <summary>Method only reads content of the collection but does not modify it.</summary>
    Read = 1,

    /// <summary>Method can change content of the collection but does not add new elements.</summary>
    ModifyExistingContent = 2,

    /// <summary>Method can add new elements to the collection.</summary>
    UpdatedContent = ModifyExistingContent | 4,
}
