/*
 * Extension that turns a ShuffleComboItem into its localized display text from the project
 * resources.
 */
namespace ElbeLia.Forms.FormView
{
    using System;

    using ElbeLia.Properties;

    internal static class ShuffleComboItemInfo
    {
        public static string GetDescription(this ShuffleComboItem shuffleComboItem)
        {
            switch (shuffleComboItem)
            {
                case ShuffleComboItem.None:
                    return Resources.None;
                case ShuffleComboItem.Answers:
                    return Resources.Answers;
                default:
                    // Any value other than None and Answers, such as an undefined cast integer,
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(shuffleComboItem));
            }
        }
    }
}
