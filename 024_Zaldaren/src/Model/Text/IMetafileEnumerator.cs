using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// Plays the records of a metafile, one by one, into a callback; CurrentFaceName is the face of
/// the font selected while it plays.
/// </summary>
public interface IMetafileEnumerator
{
    string CurrentFaceName { get; }

    void Enumerate(Graphics.EnumerateMetafileProc callback);
}
