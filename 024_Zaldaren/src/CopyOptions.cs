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
    }
}
