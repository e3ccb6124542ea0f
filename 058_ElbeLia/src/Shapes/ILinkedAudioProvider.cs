namespace ElbeLia.Shapes;

/// <summary>
/// The owner of a set of audio references (audio placed at positions in its media); each
/// reference reaches it through its AudioReferences collection.
/// </summary>
public interface ILinkedAudioProvider
{
}
