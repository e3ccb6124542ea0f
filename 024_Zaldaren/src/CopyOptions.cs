using System;

namespace Zaldaren
{
    /// <summary>
    /// Bit flags; values combine with bitwise OR, so each new member needs an unused power of two.
    /// </summary>
    [Flags]
    public enum CopyOptions
    {
        None = 0,
        ShallowCopy = 1,
        DeepCopy = 2,
        ClipboardOperation = 4,
        DuplicatingLayerOperation = 8,
        ShapeStatesOperation = 16,
        /// <summary>
        /// The default of a slide's clone: the copy made for a cut, whose source leaves the project.
        /// </summary>
        OptimizedForCut = 32,
        /// <summary>
        /// The copy gets its own duplicates of its children (a slide layer's shapes and their references).
        /// </summary>
        CreateDuplicateChildren = 64,
        PreserveCollectionKeyReferences = 256, // 0x00000100
        PreserveCollectionValueReferences = 512, // 0x00000200
        /// <summary>
        /// Equals 768, so setting this member sets both the key and value reference flags.
        /// </summary>
        PreserveCollectionItemReferences = PreserveCollectionValueReferences | PreserveCollectionKeyReferences, // 0x00000300

        // The names the model's copy constructors and clones use. Those that only say "a full copy"
        // or "the default" stand for the members above; the others are flags of their own.
        Default = None,
        Clone = DeepCopy,
        DeepClone = DeepCopy,
        CopyAll = DeepCopy,
        ShapeCopyOptions = ClipboardOperation,
        SmartCopy = 128,
        ChangeIdAndReferences = 1 << 10,
        ChangeProjectExportSettings = 1 << 11,
        CloneImages = 1 << 12,
        CloneNewGuidAndCorrelationGuid = 1 << 13,
        CloneSlideAppearance = 1 << 14,
        DefaultToOther = 1 << 15,
        Defaults = 1 << 16,
        Flatten = 1 << 17,
        GuidsToNewGuids = 1 << 18,
        IgnoreConstraints = 1 << 19,
        IgnoreDefaults = 1 << 20,
        KeepGuids = 1 << 21,
        LocalizationSnapshot = 1 << 22,
        MapUniqueIds = 1 << 23,
        OverrideInheritedProperties = 1 << 24,
        ProjectCopy = 1 << 25,
        ResetObjectId = 1 << 26,
        SameProject = 1 << 27,
        UsePropertyHelpers = 1 << 28,
    }
}
