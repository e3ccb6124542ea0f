using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing shadow preset groups.
    /// </summary>
    [LocalizableDescription(typeof(ShadowPresetGroupInfo))]
    public enum ShadowPresetGroup
    {
        /// <summary>
        /// None (0) holds only the NoShadow preset; Outer, Inner and Perspective hold the rest.
        /// </summary>
        None,
        Outer,
        Inner,
        Perspective
    }
}
