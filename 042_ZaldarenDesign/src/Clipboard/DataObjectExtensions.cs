using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard
{
    /// <summary>
    /// Typed reads of clipboard data.
    /// </summary>
    internal static class DataObjectExtensions
    {
        /// <summary>
        /// The data in the given format when it is there and of type T; false otherwise (also when
        /// the clipboard owner fails to render it).
        /// </summary>
        public static bool TryGetData<T>(this IDataObject dataObject, string format, out T data)
        {
            data = default;
            try
            {
                if (dataObject != null && dataObject.GetDataPresent(format) && dataObject.GetData(format) is T value)
                {
                    data = value;
                    return true;
                }
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
            }

            return false;
        }
    }
}
