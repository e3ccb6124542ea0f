namespace VidGrab
{
    /// <summary>
    /// Parental rating for viewers per audience category. This parameter can be used for accommodating a TV monitor as a PC monitor thereby using Windows buil-in parental rating management system.
    /// </summary>
    public enum TParentalRating
    {
        /// <summary>
        /// Suitable for all types of audience.
        /// </summary>
        pr_General,
        /// <summary>
        /// Suggesting parental reference.
        /// </summary>
        pr_ParentalReferenceSuggested,
        /// <summary>
        /// Requires parental reference.
        /// </summary>
        pr_ParentalReferenceRequired,
        /// <summary>
        /// Mies-requires parental reference. Inappropriate contents are found at specific occurances.
        /// </summary>
        pr_MildUsageOfLanguage,
        /// <summary>
        /// Inappropriate subjects are found at specific occurances.
        /// </summary>
        pr_StrongUsageOfLanguage,
        /// <summary>
        /// Exposure to adult content only.
        /// </summary>
        pr_StrongAdultSexualLanguage
    };
}
