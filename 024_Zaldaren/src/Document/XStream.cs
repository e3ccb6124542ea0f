using System.IO;
using Zaldaren.Package;

namespace Zaldaren.Document;

/// <summary>
/// A stream over a package part's content. Every call on it holds a lock (the package when none is given),
/// since the package's zip store allows one caller at a time.
/// </summary>
internal sealed class XStream : Stream
{
    private readonly object syncRoot;
    private readonly Stream stream;

    public XStream(IPackage package, IPackagePart part, FileMode mode, FileAccess access, object syncRoot)
    {
        this.syncRoot = syncRoot ?? package;
        lock (this.syncRoot)
        {
            stream = part.GetStream(mode, access);
        }
    }

    public override bool CanRead => stream.CanRead;

    public override bool CanSeek => stream.CanSeek;

    public override bool CanWrite => stream.CanWrite;

    public override long Length
    {
        get
        {
            lock (syncRoot)
            {
                return stream.Length;
            }
        }
    }

    public override long Position
    {
        get
        {
            lock (syncRoot)
            {
                return stream.Position;
            }
        }
        set
        {
            lock (syncRoot)
            {
                stream.Position = value;
            }
        }
    }

    public override void Flush()
    {
        lock (syncRoot)
        {
            stream.Flush();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        lock (syncRoot)
        {
            return stream.Read(buffer, offset, count);
        }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        lock (syncRoot)
        {
            return stream.Seek(offset, origin);
        }
    }

    public override void SetLength(long value)
    {
        lock (syncRoot)
        {
            stream.SetLength(value);
        }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        lock (syncRoot)
        {
            stream.Write(buffer, offset, count);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (syncRoot)
            {
                stream.Dispose();
            }
        }

        base.Dispose(disposing);
    }
}
