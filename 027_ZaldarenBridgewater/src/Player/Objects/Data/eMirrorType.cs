/*
 * Mirror kinds with int values and no serialization attributes.
 */
namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    public enum eMirrorType : int
    {
        none = 0,
        horizontal = 1,
        vertical = 2,
        /// <summary>
        /// both is 4, not horizontal | vertical, which would be 3.
        /// </summary>
        both = 4
    }
}
