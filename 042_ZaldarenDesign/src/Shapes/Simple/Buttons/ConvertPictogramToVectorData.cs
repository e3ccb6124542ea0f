/*
 * Replays a metafile through GDI+ enumeration and turns its EMF drawing records into shapes on a
 * bwVectorData object, filled with one solid color and optionally rotated. Convert opens a solid
 * fill, enumerates the metafile onto a throwaway bitmap, and closes the fill. MetafileCallback
 * dispatches each record to a handler that updates shared state: the current point, the window and
 * viewport extents, the polygon fill mode and an open GraphicsPath. Records between BeginPath and
 * EndPath are collected into that path and emitted by FillPath. Outside a path, lines, polygons
 * and curves are transformed by GetMatrix and drawn at once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime;
using System.Runtime.InteropServices;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

public sealed class ConvertPictogramToVectorData
{
    private readonly bwVectorData vectorData;
    private readonly Metafile metaFile;
    private readonly RectangleF srcRect;
    private readonly RectangleF destRect;
    private readonly Color color;
    private readonly float rotation;

    /// <summary>
    /// Created by BeginPath and emitted by FillPath; it is disposed either by the next BeginPath or
    /// at the end of Convert.
    /// </summary>
    private GraphicsPath? path;
    /// <summary>
    /// The current drawing position, kept in logical (untransformed) units and moved by MoveTo,
    /// LineTo and PolyBezierTo.
    /// </summary>
    private PointF lastpt = PointF.Empty;
    private bool inpath;
    /// <summary>
    /// Both extents start at 1 by 1, so the extent scale in GetMatrix is 1 until SetWindowExtEx and
    /// SetViewportExtEx records arrive.
    /// </summary>
    private SIZEL windowext = new(1, 1);
    private SIZEL viewportext = new(1, 1);
    private FillMode fillMode = FillMode.Winding;
    /// <summary>
    /// The data size of the record now being handled; RecordHolds checks every read against it.
    /// </summary>
    private int recordSize;

    public ConvertPictogramToVectorData(bwVectorData vectorData, Metafile metaFile,
        RectangleF destRect, RectangleF srcRect, float rotation, Color color)
    {
        this.vectorData = vectorData;
        this.metaFile = metaFile;
        this.destRect = destRect;
        this.srcRect = srcRect;
        this.rotation = rotation;
        this.color = color;
    }

    public void Convert()
    {
        try
        {
            vectorData.ClearLineStyle();
            vectorData.StartSolidFill(color);

            // The bitmap only gives EnumerateMetafile a Graphics target, and nothing here reads
            // its pixels. The width and height are truncated to int.
            using var bmp = new Bitmap((int)destRect.Width, (int)destRect.Height, PixelFormat.Format32bppArgb);
            using var g2 = Graphics.FromImage(bmp);
            
            g2.TranslateTransform(-destRect.Left, -destRect.Top);
            g2.EnumerateMetafile(metaFile, destRect, srcRect, GraphicsUnit.Pixel,
                MetafileCallback);
            // The fill opened before enumeration is closed once every record has been handled.
            vectorData.EndFill();
        }
        finally
        {
            // This runs even when enumeration throws, so no GraphicsPath outlives the call.
            path?.Dispose();
            path = null;
        }
    }

    private Matrix GetMatrix()
    {
        // Maps logical units to the destination. First comes the viewport-to-window ratio, then
        // the ratio of the destination size to the source size. The destination offset is
        // prepended before the scale so that it lands in destination units. For example, with
        // equal extents, srcRect 0,0,50,50 and destRect 10,10,100,100, sX becomes 2 and a logical
        // x maps to 2x + 10, so 0 goes to 10 and 50 goes to 110.
        var matrix = new Matrix();
        var sX = (float)viewportext.x / windowext.x;
        var sY = (float)viewportext.y / windowext.y;

        matrix.Translate(-srcRect.Left / sX, -srcRect.Top / sY);
        sX *= destRect.Width / srcRect.Width;
        sY *= destRect.Height / srcRect.Height;

        // By scaling then translating, we prevent shearing
        matrix.Scale(sX, sY, MatrixOrder.Append);
        matrix.Translate(destRect.Left / sX, destRect.Top / sY);
        if (rotation != 0)
        {
            // The rotation, in degrees, is appended last and turns about the centre of the
            // destination rectangle.
            matrix.RotateAt(rotation, new PointF((destRect.Left + (destRect.Width / 2)),  (destRect.Top + (destRect.Height / 2))), MatrixOrder.Append);
        }
        return matrix;
    }

    private bool MetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data,
        PlayRecordCallback callbackData)
    {
        // The size is stored before dispatch so the handlers can bound their reads by it.
        recordSize = dataSize;
        // Every branch returns true, so enumeration always continues. Records that only set state
        // the converter ignores, and any type not listed here, are passed over.
        return recordType switch
        {
            EmfPlusRecordType.EmfHeader or
                EmfPlusRecordType.EmfSetWindowOrgEx or
                EmfPlusRecordType.EmfSetViewportOrgEx or
                EmfPlusRecordType.EmfEof or
                EmfPlusRecordType.EmfSetMapMode or
                EmfPlusRecordType.EmfSetBkMode or
                EmfPlusRecordType.EmfSetWorldTransform or
                EmfPlusRecordType.EmfCreateBrushIndirect or
                EmfPlusRecordType.EmfDeleteObject => true,
            EmfPlusRecordType.EmfSetWindowExtEx => SetWindowSize(data),
            EmfPlusRecordType.EmfSetViewportExtEx => SetViewport(data),
            EmfPlusRecordType.EmfSetPolyFillMode => SetPolyFill(data),
            EmfPlusRecordType.EmfSelectObject => SelectObject(),
            EmfPlusRecordType.EmfExtCreatePen => CreatePen(data),
            EmfPlusRecordType.EmfBeginPath => BeginPath(),
            EmfPlusRecordType.EmfMoveToEx => MoveTo(data),
            EmfPlusRecordType.EmfPolyBezierTo16 => HandlePolyBezierTo(data),
            EmfPlusRecordType.EmfPolyPolygon16 => HandlePolyPolygon(data),
            EmfPlusRecordType.EmfPolyPolyline16 => HandlePolyPolyline(data),
            EmfPlusRecordType.EmfLineTo => HandleLineTo(data),
            EmfPlusRecordType.EmfCloseFigure => CloseFigure(),
            EmfPlusRecordType.EmfFillPath => FillPath(),
            EmfPlusRecordType.EmfEndPath => EndPath(),
            _ => HandleUnsupported(recordType),
        };
    }

    /// <summary>
    /// True only for a non-negative byte count no larger than the current record's data size.
    /// Callers compute sizes as long, so their products cannot wrap.
    /// </summary>
    private bool RecordHolds(long byteCount) => byteCount >= 0 && byteCount <= recordSize;

    /// <summary>
    /// Rejects any negative per-polygon count and any total above the declared point count. For
    /// example, counts 3 and 4 fit 7 points but not 6, which keeps the running index into the
    /// copied point array in range.
    /// </summary>
    private static bool CountsFit(int[] counts, long totalPoints)
    {
        long sum = 0;
        foreach (var count in counts)
        {
            if (count < 0)
            {
                return false;
            }
            sum += count;
        }
        return sum <= totalPoints;
    }

    private static bool HandleUnsupported(EmfPlusRecordType recordType)
    {
        return true;
    }

    private bool EndPath()
    {
        inpath = false;
        return true;
    }

    private bool FillPath()
    {
        // The path stays in logical units until it is filled and is transformed only then, so
        // extents set after BeginPath still take effect.
        using var matrix = GetMatrix();
        path!.Transform(matrix);
        vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, path.FillMode);
        return true;
    }

    private bool CloseFigure()
    {
        // Outside a path there is no figure to close, so the record is ignored.
        if (inpath)
        {
            path!.CloseFigure();
        }
        return true;
    }

    private bool HandleLineTo(IntPtr data)
    {
        var line = MarshalOutStructure<EMRLINETO>(data);
        var point = new PointF(line.ptl.X, line.ptl.Y);

        // Inside a path the segment joins the path in logical units; outside a path, both ends are
        // transformed and drawn as a standalone line.
        if (inpath)
        {
            path!.AddLine(lastpt, point);
        }
        else
        {
            var points = new[] { lastpt, point };
            using var matrix = GetMatrix();
            matrix.TransformPoints(points);
            vectorData.DrawLine(points[0], points[1]);
        }
        // In both cases the end point becomes the new current position, still in logical units.
        lastpt = point;
        return true;
    }

    private unsafe bool HandlePolyPolyline(IntPtr data)
    {
        // The record must hold a fixed header, then one 4-byte count per polygon, then one POINTS
        // entry per point. For example, 2 polygons and 7 points need the header plus 8 bytes plus
        // 7 POINTS.
        var headerSize = Marshal.SizeOf<EMRPOLYPOLYGON16>();
        if (!RecordHolds(headerSize) || !RecordHolds(Marshal.SizeOf<EMRPOLYPOLYLINE16>()))
        {
            return true;
        }

        var polyLine = MarshalOutStructure<EMRPOLYPOLYLINE16>(data);

        long polys = polyLine.nPolys;
        long pts = polyLine.cpts;
        if (polys < 0 || pts < 0 || !RecordHolds(headerSize + (polys * 4) + (pts * sizeof(POINTS))))
        {
            return true;
        }

        var aPolysCount = new int[polyLine.nPolys];

        var current = IntPtr.Add(data, headerSize);
        Marshal.Copy(current, aPolysCount, 0, (int)polyLine.nPolys);

        if (!CountsFit(aPolysCount, pts))
        {
            return true;
        }

        // Outside a path the open fill is ended before the polylines are drawn, and it is started
        // again in the finally block.
        if (!inpath)
        {
            vectorData.EndFill();
        }
        // Exceptions from this block are caught and discarded below, so a failing record ends this
        // handler without stopping enumeration.
        try
        {
            var pPoints = new POINTS[polyLine.cpts];
            current = IntPtr.Add(current, (int)polyLine.nPolys * 4);
            var gcHandle = GCHandle.Alloc(pPoints, GCHandleType.Pinned);
            try
            {
                Memory.Copy(current.ToPointer(), gcHandle.AddrOfPinnedObject().ToPointer(), pPoints.Length * sizeof(POINTS));
                var i = 0;
                // Points are consumed in order across polygons. With counts 3 and 4, polygon 0
                // takes points 0 to 2 and polygon 1 takes points 3 to 6.
                for (long j = 0; j < (long)(ulong)polyLine.nPolys; j++)
                {
                    var pointFs = new PointF[aPolysCount[j]];
                    for (var k = 0; k < pointFs.Length; k++)
                    {
                        pointFs[k] = new PointF(pPoints[i].X, pPoints[i].Y);
                        i++;
                    }

                    if (inpath)
                    {
                        // A two-point entry becomes a single line; any other count becomes a
                        // polygon.
                        if (pointFs.Length == 2)
                        {
                            path!.AddLine(pointFs[0], pointFs[1]);
                        }
                        else
                        {
                            path!.AddPolygon(pointFs);
                        }
                    }
                    else
                    {
                        using var matrix = GetMatrix();
                        matrix.TransformPoints(pointFs);
                        if (pointFs.Length == 2)
                        {
                            vectorData.DrawLine(pointFs[0], pointFs[1]);
                        }
                        else
                        {
                            vectorData.DrawPolygon(pointFs);
                        }
                    }
                }
            }
            finally
            {
                if (!inpath)
                {
                    vectorData.StartFill();
                }
                gcHandle.Free();
            }
        }
        catch (Exception)
        {
        }
        return true;
    }

    private unsafe bool HandlePolyPolygon(IntPtr data)
    {
        var headerSize = Marshal.SizeOf<EMRPOLYPOLYGON16>();
        // Uses the same layout checks as HandlePolyPolyline, but here no fill is ended or
        // restarted and exceptions are not caught.
        if (!RecordHolds(headerSize))
        {
            return true;
        }

        var polyGon = MarshalOutStructure<EMRPOLYPOLYGON16>(data);

        long polys = polyGon.nPolys;
        long pts = polyGon.cpts;
        if (polys < 0 || pts < 0 || !RecordHolds(headerSize + (polys * 4) + (pts * sizeof(POINTS))))
        {
            return true;
        }

        var aPolysCount = new int[polyGon.nPolys];

        var current = IntPtr.Add(data, headerSize);
        Marshal.Copy(current, aPolysCount, 0, (int)polyGon.nPolys);

        if (!CountsFit(aPolysCount, pts))
        {
            return true;
        }

        var pPoints = new POINTS[polyGon.cpts];
        current = IntPtr.Add(current, (int)polyGon.nPolys * 4);
        var gcHandle = GCHandle.Alloc(pPoints, GCHandleType.Pinned);
        try
        {
            Memory.Copy(current.ToPointer(), gcHandle.AddrOfPinnedObject().ToPointer(), pPoints.Length * sizeof(POINTS));
            var i = 0;
            for (long j = 0; j < (long)(ulong)polyGon.nPolys; j++)
            {
                var pointFs = new PointF[aPolysCount[j]];
                for (var k = 0; k < pointFs.Length; k++)
                {
                    pointFs[k] = new PointF(pPoints[i].X, pPoints[i].Y);
                    i++;
                }

                if (inpath)
                {
                    if (pointFs.Length == 2)
                    {
                        path!.AddLine(pointFs[0], pointFs[1]);
                    }
                    else
                    {
                        path!.AddPolygon(pointFs);
                    }
                }
                else
                {
                    using var matrix = GetMatrix();
                    matrix.TransformPoints(pointFs);
                    if (pointFs.Length == 2)
                    {
                        vectorData.DrawLine(pointFs[0], pointFs[1]);
                    }
                    else
                    {
                        vectorData.DrawPolygon(pointFs);
                    }
                }
            }
        }
        finally
        {
            gcHandle.Free();
        }
        return true;
    }

    private unsafe bool HandlePolyBezierTo(IntPtr data)
    {
        // The record is a header carrying a point count, followed by that many POINTS entries.
        var headerSize = Marshal.SizeOf<EMRPOLYLINE>();
        if (!RecordHolds(headerSize))
        {
            return true;
        }

        var aPolyLine = MarshalOutStructure<EMRPOLYLINE>(data);

        long pts = aPolyLine.cpts;
        if (pts < 0 || !RecordHolds(headerSize + (pts * sizeof(POINTS))))
        {
            return true;
        }

        var pPoints = new POINTS[aPolyLine.cpts];

        var current = IntPtr.Add(data, headerSize);

        var gcHandle = GCHandle.Alloc(pPoints, GCHandleType.Pinned);
        try
        {
            Memory.Copy(current.ToPointer(), gcHandle.AddrOfPinnedObject().ToPointer(), pPoints.Length * sizeof(POINTS));
            // The current point is prepended as the starting point, so n stored points give n + 1
            // curve points, and lastpt ends on the last stored point.
            var points = new PointF[pPoints.Length + 1];
            points[0] = lastpt;
            for (var i = 1; i < points.Length; i++)
            {
                points[i] = new PointF(pPoints[i - 1].X, pPoints[i - 1].Y);
                lastpt = points[i];
            }

            if (inpath)
            {
                path!.AddBeziers(points);
            }
            else
            {
                using var matrix = GetMatrix();
                matrix.TransformPoints(points);

                vectorData.DrawCurve(points);
            }

            // When the curve ends where it started, the path's current figure is closed; outside a
            // path this happens only if a path object is still held.
            if (points[0] == points[^1])
            {
                path?.CloseFigure();
            }
        }
        finally
        {
            gcHandle.Free();
        }
        return true;
    }

    private bool MoveTo(IntPtr data)
    {
        var move = MarshalOutStructure<EMRMOVETO>(data);
        lastpt = new PointF(move.ptl.X, move.ptl.Y);
        return true;
    }

    private bool BeginPath()
    {
        // If a previous path is still held when a new one begins, it is ended on the vector data
        // and released first.
        if (path is not null)
        {
            vectorData.EndPath();
            path.Dispose();
            path = null;
        }
        // The path takes the fill mode in force at this moment; later SetPolyFillMode records do
        // not change it.
        path = new GraphicsPath(fillMode);
        inpath = true;
        return true;
    }

    private bool CreatePen(IntPtr data)
    {
        var pen = MarshalOutStructure<EMREXTCREATEPEN>(data);
        // A zero-width pen removes the line style. Any other width is used, as an integer, with
        // the fill color.
        if (pen.elp.elpWidth == 0)
        {
            vectorData.ClearLineStyle();
        }
        else
        {
            vectorData.SetLineStyle((int)pen.elp.elpWidth, color, eLineCapType.flat, eLineJoinType.round, eLineScaleMode.none);
        }

        return true;
    }

    private static bool SelectObject() => true;

    private bool SetPolyFill(IntPtr data)
    {
        var poly = MarshalOutStructure<EMRSETPOLYFILLMODE>(data);
        // Mode 1 selects Alternate and mode 2 selects Winding; any other value keeps the previous
        // mode.
        switch (poly.iMode)
        {
            case 1:
                fillMode = FillMode.Alternate;
                break;
            case 2:
                fillMode = FillMode.Winding;
                break;
        }

        return true;
    }

    private bool SetViewport(IntPtr data)
    {
        var view = MarshalOutStructure<EMRSETVIEWPORTEXTEX>(data);
        viewportext = view.szlExtent;
        return true;
    }

    private bool SetWindowSize(IntPtr data)
    {
        var window = MarshalOutStructure<EMRSETWINDOWEXTEX>(data);
        windowext = window.szlExtent;
        return true;
    }

    /// <summary>
    /// Fills a newly created TStruct from the unmanaged record at data, using
    /// Marshal.PtrToStructure.
    /// </summary>
    private static TStruct MarshalOutStructure<TStruct>(IntPtr data) where TStruct : new()
    {
        var array = new TStruct();
        Marshal.PtrToStructure(data, array);
        return array;
    }
}
