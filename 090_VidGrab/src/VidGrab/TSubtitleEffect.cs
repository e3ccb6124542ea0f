namespace VidGrab
{
    /// <summary>
    /// effects of how subtitle text state changes
    /// </summary>
    public enum TSubtitleEffect
    {
        /// <summary>
        /// Values come from declaration order; reordering changes the number stored for an effect.
        /// </summary>
        se_NoEffect,
        se_FadeIn,
        se_FadeOut,
        se_FadeInStable,
        se_StableFadeOut,
        se_StableArising, // vertical stable text arising
        se_ArisingFadeOut, // vertical arising text fade out
        se_ArisingStable, // vertical arising text stable
        se_StableProceedingOblique,
        se_ProceedingObliqueFadeOut,
        se_ProceedingObliqueStable,
        se_StableProceeding,
        se_ProceedingFadeOut,
        se_ProceedingStable,
        se_FadeInProceeding,
        se_BlinkingSlow,
        se_BlinkingMedium,
        se_BlinkingFast 
    };
}
