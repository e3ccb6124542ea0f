namespace ElbeLia.Ai.Avatars.View
{
    /// <summary>
    /// Represents a single feedback reason for the RadioButton list in the feedback dialog.
    /// </summary>
    internal sealed class FeedbackReasonOption
    {
        /// <summary>
        /// Constructs a new feedback reason option.
        /// </summary>
        /// <param name="reasonKey">The fixed wire key.</param>
        /// <param name="label">The localized display label for the RadioButton.</param>
        public FeedbackReasonOption(string reasonKey, string label)
        {
            // ReasonKey is what the dialog compares against RadioButton tags and what is sent;
            // Label is display only.
            ReasonKey = reasonKey;
            Label = label;
        }

        /// <summary>Gets the fixed wire key value — sent verbatim in the submit payload.</summary>
        public string ReasonKey { get; }

        /// <summary>Gets the localized display label shown in the RadioButton.</summary>
        public string Label { get; }
    }
}
