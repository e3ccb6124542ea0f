/*
 * Records an EMF+ dual metafile into an in-memory NativeMemoryStream or, when a file name was
 * given, a newly created file. The metafile is created lazily on first access, against a
 * DeviceContext's HDC. GetBounds reports the recorded area once something has been drawn, and
 * disposal releases the metafile, its stream and the device context.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Zaldaren.IO;

namespace Zaldaren.Drawing.Imaging;

public sealed class EnhMetafile : DisposableBase {
    private readonly string? fileName;
    private DeviceContext? dc;
    private Metafile? metafile;
    private Stream? stream;

    public EnhMetafile() : this(null) { }

    public EnhMetafile(string? fileName) {
        this.fileName = fileName;
    }

    public Metafile Metafile {
        get {
            CheckDisposed();
            if (metafile is null) {
                // Double-checked locking ensures concurrent first reads create only one stream and
                // metafile.
                lock (this) {
                    if (metafile is null) {
                        dc ??= new DeviceContext();
                        stream = String.IsNullOrEmpty(fileName)
                            ? new NativeMemoryStream()
                            : File.Create(fileName);
                        metafile = new Metafile(stream, dc.Hdc, EmfType.EmfPlusDual) {
                            Tag = this
                        };
                    }
                }
            }

            return metafile;
        }
    }

    public RectangleF GetBounds() {
        CheckDisposed();
        // Checking the fields rather than the property avoids creating a metafile just to measure
        // it; with nothing recorded, the result is Empty.
        if (stream is null || metafile is null || stream.Length == 0 || metafile.PixelFormat == PixelFormat.Undefined)
            return RectangleF.Empty;

        var unit = GraphicsUnit.Pixel;
        var vsBounds = Metafile.GetBounds(ref unit);
        // Only in-memory recordings are scaled by the screen DPI factors, e.g. a width of 100 with
        // a factor of 1.5 becomes 150.
        if (String.IsNullOrEmpty(fileName)) {
            var xScale = ScreenDpi.GetDpiXScaleFactor();
            var yScale = ScreenDpi.GetDpiYScaleFactor();
            vsBounds = new(vsBounds.Left * xScale, vsBounds.Top * yScale, vsBounds.Width * xScale, vsBounds.Height * yScale);
        }

        return vsBounds;
    }

    protected override void DisposeManagedResources() {
        if (metafile is not null) {
            metafile.Dispose();
            metafile = null;
        }

        if (stream is not null) {
            stream.Dispose();
            stream = null;
        }

        if (dc is not null) {
            dc.Dispose();
            dc = null;
        }
    }

    protected override void DisposeUnmanagedResources() { }
}
