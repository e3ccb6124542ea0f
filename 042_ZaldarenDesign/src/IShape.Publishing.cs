/*
 * Turns a shape into player stage objects and writes its drawing into published output files.
 * GetStageObject builds a wrapper through CreateStageObjectWrapper, which runs Export under a GDI
 * lock. Export goes through ExportCore to ExportState, once for each state, or once for the shape
 * itself when it has no states. ExportState first tries the service cache, restoring the hot file,
 * the PNG, the bounds and the stage object offsets from it. On a miss or an incomplete hit it
 * renders two hot-zone metafiles, writes a PNG with HTML5 data in HTML5 mode, and caches the
 * result. GetStageObject then publishes triggers, attaches the data instance and may wrap the
 * object in a state group; the file also times hide actions and decides whether a shape can be
 * exported as vectors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design;

public abstract partial class Shape
{
    protected virtual bool CanDefineHotZone => true;

    /// <summary>
    /// Cross-joins every motion path in this shape's animations with every trigger. It keeps only
    /// the enabled pairs whose trigger moves this shape, targets that same path and fires on the
    /// given string event. The result is empty when there are no motion paths or no triggers.
    /// </summary>
    private IEnumerable<KeyValuePair<ITriggerBase, IMotionPath>> GetMotionPathTriggers(string triggerEvent)
    {
        return from a in this.Animations.MotionPaths.SelectMany((_) => Triggers, (motionPath, trigger) => new { motionPath, trigger })
               where a.trigger.Data.MoveShapeGuid == Guid && a.trigger.Data.MotionPathGuid == a.motionPath.Guid && a.trigger.Data.OnStringEvent == triggerEvent && a.trigger.Data.Enabled
               select new KeyValuePair<ITriggerBase, IMotionPath>(a.trigger, a.motionPath);
    }

    /// <summary>
    /// One matching trigger is enough; when there is none, AnimationId keeps the value it already
    /// has.
    /// </summary>
    public void AddHideMotionPaths(bwActHide hideAction)
    {
        // If a motion path is triggered by OnEnd, tell the hide action to play the exit animation.
        if (GetMotionPathTriggers("OnEnd").Any())
        {
            hideAction.AnimationId = "Exit";
        }
    }

    /// <summary>
    /// Places the hide action at the shape's end time and returns the timeline event. When the
    /// shape has an exit animation, the hide starts early by the exit duration so the exit finishes
    /// at the end time. For example, EndTime 5s with ExitDuration 500ms gives 4500.
    /// </summary>
    private bwEvtTimeline AddHideAction(IPlayerService service, IPlayerTimeline timeLine, ShapeTimingCalculator shapeTiming, bwStageObject stageObject, ILanguage? singleLanguage = null)
    {
        // The action is keyed by the shape's key relative to this timeline, and AddHideMotionPaths
        // may then replace its animation id.
        bwActHide hide = PlayerUtils.GetHideAction(this.Slide.GetRelativeKey(this, timeLine), ExitAnimationId);
        AddHideMotionPaths(hide);

        // Each language is published to its own folder, so that language's own timing replaces the
        // shared one before any time is computed.
        if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
        {
            shapeTiming = shapeTiming.GetTimingForLanguage(service.PublishSettings.Language);
        }

        TimeSpan hideTime = shapeTiming.EndTime;
        int time = this.HasExitAnimation ? (int)(hideTime - shapeTiming.ExitDuration).TotalMilliseconds : (int)hideTime.TotalMilliseconds;

        // Stays null unless a single language is given or languages are combined; the timeline
        // then gets only the base time.
        Dictionary<ILanguage, int>? variantTimings = null;

        if (singleLanguage is not null)
        {
            variantTimings = new Dictionary<ILanguage, int> { { singleLanguage, time } };
        }
        else if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            // Each language variant uses the same formula on its own EndTime and ExitDuration; the
            // result is null when there are no variants.
            variantTimings = shapeTiming.Variants?.ToDictionary(variant => variant.Key, variant => this.HasExitAnimation ? (int)(variant.Value.EndTime - variant.Value.ExitDuration).TotalMilliseconds : (int)variant.Value.EndTime.TotalMilliseconds);
        }

        return timeLine.AddAction(time, hide, variantTimings);
    }

    /// <summary>
    /// A shape that is hidden in this state is still exported if its root has triggers, if the root
    /// slide counts it as clickable, or if it takes part in a drag. Otherwise ExportState writes no
    /// files and adds no cache entry for the state.
    /// </summary>
    protected virtual bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
    {
        return shapeState.Appearance.Visible || RootShape.HasTriggers || Slide.RootSlide.IsClickableShape(this) || RootShape.IsPartOfDragOperation(stageObject);
    }

    /// <summary>
    /// Returns false at the first feature that needs raster output: soft edges, radial or path
    /// gradient lines or fills, dashed or compound lines, arrows, or any state whose default shape
    /// is not vectored. When all of these pass, the slide has the final say; without a slide the
    /// result is true.
    /// </summary>
    public virtual bool IsVectored
    {
        get
        {
            if (Appearance.SoftEdgeType != SoftEdgeType.None)
            {
                return false; // vectored shapes cannot have soft dges, they are either vectored or png.
            }

            if (Appearance.LineType == LineType.Gradient)
            {
                if (Appearance.GradientLine.Type == GradientType.Path || Appearance.GradientLine.Type == GradientType.Radial)
                {
                    return false; // Vectored shapes cannot export radial or path gradient lines. we must export
                    // as png with a backing.
                }
            }

            if (Appearance.FillType == FillType.Gradient)
            {
                if (Appearance.GradientFill.Type == GradientType.Path || Appearance.GradientFill.Type == GradientType.Radial)
                {
                    return false;
                }
            }

            if ((Appearance.LineType != LineType.None)
                && (Appearance.LineStyle.LineDashType != DashType.Solid || Appearance.LineStyle.LineCompoundType != CompoundType.Simple))
            {
                return false;
            }

            if (Appearance.LineType != LineType.None && (Appearance.LineStyle.ArrowBeginType != ArrowType.None || Appearance.LineStyle.ArrowEndType != ArrowType.None))
            {
                return false;
            }

            // The check recurses into each state's default shape; states without a default shape
            // are ignored.
            if (HasStates)
            {
                foreach (Design.IShapeState state in States)
                {
                    IShape? child = state.DefaultShape;

                    if (child is not null)
                    {
                        if (!child.IsVectored)
                        {
                            return false;
                        }
                    }
                }
            }

            if (Slide is not null)
            {
                return Slide.IsVectorShape(this, true);
            }

            return true;
        }
    }

    /// <summary>
    /// Unlike IsVectored, this checks the given state's appearance and runs every test without
    /// returning early; any failed test makes the result false. Reflection and soft edges count
    /// only when the shape supports that effect.
    /// </summary>
    protected virtual bool EmfVectored(IShapeStateInfo shapeState)
    {
        bool emfVectored = true;
        IAppearance appearance = shapeState.Appearance;

        if (appearance.LineType != LineType.None)
        {
            if (appearance.LineStyle.LineCompoundType != CompoundType.Simple)
            {
                emfVectored = false;
            }

            if (appearance.LineStyle.LineJoinType != JoinType.Round)
            {
                emfVectored = false;
            }

            // A dashed line at width 1.5 fails this test, while one at width 2 passes.
            if ((appearance.LineStyle.LineDashType != DashType.Solid && appearance.LineStyle.LineWidth < 2f))
            {
                emfVectored = false;
            }
        }

        if (SupportsEffect(VisualEffect.Reflection) && (appearance.ReflectionType != ReflectionType.None))
        {
            emfVectored = false;
        }

        if (SupportsEffect(VisualEffect.SoftEdges) && (appearance.SoftEdgeType != SoftEdgeType.None))
        {
            emfVectored = false;
        }

        return emfVectored;
    }

    /// <summary>
    /// Writes the shape into the published output; shapes that publish more (or otherwise) add to
    /// it and call this.
    /// </summary>
    protected internal virtual void Export(ExportShapeArgs args)
    {
        ExportCore(args);
    }

    protected virtual void ExportCore(ExportShapeArgs args)
    {
        // The ref path is required by the overload below and is dropped here.
        String htmlFilePath = String.Empty;
        ExportCore(args.Service, args.FileName, args.StageObject, args.Context, ref htmlFilePath);
    }

    /// <summary>
    /// Bounds start at the shape's Location, and only a default state replaces them. When there are
    /// no states, the shape passes itself as its own state info. htmlFilePath ends up holding the
    /// PNG path of the last state that was rendered.
    /// </summary>
    protected virtual RectangleF ExportCore(IPlayerService service, String fileName, bwStageObject? stageObj, Object? context, ref String htmlFilePath)
    {
        RectangleF bounds = Location;

        IReadOnlyList<IShapeState> shapeStates = States.AsReadOnly();

        if (shapeStates.Count == 0)
        {
            ExportState(service, this, fileName, stageObj, ref bounds, ref htmlFilePath);
        }
        else
        {
            foreach (IShapeState shapeState in shapeStates)
            {
                ExportState(service, shapeState as IShapeStateInfo, fileName, stageObj, ref bounds, ref htmlFilePath);
            }
        }

        return bounds;
    }

    /// <summary>
    /// Draws the metafile sources into one PNG in the project's temporary folder, named after the
    /// file name. The PNG covers the sources' bounds together with the bounds passed in (when not
    /// empty); bounds become the PNG's rectangle in the shape's coordinates. Null when there is
    /// nothing to draw.
    /// </summary>
    protected String? ConvertMetafilesToPng(IList<MetaSource>? sources, bwStageObject? stageObj, String? fileName, ref Rectangle bounds)
    {
        // Empty incoming bounds add nothing; each source's bounds are unioned in turn. For
        // example, an empty rectangle with sources (0,0,10,10) and (5,5,10,10) gives (0,0,15,15).
        RectangleF area = bounds;
        foreach (var source in sources ?? Array.Empty<MetaSource>())
        {
            var sourceBounds = source.Metafile.GetBounds();
            area = area.IsEmpty ? sourceBounds : RectangleF.Union(area, sourceBounds);
        }

        // Ceiling rounds up each of X, Y, Width and Height, so (0.5,0,10.2,4) becomes (1,0,11,4).
        var pngBounds = Rectangle.Ceiling(area);
        // With no sources and empty bounds this returns null, and bounds are left unchanged.
        if (pngBounds.Width <= 0 || pngBounds.Height <= 0)
        {
            return null;
        }

        // The PNG is named after fileName without its extension, or after UniqueKey when fileName
        // is null or empty.
        var pngFileName = Path.Combine(((IProjectBase)Project).TempDirectory,
            Path.GetFileNameWithoutExtension(String.IsNullOrEmpty(fileName) ? UniqueKey : fileName) + ".png");
        using (var bitmap = new Bitmap(pngBounds.Width, pngBounds.Height, PixelFormat.Format32bppArgb))
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Shifting by minus the top-left lets each metafile, drawn at its own bounds, land
                // at its offset inside the bitmap. With pngBounds.X = -3, everything moves 3
                // pixels right.
                graphics.TranslateTransform(-pngBounds.X, -pngBounds.Y);
                foreach (var source in sources ?? Array.Empty<MetaSource>())
                {
                    graphics.DrawImage(source.Metafile, source.Metafile.GetBounds());
                }
            }

            bitmap.Save(pngFileName, ImageFormat.Png);
        }

        // Bounds change only when a PNG was actually written.
        bounds = pngBounds;
        return pngFileName;
    }

    /// <summary>
    /// Adding the size and the slide's color scheme means a resize or a scheme change misses
    /// earlier cache entries.
    /// </summary>
    protected virtual String GetPublishCacheKey(IPlayerService service, String key)
    {
        return key + Size.ToString() + Slide.ColorScheme.ToString();
    }

    /// <summary>
    /// Works out the state's output file name. On a full cache hit it restores the cached files and
    /// returns; otherwise it renders the hot zones and stores a new cache entry.
    /// </summary>
    private void ExportState(IPlayerService service, IShapeStateInfo? state, String fileName, bwStageObject? stageObj, ref RectangleF bounds, ref String htmlFilePath)
    {
        String stateFilename = null;

        // The default state uses fileName with a .swf extension, and other states add their name
        // as a prefix in the same folder. For example, "out/ShapeK.swf" with state "Hover" becomes
        // "out/Hover_ShapeK.swf".
        if (state.IsDefault)
        {
            stateFilename = Path.ChangeExtension(fileName, ".swf");
        }
        else
        {
            stateFilename = Path.Combine(Path.GetDirectoryName(fileName), state.Name + "_" + Path.GetFileNameWithoutExtension(fileName) + ".swf");
        }

        if (ShouldExport(service, stageObj, state))
        {
            // In preview mode the Publish flag is ORed into both hot-zone paint states.
            PaintState suffix = service.Previewing ? PaintState.Publish : PaintState.NotSet;
            string linkId = state.ShapeOnSlide.HotLinkId;
            String key = GetPublishCacheKey(service, Path.GetFileNameWithoutExtension(stateFilename) + VersionKey);

            PublishBackingStoreItem? cachedItem = service.Cache.Get<PublishBackingStoreItem>(key);

            // Outside HTML5 mode pngExists stays false, so a hit restores the hot file and bounds
            // but the rendering below still runs.
            if (cachedItem is not null)
            {
                bool pngExists = false;

                if (service.Html5)
                {
                    if (cachedItem["png"] is PublishBackingStoreItem pngStoreItem)
                    {
                        // The target sits in the project's temporary folder and is named after the
                        // state file. It takes the cached file's extension when that is known.
                        String pngTargetFilename = Path.Combine(this.Project.TempDirectory, Path.GetFileNameWithoutExtension(stateFilename) + ".png");

                        if (!String.IsNullOrEmpty(pngStoreItem.Filename))
                        {
                            String ext = Path.GetExtension(pngStoreItem.Filename);
                            pngTargetFilename = Path.ChangeExtension(pngTargetFilename, ext);
                        }

                        // If the save fails, pngExists stays false and the state is rendered
                        // again.
                        if (pngStoreItem.SaveToFile(pngTargetFilename))
                        {
                            service.AddHtml5File(pngTargetFilename);
                            Rectangle hbounds = cachedItem.Html5Bounds;
                            ExportStateHtml5Data(state, stageObj, pngTargetFilename, hbounds);
                            pngExists = true;
                        }
                        else
                        {
                            pngExists = false;
                        }
                    }
                    else
                    {
                        pngExists = false;
                    }
                }

                // The hot file is restored into the content folder as linkId.swf, in both modes.
                if (cachedItem["hot"] is PublishBackingStoreItem hotStoreItem)
                {
                    String cachedHotFilename = Path.Combine(service.ContentFolder, linkId + ".swf");
                    hotStoreItem.SaveToFile(cachedHotFilename);
                }

                // Only the default state sets the returned bounds and the stage object's sprite
                // indexes and offsets. These are the same values stored when the cache item is
                // created below.
                if (state.IsDefault)
                {
                    bounds = cachedItem.Bounds;

                    if (stageObj is not null)
                    {
                        stageObj.HotSpriteIndexes = cachedItem.SpriteIndexes;

                        stageObj.XOffset = cachedItem.XOffset;
                        stageObj.YOffset = cachedItem.YOffset;
                    }
                }

                if (pngExists)
                {
                    return; // we have our cached item and there is no need to generate a new version again.
                }
            }

            MetafileState metafileState = new(state, ShapeStateAdornment.None, null, null);

            // A missing theme is reported without waiting for the result, and the shape's own
            // theme is used so drawing can continue.
            if (stageObj.DrawingTheme is null)
            {
#pragma warning disable VSTHRD110
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new Exception("Error: Stage Object DrawingTheme is null. " + stageObj.GetType().FullName)).Forget();
#pragma warning restore VSTHRD110

                stageObj.DrawingTheme = this.DrawingTheme;
            }

            MetafileEventArgs metafileEventArgs = new(this.Slide, String.Empty, stageObj!.DrawingTheme, metafileState);

            // This part gets the non-arrow mask of the shape these one bit bitmap areas are used to determine 
            // if to dispatch the click events.
            metafileEventArgs.State = PaintState.HotZone2 | suffix;

            // The offset is applied once; the same args are reused for the arrow mask with only
            // State changed.
            ApplyOriginOffset(metafileEventArgs);

            using EnhMetafile emfHotZone = GetEnhMetafile(metafileEventArgs);

            Metafile hotZoneMeta = emfHotZone.Metafile;
            RectangleF hotZoneBounds = hotZoneMeta.GetBounds();
            // An empty mask falls back to the shape's size and keeps its location.
            if (hotZoneBounds.Width == 0f || hotZoneBounds.Height == 0f)
            {
                hotZoneBounds.Size = this.Size;
            }

            // The arrow mask
            metafileEventArgs.State = PaintState.HotZone | suffix;

            using EnhMetafile emfWithArrows = GetEnhMetafile(metafileEventArgs);

            Metafile hotZoneWithArrowsMeta = emfWithArrows.Metafile;

            var withArrowsBounds = hotZoneWithArrowsMeta.GetBounds();

            // The final hot bounds always include (0,0,Width,Height). For a 100×50 shape whose
            // arrow reaches x = -4, the result is X -4, Width 104.
            hotZoneBounds = RectangleF.Union(hotZoneBounds, withArrowsBounds);
            hotZoneBounds = RectangleF.Union(hotZoneBounds, new RectangleF(0, 0, this.Width, this.Height));

            // The non-arrow mask is always marked raster; the arrow mask's flag comes from
            // EmfVectored for this state.
            var targets = MetaSource.FromMetafiles([hotZoneMeta, hotZoneWithArrowsMeta], Location);
            targets[0].Vectored = false;
            targets[1].Vectored = EmfVectored(state);

            String? pngFileName = null;
            // Starts as the shape rectangle at the origin, and the conversion widens it to the
            // PNG's rectangle. When nothing is drawn it stays as it is and pngFileName is null.
            var r = new Rectangle(0, 0, (int)this.Width, (int)this.Height);

            if (service.Html5)
            {
                pngFileName = ConvertMetafilesToPng(targets, stageObj!, stateFilename, ref r);
                htmlFilePath = pngFileName;

                service.AddHtml5File(pngFileName);
                ExportStateHtml5Data(state, stageObj, pngFileName, r);
            }

            if (state.IsDefault)
            {
                bounds = hotZoneBounds;
            }

            // The cache entry is named by the state file and holds the final hot bounds.
            PublishBackingStoreItem cacheItem = new(stateFilename) { Bounds = hotZoneBounds };

            // The hot target is looked for in the content folder, where a cache hit also
            // restores it.
            String hotTargetFilename = Path.Combine(service.ContentFolder, linkId + ".swf");

            // The hot entry is added only when that file already exists in the content folder.
            if (File.Exists(hotTargetFilename))
            {
                cacheItem["hot"] = new PublishBackingStoreItem(hotTargetFilename);
            }

            // If the service is in HTML5 mode then add the PNG file as well.
            if (service.Html5 && File.Exists(pngFileName))
            {
                cacheItem["png"] = new PublishBackingStoreItem(pngFileName!);
                // Storing the HTML5 bounds lets a later hit rebuild the HTML5 data without
                // rendering.
                cacheItem.Html5Bounds = r;
            }

            // Snapshots the stage object's sprite indexes and offsets so a cache hit can put them
            // back.
            if (stageObj is not null)
            {
                cacheItem.SpriteIndexes = stageObj.HotSpriteIndexes;
                cacheItem.XOffset = stageObj.XOffset;
                cacheItem.YOffset = stageObj.YOffset;
            }

            service.Cache.Add(key, cacheItem, Zaldaren.Caching.CacheItemPriority.High);
        }
    }

    /// <summary>
    /// Does nothing without a stage object or with empty bounds. A default IShapeState named
    /// "Normal" is stored as "_default". A state that is not an IShapeState (the shape exporting
    /// itself) uses UniqueKey. Any other state uses its own name.
    /// </summary>
    private void ExportStateHtml5Data(IShapeStateInfo state, bwStageObject? stageObj, string target, Rectangle hbounds)
    {
        if (stageObj is not null && !hbounds.IsEmpty)
        {
            // The stroke width is truncated, so 2.7 gives 2; the padding is 0 when there is no
            // appearance.
            int padding = (int)(this.Appearance?.StrokeWidthInPixels ?? 0);

            bwHtml5Data html5Data = new(Path.GetFileName(target), hbounds.Left, hbounds.Top, hbounds.Width, hbounds.Height, padding)
            {
                Mask = ImagePublisher.GetRLEMask(target)
            };

            var stateName = state.Name;

            if (state.IsDefault && state is IShapeState)
            {
                if (stateName == "Normal")
                {
                    stateName = "_default";
                }
            }
            else if (state is not IShapeState)
            {
                stateName = UniqueKey;
            }

            stageObj.AddHtml5Data(stateName, html5Data);
        }
    }

    /// <summary>
    /// The base shape returns null; overriding shapes supply the metafile sources and bounds used
    /// by ExportHtml5 and GetOpaqueMask.
    /// </summary>
    protected virtual MetaInfo? GetMetaInfo(MetaInfoArgs e)
    {
        return null;
    }

    /// <summary>
    /// Runs only when the meta bounds have positive size. It draws the sources into a PNG and, when
    /// the resulting bounds are not empty, records HTML5 data under linkId. Sources that were
    /// upscaled have their mask read at scale 2. In every other case it returns null.
    /// </summary>
    protected String? ExportHtml5(IPlayerService service, MetaInfo metaInfo, bwStageObject? stageObj, String? fileName, String? linkId, MetaInfoArgs e, ref Rectangle bounds)
    {
        RectangleF boundsExp = metaInfo.Bounds;

        if (boundsExp.Width > 0 && boundsExp.Height > 0)
        {
            String? pngFileName = ConvertMetafilesToPng(metaInfo.Sources, stageObj, fileName, ref bounds);

            if (!bounds.IsEmpty)
            {
                // Insert an RLE Mask data item so that we can calculate click events correctly
                // on HTML5.
                AddHtml5Data(service, stageObj, pngFileName, bounds, linkId, e, Zaldaren.Drawing.Imaging.MetaSourceExtensions.ShouldUpscaleImage(metaInfo.Sources));

                return pngFileName;
            }
        }

        return null;
    }

    /// <summary>
    /// Skipped when there is no stage object, or when a vector stage object belongs to a vectored
    /// shape. The mask comes from GetOpaqueMask when args are given and ShouldGetOpaqueMask holds;
    /// otherwise it is the PNG's RLE mask. Offsets are then taken from the bounds.
    /// </summary>
    protected void AddHtml5Data(IPlayerService service, bwStageObject? stageObj, String pngFilename, Rectangle bounds, String linkId, MetaInfoArgs? e, bool wasUpscaled = false)
    {
        if (stageObj is not null)
        {
            if (stageObj is bwVectorShape && IsVectored)
            {
                return;
            }

            int padding = (int)(Appearance?.StrokeWidthInPixels ?? 0);

            // Scroll areas place their data at the origin, but their offsets are still set from
            // the bounds below.
            Point topLeft = stageObj is bwObjScrollArea ? Point.Empty : bounds.TopLeft();

            bwHtml5Data html5Data = new(Path.GetFileName(pngFilename), topLeft.X, topLeft.Y, bounds.Width, bounds.Height, padding);

            if (e is not null && ShouldGetOpaqueMask(stageObj))
            {
                html5Data.Mask = GetOpaqueMask(e, stageObj);
            }
            else
            {
                html5Data.Mask = ImagePublisher.GetRLEMask(pngFilename, wasUpscaled ? 2 : null);
            }

            stageObj.AddHtml5Data(linkId, html5Data);

            SetStageObjectOffsetsFromHtml5Bounds(stageObj, bounds);
        }
    }

    protected internal virtual bool ShouldGetOpaqueMask(bwStageObject stageObj)
    {
        // True only when the fill is transparent and the root slide lists the root shape as
        // clickable.
        return Appearance.HasTransparentFill && Slide.RootSlide.IsClickableShape(RootShape);
    }

    /// <summary>
    /// Sets OpaqueMask on the args for the GetMetaInfo call and renders the sources into a PNG
    /// named UniqueKey + "_tempMask". It starts from empty bounds, so the PNG covers only the
    /// sources, and then reads that PNG's RLE mask. The finally block clears the flag even on an
    /// exception, so later calls with the same args render normally.
    /// </summary>
    private string GetOpaqueMask(MetaInfoArgs e, bwStageObject? stageObj)
    {
        e.OpaqueMask = true;

        try
        {
            using MetaInfo? metaInfo = GetMetaInfo(e);
            Rectangle bounds = Rectangle.Empty;
            string pngFilename = ConvertMetafilesToPng(metaInfo.Sources, stageObj, UniqueKey + "_tempMask", ref bounds);

            return ImagePublisher.GetRLEMask(pngFilename);
        }
        finally
        {
            e.OpaqueMask = false;
        }
    }

    /// <summary>
    /// Offsets become the top-left corner of the HTML5 bounds; shapes may override this.
    /// </summary>
    protected virtual void SetStageObjectOffsetsFromHtml5Bounds(bwStageObject stageObj, Rectangle html5Bounds)
    {
        stageObj.XOffset = html5Bounds.Left;
        stageObj.YOffset = html5Bounds.Top;
    }

    public virtual string HotLinkId
    {
        get
        {
            // Defaults to UniqueKey + "_hot", which the project may replace through the ref
            // argument; without a project the default stands.
            string linkId = $"{UniqueKey}_hot";
            this.Project?.GetShapeHotLinkId(this, ref linkId);
            return linkId;
        }
    }

    public bool UseHandCursor
    {
        get => this.useHandCursor;

        // Assigning the same value does nothing; a real change records a history entry first and
        // then marks the shape dirty.
        set
        {
            if (this.useHandCursor != value)
            {
                this.AddHistory(Design.Properties.Resources.UseHandCursorTransactionName);
                this.useHandCursor = value;
                this.MakeDirty(false);
            }
        }
    }

    /// <summary>
    /// Builds the data from a stage object that Export has already filled. The file name is the
    /// name part of CreateSwfPath.
    /// </summary>
    protected virtual void CreateStageObjectDataInstance(IPlayerService service, StageObjectWrapper stageObjWrapper, bwSlideBase slide)
    {
        ObjectDataEventArgs2 e = new()
        {
            // Note we have created the stage object instance now using Export
            // And this has already populated the stage object instance data.
            StageObj = stageObjWrapper.StageObject,
            StageObjectContext = stageObjWrapper.StageObjectContext,
            Service = service,
            Filename = Path.GetFileName(CreateSwfPath(service)),
            Slide = slide
        };

        stageObjWrapper.StageObject!.Data = CreateStageObjectDataInstance(e);
    }

    /// <summary>
    /// Order matters: wrapper (export and init), then triggers (skipped for state shapes), then the
    /// data instance, then the parent wrap. Returns null when the wrapper has no stage object.
    /// </summary>
    public virtual bwStageObject? GetStageObject(IPlayerService service, bwSlideBase slide)
    {
        StageObjectWrapper stageObjWrapper = CreateStageObjectWrapper(service, slide);

        bwStageObject? stageObj = stageObjWrapper.StageObject;

        if (stageObj is not null)
        {
            // Skip state shapes, they have their triggers created on the state group object.
            if (!IsStateShape)
            {
                PublishTriggers(service, stageObj, slide);
            }

            CreateStageObjectDataInstance(service, stageObjWrapper, slide);

            // if a parent stage object needs to be created do so here.
            // So if the shape has states for example we wrap the current stage object as
            // created above in a bwStateGroup instance which contains multiple copies of the stage object
            // per state.
            stageObj = CreateParentStageObject(service, stageObj, slide) ?? stageObj;
        }

        return stageObj;
    }

    /// <summary>
    /// For each state, it publishes the state's top-level shapes other than its default shape.
    /// Those whose container is a state are shifted relative to the initial state's image and added
    /// as state objects of the child. It returns a state group when the child reports one, or else
    /// the child itself.
    /// </summary>
    protected virtual bwStageObject? CreateParentStageObject(IPlayerService service, bwStageObject? childStageObject, bwSlideBase slide)
    {
        bwStateGroup? stateGroup = null;

        if (HasStates)
        {
            foreach (IShapeState state in States.AsReadOnly())
            {
                // Create a temp slide to house state attached objects.
                // So that they are relative to the state's base image. 
                bwSlide tempSlide = new();

                // Add non parentable shapes to the slide within the state
                // so their actions get the correct parent.
                foreach (IShape shape in state.Shapes.AsReadOnly())
                {
                    // The default shape is the state's image, and shapes that have a parent are
                    // skipped here.
                    if (shape != state.DefaultShape &&
                        shape.Parent is null
                       )
                    {
                        List<IPlayerShape> playerChildren = shape.GetPlayerShapes(service);

                        if (playerChildren is not null && playerChildren.Count > 0)
                        {
                            foreach (IPlayerShape playerChild in playerChildren)
                            {
                                // Create the stage object
                                bwStageObject? childStageObj = playerChild.GetStageObject(service, slide);

                                if (childStageObj is not null)
                                {
                                    IPlayerContainer? childContainer = playerChild.GetParentContainer;

                                    childContainer?.AddChild(service, tempSlide, childStageObj);

                                    if (childContainer is IShapeState)
                                    {
                                        // The initial state is matched by name, ignoring case. If
                                        // it is missing or has no default shape, nothing is
                                        // shifted. For example, a default shape at (120,40) moves
                                        // a child with XPos 150 to 30.
                                        IShapeState? initialState = States.FirstOrDefault(state => state.Name.Equals(InitialState, StringComparison.OrdinalIgnoreCase));

                                        if (initialState is not null)
                                        {
                                            IShape? shapeOnState = initialState.DefaultShape;

                                            if (shapeOnState is not null)
                                            {
                                                var normalizedLocation = ImagingHelper.NormalizeRectangle(shapeOnState.Location);
                                                childStageObj.XPos -= (int)normalizedLocation.X;
                                                childStageObj.YPos -= (int)normalizedLocation.Y;
                                            }
                                        }

                                        AssignStateGroupChildAccType(childStageObject, childStageObj);

                                        childStageObject.AddStateObject(childStageObj);
                                    }

                                    playerChild.AddAnimations(service, childStageObj);
                                }
                            }
                        }
                    }
                }
            }

            if (childStageObject is not null && childStageObject.HasStateGroup)
            {
                stateGroup = CreateStateGroup(childStageObject);
            }
        }

        return (bwStageObject?)stateGroup ?? childStageObject;
    }

    /// <summary>
    /// The same path is used as the export target and as the data instance's file name.
    /// </summary>
    protected virtual String CreateSwfPath(IPlayerService service)
    {
        return Path.Combine(service.ContentFolder, "Shape" + UniqueKey + ".swf");
    }

    /// <summary>
    /// Tags the stage object with this shape and sets its reference names. It then exports while
    /// holding the GDI lock, and initializes even when there is no stage object. Dial rotation
    /// properties are added only for shapes that have a dial.
    /// </summary>
    protected virtual StageObjectWrapper CreateStageObjectWrapper(IPlayerService service, bwSlideBase slide)
    {
        StageObjectWrapper stageObjWrapper = CreateStageObjectInstanceWrapper(service, slide);

        bwStageObject? stageObj = stageObjWrapper.StageObject;

        if (stageObj is not null)
        {
            stageObj.Tag = this;

            stageObj.ReferenceName = Zaldaren.Design.Triggers.EmphasisAnimation.EmphasisAnimationPublisher.GetShapeRefName(this);
            stageObj.MorphReferenceName = Zaldaren.Design.Triggers.EmphasisAnimation.EmphasisAnimationPublisher.GetShapeRefMorphName(this);
        }

        String stageObjPath = CreateSwfPath(service);

        // The lock is held only for the duration of Export.
        using (GdiSafeLock.Enter())
        {
            ExportShapeArgs args = new(slide, service, stageObjPath, stageObj, stageObjWrapper.StageObjectContext, slide);
            Export(args);
        }

        InitializeStageObjectArgs initArgs = new(stageObj, service, slide);
        InitializeStageObject(initArgs);

        if (stageObj is not null)
        {
            if (this.DialData.DialType != DialType.None)
            {
                var rotationPropsBuilder = new DialShapeDragRotationPropertiesBuilder(this.dialData);
                stageObj.DragRotationProperties = rotationPropsBuilder.BuildProperties();
            }
        }

        return stageObjWrapper;
    }

    /// <summary>
    /// Returns the parent when it is a player container; otherwise the slide, which may be null.
    /// </summary>
    public virtual IPlayerContainer? GetPlayerContainer
    {
        get
        {
            if (HasParent && Parent is IPlayerContainer container)
            {
                return container;
            }

            return Slide;
        }
    }
}
