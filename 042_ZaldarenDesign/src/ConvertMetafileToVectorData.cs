/*
 * Converts a GDI+ metafile into drawing calls on a bwVectorData target by replaying it as an
 * EMF-only metafile and walking its records one by one. Convert draws the source into an
 * intermediate EMF and then enumerates it, so MetafileCallback runs once per record, in record
 * order. The callback carries state from record to record: the world transform, window and
 * viewport extents, the current pen position, an open GraphicsPath with its collecting flag, and a
 * table of created brushes and pens. Points drawn directly go through GetMatrix at once, while
 * points collected into a path are transformed only when a fill or stroke record draws the path. A
 * record that is not handled, or whose size does not fit its data, clears success; later records
 * are then skipped and Convert returns false.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design
{
    internal sealed class ConvertMetafileToVectorData
    {
        /// <summary>
        /// Target that receives every fill, line style and shape produced from the records.
        /// </summary>
        private readonly bwVectorData _vectordata;
        private readonly Metafile _metafile;
        private readonly RectangleF _srcrect = RectangleF.Empty;
        private readonly RectangleF _destrect = RectangleF.Empty;
        /// <summary>
        /// Starts true and is cleared by an unsupported or malformed record; once false, the
        /// callback skips all later records.
        /// </summary>
        private bool success = true;
        /// <summary>
        /// Set by the first callback, so it stays false when enumeration yields no records at all.
        /// </summary>
        private bool found;
        /// <summary>
        /// Current position in untransformed record coordinates, set by MoveToEx, LineTo and every
        /// poly record; PolylineTo16 and PolyBezierTo16 start from it.
        /// </summary>
        private PointF lastpt = PointF.Empty;
        /// <summary>
        /// Fill color used when the DC_BRUSH stock object is selected.
        /// </summary>
        private Color dccolor = Color.White;
        /// <summary>
        /// Window and viewport extents start at 1 by 1, so GetMatrix gets a ratio of 1 until extent
        /// records arrive.
        /// </summary>
        private SIZEL windowext = new SIZEL(1, 1);
        private SIZEL viewportext = new SIZEL(1, 1);
        /// <summary>
        /// World transform from SetWorldTransform and ModifyWorldTransform records; GetMatrix
        /// applies it last.
        /// </summary>
        private Matrix matrix = new Matrix();
        /// <summary>
        /// Null until the first BeginPath record; later BeginPath records replace it.
        /// </summary>
        private GraphicsPath path;
        /// <summary>
        /// True between BeginPath and EndPath, while drawing records append raw coordinates to path
        /// instead of drawing.
        /// </summary>
        private bool inpath;
        /// <summary>
        /// Brushes (LOGBRUSH) and pens (EXTLOGPEN) keyed by the handle index from their create
        /// records; a later create with the same index overwrites the entry.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<uint, Object> objects = new System.Collections.Generic.Dictionary<uint, object>();
        /// <summary>
        /// Only stores its arguments; srcRect selects the part of metaFile to convert and destRect
        /// is where it lands, and nothing happens until Convert runs.
        /// </summary>
        public ConvertMetafileToVectorData(bwVectorData vectorData, Metafile metaFile, RectangleF destRect, RectangleF srcRect)
        {
            this._vectordata = vectorData;
            this._metafile = metaFile;
            this._destrect = destRect;
            this._srcrect = srcRect;
        }

        /// <summary>
        /// Returns true only when at least one record was enumerated and no record failed.
        /// </summary>
        public bool Convert()
        {
            // Sets the target's defaults before any record produces fill or line calls.
            _vectordata.SetDefaultShapeHot();
            _vectordata.DisablePixelHinting();

            // We need to create an EMF since they are the only metafiles with enumeration support
            using (var dc = new DeviceContext())
            {
                var orgMetafile = this._metafile;
                // Intermediate EMF recorded against the device context's HDC; drawing the source
                // into it turns any metafile into plain EMF records.
                using (var decMetafile = new Metafile(dc.Hdc, EmfType.EmfOnly)) // has no meaning really since its just intermediate
                {
                    using (var g = Graphics.FromImage(decMetafile))
                    {
                        // Records the source cropped to _srcrect and placed at _destrect into the
                        // intermediate metafile.
                        g.DrawImage(orgMetafile, _destrect, _srcrect, GraphicsUnit.Pixel);
                    }
                    using (var mf = new EnhMetafile())
                    {
                        // The second metafile only gives a Graphics to enumerate against; its
                        // contents are never read.
                        using (var g = Graphics.FromImage(mf.Metafile))
                        {
                            // Offsets drawing by the destination's top-left corner, so the
                            // enumeration is positioned at the origin.
                            g.TranslateTransform(-_destrect.Left, -_destrect.Top);
                            // Runs MetafileCallback for each record of the intermediate metafile,
                            // in order, before returning.
                            g.EnumerateMetafile(decMetafile, _destrect, _srcrect, GraphicsUnit.Pixel, MetafileCallback);
                        }
                    }
                }
            }

            // Closes whatever fill was left open by the last brush selection or by the polyline
            // and stroke handlers.
            _vectordata.EndFill();

            return success && found;
        }

        /// <summary>
        /// Builds a fresh matrix from the extents, both rectangles and the world transform; callers
        /// dispose it. Matrix.Translate without an order prepends, so a point is shifted by the
        /// last translation, then by the first, then scaled, then mapped by the world transform.
        /// Example: viewport 200 and window 100 give ratio 2; source width 200 at left 10 and
        /// destination width 400 at left 20 turn it into 4; x=10 becomes 10+5-5=10, then 40.
        /// </summary>
        private Matrix GetMatrix()
        {
            var matrix = new Matrix();

            // Viewport-to-window ratio, computed in float so 3/2 gives 1.5 rather than 1.
            var xRatio = (float)viewportext.x / windowext.x;
            var yRatio = (float)viewportext.y / windowext.y;
            matrix.Translate(-_srcrect.Left / xRatio, -_srcrect.Top / yRatio);

            // The ratios are scaled further by destination size over source size, so the final
            // scale covers both mappings.
            xRatio *= _destrect.Width / _srcrect.Width;
            yRatio *= _destrect.Height / _srcrect.Height;

            matrix.Scale(xRatio, yRatio, MatrixOrder.Append);

            matrix.Translate(_destrect.Left / xRatio, _destrect.Top / yRatio);

            // Appends the world transform only when it is not identity, saving the multiply in the
            // common case.
            if (!this.matrix.IsIdentity)
            {
                matrix.Multiply(this.matrix, MatrixOrder.Append);
            }

            return matrix;
        }

        /// <summary>
        /// True when count items of itemSize bytes fit in the record after its header. Uses long
        /// arithmetic, so a huge count cannot overflow into a small product, and it rejects a
        /// negative count or a header larger than the record. Example: dataSize 40, header 28,
        /// count 3, itemSize 4 gives 12 ≤ 12, so true; count 4 gives false.
        /// </summary>
        private static bool RecordHolds(int dataSize, int headerSize, long count, int itemSize)
        {
            return count >= 0 && headerSize <= dataSize && count * itemSize <= (long)dataSize - headerSize;
        }

        /// <summary>
        /// True when no count is negative and the counts sum to at most total, so walking every
        /// sub-polygon stays inside the point array. Example: {3,4} with total 7 passes, {3,5}
        /// fails; an empty array sums to 0 and passes.
        /// </summary>
        private static bool CountsFit(int[] counts, long total)
        {
            long sum = 0;
            foreach (var c in counts)
            {
                if (c < 0)
                {
                    return false;
                }
                sum += c;
            }
            return sum <= total;
        }

        /// <summary>
        /// Handles one enumerated record and returns true on every path, so enumeration always
        /// continues; failure is reported through success instead. Each record is read by copying
        /// its bytes from data into a record class, and variable-length point lists that follow the
        /// header are copied separately.
        /// </summary>
        private unsafe bool MetafileCallback(
            EmfPlusRecordType recordType,
            int flags,
            int dataSize,
            IntPtr data,
            PlayRecordCallback callbackData)
        {
            // Set before the failure check, so records skipped after a failure still count as
            // found.
            found = true;

            if (success == false)
            {
                return true;
            }

            #region Ignored

            // The records below have no effect on the output and are accepted without any change
            // to state.
            if (recordType == EmfPlusRecordType.Header)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfHeader)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfGdiComment)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetMapMode)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSaveDC)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfRestoreDC)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetMetaRgn)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetMiterLimit)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetIcmMode)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetROP2)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetStretchBltMode)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetTextAlign)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetBrushOrgEx)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfExtCreateFontIndirect)
            {
                return true;
            }

            #endregion

            // Replaces the current world transform with the one carried in the record.
            if (recordType == EmfPlusRecordType.EmfSetWorldTransform)
            {
                var emr = new EMRMODIFYWORLDTRANSFORM();
                Marshal.PtrToStructure(data, emr);
                matrix = emr.xform.ToMatrix();
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfModifyWorldTransform)
            {
                var emr = new EMRMODIFYWORLDTRANSFORM();
                Marshal.PtrToStructure(data, emr);

                // LEFTMULTIPLY prepends and RIGHTMULTIPLY appends the record's transform. SET
                // replaces the current matrix with it, and any other mode resets it to identity.
                switch (emr.iMode)
                {
                    case MWT.LEFTMULTIPLY:
                        matrix.Multiply(emr.xform.ToMatrix(), MatrixOrder.Prepend);
                        break;
                    case MWT.RIGHTMULTIPLY:
                        matrix.Multiply(emr.xform.ToMatrix(), MatrixOrder.Append);
                        break;
                    case MWT.SET:
                        matrix = emr.xform.ToMatrix();
                        break;

                    default:
                        matrix.Reset();
                        break;
                }

                return true;
            }


            if (recordType == EmfPlusRecordType.EmfSetBkMode)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetTextColor)
            {
                return true;
            }

            // The window extent feeds GetMatrix's ratio; window and viewport origins are ignored
            // because GetMatrix uses only the extents.
            if (recordType == EmfPlusRecordType.EmfSetWindowExtEx)
            {
                EMRSETWINDOWEXTEX emr = new EMRSETWINDOWEXTEX();
                Marshal.PtrToStructure(data, emr);

                windowext = emr.szlExtent;

                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetWindowOrgEx)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetViewportExtEx)
            {
                EMRSETVIEWPORTEXTEX emr = new EMRSETVIEWPORTEXTEX();
                Marshal.PtrToStructure(data, emr);

                viewportext = emr.szlExtent;

                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetViewportOrgEx)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetPolyFillMode)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetLayout)
            {
                return true;
            }

            if (recordType == EmfPlusRecordType.EmfSetBkColor)
            {
                return true;
            }

            // Selecting an object switches the target's fill or line style; the object either
            // comes from the stock set or from the handle table.
            if (recordType == EmfPlusRecordType.EmfSelectObject)
            {
                EMRSELECTOBJECT emr = new EMRSELECTOBJECT();
                Marshal.PtrToStructure(data, emr);

                // A set high bit marks a stock object; the remaining 31 bits give its index, and
                // stock indexes not listed below leave the state as it is.
                if ((emr.ihObject & 0x80000000) > 0)
                {
                    //Stock brush
                    var idx = emr.ihObject & 0x7FFFFFFF;
                    switch (idx)
                    {
                        case StockObjects.WHITE_BRUSH:
                            _vectordata.StartSolidFill(Color.White);
                            break;
                        case StockObjects.BLACK_BRUSH:
                            _vectordata.StartSolidFill(Color.Black);
                            break;
                        case StockObjects.LTGRAY_BRUSH:
                            _vectordata.StartSolidFill(Color.LightGray);
                            break;
                        case StockObjects.DKGRAY_BRUSH:
                            _vectordata.StartSolidFill(Color.DarkGray);
                            break;

                        case StockObjects.NULL_BRUSH:
                            _vectordata.EndFill();
                            break;

                        case StockObjects.NULL_PEN:
                            _vectordata.ClearLineStyle();
                            break;
                        case StockObjects.WHITE_PEN:
                            _vectordata.SetLineStyle(1, Color.White, eLineCapType.round, eLineJoinType.miter, eLineScaleMode.none);
                            break;
                        case StockObjects.BLACK_PEN:
                            _vectordata.SetLineStyle(1, Color.Black, eLineCapType.round, eLineJoinType.miter, eLineScaleMode.none);
                            break;

                        case StockObjects.DC_BRUSH:
                            _vectordata.StartSolidFill(dccolor);
                            break;
                    }

                    return true;
                }

                // Handles that were never stored here, such as fonts, are not in the table and are
                // ignored.
                if (objects.ContainsKey(emr.ihObject))
                {
                    var obj = objects[emr.ihObject];
                    // Only the brush color is used, converted from its Win32 COLORREF form.
                    if (obj is LOGBRUSH)
                    {
                        var brush = (LOGBRUSH)obj;
                        _vectordata.StartSolidFill(ColorTranslator.FromWin32((int)brush.lbColor));
                    }
                    else if (obj is EXTLOGPEN)
                    {
                        var pen = (EXTLOGPEN)obj;

                        // With no end-cap bits set the cap stays round; flat is tested before
                        // square, so the first match wins.
                        eLineCapType odlineCapStyle = eLineCapType.round;
                        if ((pen.elpPenStyle & (UInt32)PenStyles.PS_ENDCAP_FLAT) > 0)
                        {
                            odlineCapStyle = eLineCapType.flat;
                        }
                        else if ((pen.elpPenStyle & (UInt32)PenStyles.PS_ENDCAP_SQUARE) > 0)
                        {
                            odlineCapStyle = eLineCapType.square;
                        }

                        // With no join bits set the join stays round; bevel is tested before
                        // miter.
                        eLineJoinType odjoinStyle = eLineJoinType.round;
                        if ((pen.elpPenStyle & (UInt32)PenStyles.PS_JOIN_BEVEL) > 0)
                        {
                            odjoinStyle = eLineJoinType.bevel;
                        }
                        else if ((pen.elpPenStyle & (UInt32)PenStyles.PS_JOIN_MITER) > 0)
                        {
                            odjoinStyle = eLineJoinType.miter;
                        }

                        int odwidth = (int)pen.elpWidth;
                        // The width is mapped as the point (w, w) through the full matrix and the
                        // resulting X is kept, truncated to an integer. Example: with a pure scale
                        // of 2 and no translation, width 3 becomes 6.
                        if ((pen.elpPenStyle & (UInt32)PenStyles.PS_GEOMETRIC) > 0)
                        {
                            //geometric lines are affected by the world transform, ROUGH
                            var pts = new Point[] { new Point(odwidth, odwidth) };
                            using (var tmpMatrix = GetMatrix())
                            {
                                tmpMatrix.TransformPoints(pts);
                            }
                            odwidth = pts[0].X;
                        }
                        _vectordata.SetLineStyle(odwidth, ColorTranslator.FromWin32((int)pen.lbColor), odlineCapStyle, odjoinStyle, eLineScaleMode.none);
                    }
                }

                return true;
            }

            // Stores the brush under its handle index so a later SelectObject can find it.
            if (recordType == EmfPlusRecordType.EmfCreateBrushIndirect)
            {
                var emr = new EMRCREATEBRUSHINDIRECT();
                Marshal.PtrToStructure(data, emr);
                objects[emr.ihBrush] = emr.lb;
                return true;
            }

            // Stores the pen's EXTLOGPEN under its handle index for later selection.
            if (recordType == EmfPlusRecordType.EmfExtCreatePen)
            {
                var emr = new EMREXTCREATEPEN();
                Marshal.PtrToStructure(data, emr);
                objects[emr.ihPen] = emr.elp;
                return true;
            }

            // Ends the target's previous path when one exists, then starts collecting into a new
            // path.
            if (recordType == EmfPlusRecordType.EmfBeginPath)
            {
                if (path != null)
                {
                    _vectordata.EndPath();
                }
                path = new GraphicsPath();
                inpath = true;
            }
            else if (recordType == EmfPlusRecordType.EmfStretchDIBits)
            {
                success = false;
                return true;
            }
            else if (recordType == EmfPlusRecordType.EmfMoveToEx)
            {
                var emr = new EMRMOVETO();
                Marshal.PtrToStructure(data, emr);

                lastpt = new PointF(emr.ptl.X, emr.ptl.Y);
            }
            else if (recordType == EmfPlusRecordType.EmfLineTo)
            {
                var emr = new EMRLINETO();
                Marshal.PtrToStructure(data, emr);
                var pt = new PointF(emr.ptl.X, emr.ptl.Y);
                if (inpath)
                {
                    path.AddLine(lastpt, pt);
                }
                else
                {
                    var pts = new[] { lastpt, pt };
                    using (var tmpMatrix = GetMatrix())
                    {
                        tmpMatrix.TransformPoints(pts);
                    }

                    _vectordata.DrawLine(pts[0], pts[1]);
                }

                lastpt = pt;
            }
            else if (recordType == EmfPlusRecordType.EmfPolygon16)
            {
                // The 16-bit point list follows the fixed header directly; the count is validated
                // against dataSize before any array is sized from it.
                var emr = new EMRPOLYGON16();
                Marshal.PtrToStructure(data, emr);
                if (!RecordHolds(dataSize, Marshal.SizeOf(emr), emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }
                var pts = new POINTS[emr.cpts];
                var ptr = data + Marshal.SizeOf(emr);
                // The array is pinned so the raw byte copy has a fixed address; the finally block
                // always releases the pin.
                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));

                    // Widens each 16-bit point to float; lastpt ends up at the final vertex.
                    var cpts = new PointF[pts.Length];
                    for (int i = 0; i < cpts.Length; i++)
                    {
                        cpts[i] = new PointF(pts[i].X, pts[i].Y);
                        lastpt = cpts[i];
                    }

                    if (inpath)
                    {
                        path.AddPolygon(cpts);
                        // The figure is closed only when the first and last vertices coincide.
                        if (cpts[0] == cpts[pts.Length - 1])
                        {
                            path.CloseFigure();
                        }
                    }
                    else
                    {
                        using (var tmpMatrix = GetMatrix())
                        {
                            tmpMatrix.TransformPoints(cpts);
                        }
                        _vectordata.DrawPolygon(cpts);
                    }
                }
                finally
                {
                    hpts.Free();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfPolyBezierTo16)
            {
                // Reads the header with the EMRPOLYLINE layout, a count followed by 16-bit points.
                var emr = new EMRPOLYLINE();
                Marshal.PtrToStructure(data, emr);
                if (!RecordHolds(dataSize, Marshal.SizeOf(emr), emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }
                var pts = new POINTS[emr.cpts];
                var ptr = data + Marshal.SizeOf(emr);
                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));
                    // The current position is put in front as the start of the first Bezier
                    // segment. Example: a record with 3 points becomes 4 points, one cubic segment
                    // starting from lastpt.
                    var cpts = new PointF[pts.Length + 1];
                    cpts[0] = lastpt;
                    for (int i = 1; i < cpts.Length; i++)
                    {
                        cpts[i] = new PointF(pts[i - 1].X, pts[i - 1].Y);
                        lastpt = cpts[i];
                    }

                    if (inpath)
                    {
                        path.AddBeziers(cpts);
                        if (cpts[0] == cpts[cpts.Length - 1])
                        {
                            path.CloseFigure();
                        }
                    }
                    else
                    {
                        using (var tmpMatrix = GetMatrix())
                        {
                            tmpMatrix.TransformPoints(cpts);
                        }
                        _vectordata.DrawCurve(cpts, 1.0f);
                    }
                }
                finally
                {
                    hpts.Free();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfPolyBezier16)
            {
                // Unlike PolyBezierTo16, the start point is inside the record, so nothing is put
                // in front; 4 points make one segment.
                var emr = new EMRPOLYLINE();
                Marshal.PtrToStructure(data, emr);
                if (!RecordHolds(dataSize, Marshal.SizeOf(emr), emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }
                var pts = new POINTS[emr.cpts];
                var ptr = data + Marshal.SizeOf(emr);
                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));
                    var cpts = new PointF[pts.Length];
                    for (int i = 0; i < cpts.Length; i++)
                    {
                        cpts[i] = new PointF(pts[i].X, pts[i].Y);
                        lastpt = cpts[i];
                    }

                    if (inpath)
                    {
                        path.AddBeziers(cpts);
                        if (cpts[0] == cpts[pts.Length - 1])
                        {
                            path.CloseFigure();
                        }
                    }
                    else
                    {
                        using (var tmpMatrix = GetMatrix())
                        {
                            tmpMatrix.TransformPoints(cpts);
                        }
                        _vectordata.DrawCurve(cpts, 1.0f);
                    }
                }
                finally
                {
                    hpts.Free();
                }
            }

            else if (recordType == EmfPlusRecordType.EmfPolyPolygon16)
            {
                // The record is a header, then nPolys 32-bit per-polygon counts, then cpts 16-bit
                // points. The first check fits the counts after the header; the second fits the
                // points after the counts. Example: counts {3,4} and cpts 7 need 8 bytes for
                // counts and 28 for points.
                var emr = new EMRPOLYPOLYGON16();
                Marshal.PtrToStructure(data, emr);

                if (!RecordHolds(dataSize, Marshal.SizeOf(emr), emr.nPolys, 4) ||
                    !RecordHolds(dataSize, Marshal.SizeOf(emr) + (int)emr.nPolys * 4, emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }

                int[] pcount = new int[emr.nPolys];

                var ptr = data + Marshal.SizeOf(emr);
                Marshal.Copy(ptr, pcount, 0, (int)emr.nPolys);

                // Rejects negative or oversized counts before the loop indexes into pts.
                if (!CountsFit(pcount, emr.cpts))
                {
                    success = false;
                    return true;
                }

                var pts = new POINTS[emr.cpts];
                // Skips past the count array to reach the first point.
                ptr += ((int)(emr.nPolys) * 4);

                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));

                    // Running index into pts across all sub-polygons; CountsFit keeps it below
                    // cpts.
                    int tmp = 0;

                    for (int i = 0; i < emr.nPolys; i++)
                    {
                        var cpts = new PointF[pcount[i]];
                        for (int j = 0; j < cpts.Length; j++)
                        {
                            cpts[j] = new PointF(pts[tmp].X, pts[tmp].Y);
                            lastpt = cpts[j];
                            tmp++;
                        }
                        if (inpath)
                        {
                            path.AddPolygon(cpts);
                            if (cpts[0] == cpts[cpts.Length - 1])
                            {
                                path.CloseFigure();
                            }
                        }
                        else
                        {
                            using (var tmpMatrix = GetMatrix())
                            {
                                tmpMatrix.TransformPoints(cpts);
                            }

                            // only take fill color
                            _vectordata.DrawPolygon(cpts);
                        }
                    }

                }
                finally
                {
                    hpts.Free();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfPolyPolyline16)
            {
                // Uses the same count-then-points layout as PolyPolygon16, with the offsets taken
                // from the size of EMRPOLYPOLYGON16.
                var emr = new EMRPOLYPOLYLINE16();
                Marshal.PtrToStructure(data, emr);

                if (!RecordHolds(dataSize, Marshal.SizeOf<EMRPOLYPOLYGON16>(), emr.nPolys, 4) ||
                    !RecordHolds(dataSize, Marshal.SizeOf<EMRPOLYPOLYGON16>() + (int)emr.nPolys * 4, emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }

                int[] pcount = new int[emr.nPolys];

                var ptr = data + Marshal.SizeOf<EMRPOLYPOLYGON16>();
                Marshal.Copy(ptr, pcount, 0, (int)emr.nPolys);

                if (!CountsFit(pcount, emr.cpts))
                {
                    success = false;
                    return true;
                }

                // Outside a path the fill is ended, so the polylines are drawn through DrawPolygon
                // without the current fill.
                if (!inpath)
                {
                    _vectordata.EndFill();
                }

                var pts = new POINTS[emr.cpts];
                ptr += ((int)(emr.nPolys) * 4);

                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));

                    int tmp = 0;

                    for (int i = 0; i < emr.nPolys; i++)
                    {
                        var cpts = new PointF[pcount[i]];
                        for (int j = 0; j < cpts.Length; j++)
                        {
                            cpts[j] = new PointF(pts[tmp].X, pts[tmp].Y);
                            lastpt = cpts[j];
                            tmp++;
                        }
                        if (inpath)
                        {
                            path.AddPolygon(cpts);
                            if (cpts[0] == cpts[cpts.Length - 1])
                            {
                                path.CloseFigure();
                            }
                        }
                        else
                        {
                            using (var tmpMatrix = GetMatrix())
                            {
                                tmpMatrix.TransformPoints(cpts);
                            }

                            // only take fill color
                            _vectordata.DrawPolygon(cpts);
                        }
                    }

                }
                finally
                {
                    // Runs even when copying or drawing throws, so a fill ended above is always
                    // reopened.
                    if (!inpath)
                    {
                        // currently we don't support polyline fill colors, but we fake it by grouping them with the polygons
                        _vectordata.StartFill();
                    }
                    hpts.Free();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfPolylineTo16)
            {
                // Like PolyBezierTo16, the current position is put in front. Example: 2 record
                // points give 3 points and two line segments from lastpt.
                var emr = new EMRPOLYLINE();
                Marshal.PtrToStructure(data, emr);
                if (!RecordHolds(dataSize, Marshal.SizeOf(emr), emr.cpts, sizeof(POINTS)))
                {
                    success = false;
                    return true;
                }
                var pts = new POINTS[emr.cpts];
                var ptr = data + Marshal.SizeOf(emr);
                var hpts = GCHandle.Alloc(pts, GCHandleType.Pinned);
                try
                {
                    Memory.Copy((void*)ptr, (void*)hpts.AddrOfPinnedObject(), pts.Length * sizeof(POINTS));
                    var cpts = new PointF[pts.Length + 1];
                    cpts[0] = lastpt;
                    for (int i = 1; i < cpts.Length; i++)
                    {
                        cpts[i] = new PointF(pts[i - 1].X, pts[i - 1].Y);
                        lastpt = cpts[i];
                    }

                    if (inpath)
                    {
                        path.AddLines(cpts);
                        if (cpts[0] == cpts[cpts.Length - 1])
                        {
                            path.CloseFigure();
                        }
                    }
                    else
                    {
                        using (var tmpMatrix = GetMatrix())
                        {
                            tmpMatrix.TransformPoints(cpts);
                        }
                        _vectordata.DrawLines(cpts);
                    }
                }
                finally
                {
                    hpts.Free();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfCloseFigure)
            {
                // Closing a figure only matters while collecting a path; outside one the record is
                // accepted with no effect.
                if (inpath)
                {
                    path.CloseFigure();
                }
            }
            else if (recordType == EmfPlusRecordType.EmfStrokeAndFillPath)
            {
                // The path is transformed in place with the matrix in effect when this record
                // arrives, then sent with its bounds, points and point types.
                using (var tmpMatrix = GetMatrix())
                {
                    path.Transform(tmpMatrix);
                }
                _vectordata.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
            }
            else if (recordType == EmfPlusRecordType.EmfFillPath)
            {
                using (var tmpMatrix = GetMatrix())
                {
                    path.Transform(tmpMatrix);
                }
                // The line style is cleared so only the fill is drawn, then restored to the
                // target's default afterwards.
                _vectordata.ClearLineStyle();
                _vectordata.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                _vectordata.SetLineStyle();
            }
            else if (recordType == EmfPlusRecordType.EmfStrokePath)
            {
                using (var tmpMatrix = GetMatrix())
                {
                    path.Transform(tmpMatrix);
                }
                // Ends the target's open path before drawing and reopens a fill afterwards, so the
                // stroke is drawn on its own.
                _vectordata.EndPath();
                _vectordata.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types, null);
                _vectordata.StartFill();
            }

            else if (recordType == EmfPlusRecordType.EmfDeleteObject)
            {
                // Handle table entries stay in place; a later create with the same index replaces
                // them.
                return true;
            }

            else if (recordType == EmfPlusRecordType.EmfEof)
            {
                return true;
            }

            else if (recordType == EmfPlusRecordType.EmfEndPath)
            {
                // Stops collecting, but keeps path so the fill and stroke records that follow can
                // draw it.
                inpath = false;
            }

            else
            {
                success = false; // stop reading
            }

            return true;
        }
    }
}
