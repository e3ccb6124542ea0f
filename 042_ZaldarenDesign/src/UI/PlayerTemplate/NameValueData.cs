/*
 * String keys for name, value and category data, each equal to its own identifier.
 */
namespace Zaldaren.Design.UI.PlayerTemplate
{
    public static class NameValueData
    {
        public const string dataIDName = "dataIDName";
        public const string dataIDValue = "dataIDValue";
        public const string dataIDCategory = "dataIDCategory";
    }
}
