namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal interface IAudioExtractor
{
    /// <summary>
    /// Extracts audio directly from the video file.
    /// </summary>
    /// <param name="videoInputPath"> full path to the video to extract audio from </param>
    /// <param name="audioOutputPath"> full path to the desired audio output, must be a .wav </param>
    bool ExtractWavAudioFromVideo(string videoInputPath, string audioOutputPath);
}
