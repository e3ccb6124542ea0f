/*
 * Holds a project's AI references as an undoable collection that keeps a reference to its owning
 * project. When writing XML, only references that are valid against that project are written, and
 * a manifest feature is recorded if any remain. After each change the project is marked dirty.
 * When reading XML, CreateChildItem builds the children, recognizing only question references.
 * Every constructor except the binary one sets the project, and TryGetValue fills it in
 * afterwards.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Ai;

[Serializable]
public sealed class AiReferenceCollection : HistoryCollectionBase<IAiReference>, IAiReferenceCollection
{
    public const string LocalName = "aiReferences";
    
    public override string UndoActionName => "AI References";

    /// <inheritdoc />
    public AiReferenceCollection(IProject project, IEnumerable<IAiReference> initialReferences) : base(initialReferences)
    {
        this.project = project;
    }

    /// <inheritdoc />
    public AiReferenceCollection(AiReferenceCollection other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        project = other.project;
    }

    /// <inheritdoc />
    public AiReferenceCollection(IProject ownerProject)
    {
        project = ownerProject;
    }

    /// <inheritdoc />
    public AiReferenceCollection(IProject project, XElement xelement, IXContext context)
        : base(xelement, context)
    {
        this.project = project;
    }

    /// <inheritdoc />
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+",
        true)]
    private AiReferenceCollection(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// The binary constructor leaves project unset, so this assigns it after deserializing. A null
    /// result is returned as is.
    /// </summary>
    internal static AiReferenceCollection? TryGetValue(SerializationInfo info,
        IProject project,
        AiReferenceCollection? defaultValue = default(AiReferenceCollection))
    {
        AiReferenceCollection? references = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, LocalName, defaultValue);
        if (references is { } value)
        {
            // Without this, CreateXElement would validate without a project, and changes would not
            // mark the project dirty.
            value.project = project;
        }

        return references;
    }

    /// <inheritdoc />
    public new XElement CreateXElement(IXWriter writer)
    {
        return this.CreateXElement(writer, LocalName);
    }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        // References whose slide or source no longer exists are dropped here; if project is null,
        // only empty ids are filtered out.
        List<IAiReference> valid = this.Where(x => x.IsValid(this.project)).ToList<IAiReference>();
        if (valid.Any())
        {
            ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.AiReferences.FeatureName);
        }

        // When no references are valid, this produces an empty element and no feature reference is
        // added.
        return new XElement(name,
            (object)valid.Select<IAiReference, XElement>((Func<IAiReference, XElement>)(reference =>
                reference.CreateXElement(writer))));
    }

    private IProject? project;

    /// <inheritdoc />
    protected override IAiReference? CreateChildItem(XElement xelement, IXContext context)
    {
        // The literal matches AiQuestionReference.LocalName; any other element name gives null.
        IAiReference? conversationResult =
            xelement.Name.LocalName != "questionReference"
                ? null
                : new AiQuestionReference(xelement, context);
        // This check runs with no project, so only empty ids are rejected on load; existence is
        // checked again when the collection is written.
        return conversationResult is { } && conversationResult.IsValid() ? conversationResult : null;
    }

    protected override bool CanAdd(IAiReference item) => item is not null && base.CanAdd(item);

    protected override void OnChangeComplete(CollectionChangeReason reason, IAiReference value)
    {
        base.OnChangeComplete(reason, value);
        // This runs after the base handling. A collection without a project skips marking anything
        // dirty.
        this.project?.MakeDirty(false);
    }
}
