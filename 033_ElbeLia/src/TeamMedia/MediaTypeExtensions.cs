using System.Globalization;
using ElbeLia.Properties;

namespace ElbeLia.TeamMedia
{
    public static class MediaTypeExtensions
    {
        /// <summary>
        /// The media type's name as the browser's filter text shows it: the string resource
        /// "MediaType" + the type's name, else the type's own name.
        /// </summary>
        public static string Convert(this MediaType type) =>
            Resources.ResourceManager.GetString("MediaType" + type, CultureInfo.CurrentUICulture) ?? type.ToString();
    }
}
