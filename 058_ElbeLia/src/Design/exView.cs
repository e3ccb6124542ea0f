using System.Linq;
using Zaldaren.Windows.Forms;
using System.Collections.Frozen;
using System.Collections.Generic;

namespace ElbeLia.Design
{
    /// <summary>
    /// Supplies extension methods and / or flags that pertain to UI instance access or inspection.
    /// </summary>
    public static class exView
    {
        /// <summary>
        /// Gets the flag for no view.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Gets the flag for the start page view.
        /// </summary>
        public const int Start = 1;

        /// <summary>
        /// Gets the flag for the storyboard view.
        /// </summary>
        public const int Storyboard = 2;

        /// <summary>
        /// Gets the flag for the preview view.
        /// </summary>
        public const int Preview = 3;

        /// <summary>
        /// Gets the flag for the slide designer view.
        /// </summary>
        public const int Slide = 11;

        /// <summary>
        /// Gets the flag for the master slide designer view.
        /// </summary>
        public const int Master = 12;

        /// <summary>
        /// Gets the flag for the 'quick create tab' designer view.
        /// </summary>
        public const int QuickTab = 13;

        /// <summary>
        /// Gets the flag for the question banks view.
        /// </summary>
        public const int QuestionBanks = 21;

        /// <summary>
        /// Gets the flag for the form view.
        /// </summary>
        public const int FormView = 22;

        /// <summary>
        /// Gets the user-friendly name of the specified Storyline 360 <paramref name="view"/>.
        /// </summary>
        /// <param name="view">The integer representation of view on which to resolve a name for.</param>
        /// <returns>
        /// A <see langword="string" /> containing the title of the specified <paramref name="view" />
        /// if it is known; otherwise, the text <c>"Unknown view"</c>.
        /// </returns>
        public static string GetViewName(int view)
        {
            // The local map is tried first, then the two other maps, so a number defined here
            // takes precedence over the same number elsewhere.
            return ViewMap.TryGetValue(view, out string? name)
                || Zaldaren.Windows.Forms.UIView.ViewMap.TryGetValue(view, out name)
                || Zaldaren.Design.Views.ViewMap.TryGetValue(view, out name)
                    ? name : "Unknown view";
        }

        /// <summary>
        /// Gets a dictionary whose keys are the <see cref="int"/> representation of the
        /// flag value for the view and whose values are the typical user-friendly names.
        /// </summary>
        /// <returns>An <see cref="IDictionary{TKey, TValue}"/> type.</returns>
        public static readonly IDictionary<int, string> ViewMap = typeof(exView).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Where(info => info.FieldType == typeof(int))
            .ToDictionary(info => (int)info.GetValue(null)!, info => info.Name)
            .ToFrozenDictionary();
    }
}
