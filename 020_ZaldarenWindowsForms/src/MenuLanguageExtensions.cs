using System.Globalization;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Helpers for the languages shown in the ribbon's language menus.
    /// </summary>
    public static class MenuLanguageExtensions
    {
        private const int MaxBadgeCount = 99;

        /// <summary>
        /// The text of a pending-changes badge: the count, or "99+" above 99, so it fits the badge's fixed size.
        /// </summary>
        public static string FormatBadgeText(int pendingChangesCount)
        {
            return pendingChangesCount > MaxBadgeCount
                ? MaxBadgeCount.ToString(CultureInfo.CurrentCulture) + "+"
                : pendingChangesCount.ToString(CultureInfo.CurrentCulture);
        }
    }
}
