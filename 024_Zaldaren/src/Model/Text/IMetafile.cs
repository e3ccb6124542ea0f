using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Model.Text;

/// <summary>
/// A metafile whose records can be enumerated and played back.
/// </summary>
public interface IMetafile
{
    IMetafileEnumerator Enumerator { get; }

    RectangleF GetBounds(ref GraphicsUnit pageUnit);

    void PlayRecord(EmfPlusRecordType recordType, int flags, int dataSize, byte[] data);
}
