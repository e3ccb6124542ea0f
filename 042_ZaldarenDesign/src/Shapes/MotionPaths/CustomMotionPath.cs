using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;


namespace Zaldaren.Design.Shapes.MotionPaths;

/// <summary>
/// Represents a custom drawn motion path.
/// </summary>
[Serializable]
public sealed class CustomMotionPath : MotionPath, ICustomMotionPath
{
    /// <summary>
    /// Local name for the <see cref="CustomMotionPath"/> type.
    /// </summary>
    public new const string LocalName = "customPath";


    #region Fields

    /// <summary>
    /// Contains the <see cref="PathType"/> property.
    /// </summary>
    private CustomMotionPathType pathType;

    /// <summary>
    /// Contains the <see cref="PathPoints"/> property.
    /// </summary>
    private PointF[] pathPoints;

    /// <summary>
    /// Contains cached transformed points 
    /// </summary>
    private PointsCache pointsCache;
    #endregion

    #region Properties


    /// <summary>
    /// Gets or sets the type of path.
    /// </summary>
    /// <value>The type of the path.</value>
    public CustomMotionPathType PathType
    {
        get => pathType;
        set
        {
            pathType = value;
            // Changing the type switches between straight lines and a curve, so the path must be
            // redrawn.
            MakeDirty(true);
        }
    }

    /// <summary>
    /// Gets and sets the points that this path goes through to make it's custom 'shape'.
    /// </summary>
    public PointF[] PathPoints
    {
        get => pathPoints;
        set
        {
            // The array is rescaled in place to the 0..1 range by UpdatePathFromPoints, so the
            // caller's array is changed as well.
            pathPoints = value;
            pointsCache = null;
            UpdatePathFromPoints(pathPoints);
            MakeDirty(true);
        }
    }

    /// <summary>
    /// Gets or sets a flag to indicate if the Path Points should be centered on the object and rotate around it's center.
    /// </summary>
    public bool CenterPath { get; set; }


    /// <summary>
    /// Gets the name of the xml element/root for this object
    /// </summary>
    protected override XName XName => LocalName;

    /// <summary>
    /// Represents the layer type for this time manager.
    /// </summary>
    protected override Type LayerType => typeof(CustomMotionPathLayer);

    /// <summary>
    /// Gets the icon name of the <see cref="TimeManagerCollection"/>
    /// </summary>
    protected override StockImages TimeLayerIconType => PathType switch
    {
        CustomMotionPathType.Freeform => StockImages.MotionPathFreeform,
        CustomMotionPathType.Scribble => StockImages.MotionPathScribble,
        CustomMotionPathType.Curve => StockImages.MotionPathCurve,
        _ => throw new ArgumentOutOfRangeException(nameof(PathType), PathType, $"Unrecognized {nameof(CustomMotionPathType)}: {PathType}")
    };

    /// <summary>
    /// Represents the default name for this instance when calling <see cref="CreateTimeLayerManager"/>
    /// </summary>
    protected override string DefaultTypeName => PathType switch
    {
        CustomMotionPathType.Freeform => Properties.Resources.FreeformMotionPath,
        CustomMotionPathType.Scribble => Properties.Resources.ScribbleMotionPath,
        CustomMotionPathType.Curve => Properties.Resources.CurveMotionPath,
        _ => throw new ArgumentOutOfRangeException(nameof(PathType), PathType, $"Unrecognized {nameof(CustomMotionPathType)}: {PathType}")
    };

    #endregion

    #region Methods

    #region Construction and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomMotionPath" /> class.
    /// </summary>
    public CustomMotionPath()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomMotionPath"/> class.
    /// </summary>
    /// <param name="other"></param>
    /// <param name="copyOptions"></param>
    public CustomMotionPath(CustomMotionPath other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // The points cache is not copied; the copy builds its own on first use.
        pathType = other.pathType;
        pathPoints = ObjectCloner.CloneMember(other.pathPoints, copyOptions);
        CenterPath = other.CenterPath;
    }

    //BeginIgnoreCoverage
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomMotionPath" /> class.
    /// </summary>
    /// <param name="xelement">Xml element representing the CustomMotionPath</param>
    /// <param name="context">xml context</param>
    internal CustomMotionPath(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomMotionPath"/> class.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    internal CustomMotionPath(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    //EndIgnoreCoverage

    /// <summary>
    /// Initializes this CustomMotionPath. Must be called after creation.
    /// </summary>
    /// <param name="shape">The shape to which this motion path shall be applied.</param>
    /// <param name="customPathType">The type of custom path.</param>
    /// <param name="customPathPoints">The points in the path; null to set later.</param>
    /// <param name="centerPathOnShape">True to center the path on the shape; else false.</param>
    /// <param name="addDefaultTrigger">Add default trigger for this shape.</param>
    public void Initialize(
        IShape shape,
        CustomMotionPathType customPathType,
        PointF[] customPathPoints,
        bool centerPathOnShape,
        bool addDefaultTrigger = true)
    {
        // The fields are set directly instead of through the setters, so points are not scaled
        // here. Scaling is left to Initialize by way of SetDefaultBounds.
        this.pathType = customPathType;
        this.pathPoints = customPathPoints;
        CenterPath = centerPathOnShape;

        Initialize(shape, addDefaultTrigger);
    }
    #endregion

    #region IXmlSerializable

    /// <summary>
    /// Called to serialize and item
    /// </summary>
    /// <param name="info">SerializationInfo to populate with data.</param>
    /// <param name="context">StreamingContext for this serialization).</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("pathType", pathType);
        info.AddValue("pathPoints", pathPoints);
    }

    /// <summary>
    /// Sets all the properties for this instance based on the serialization info provided.
    /// </summary>
    /// <param name="info">SerializationInfo to get data from.</param>
    /// <param name="context">StreamingContext for this serialization.</param>
    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        pathType = (CustomMotionPathType)info.GetValue(nameof(pathType), typeof(CustomMotionPathType));
        // A missing entry keeps the current points rather than failing.
        pathPoints = info.TryGetValue(nameof(pathPoints), pathPoints);
    }

    /// <summary>
    /// Serializes this objec
    /// </summary>
    /// <returns></returns>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(
            EnumValue.ToXAttribute(nameof(pathType), pathType),
            pathPoints?.ToList().CreateXElement("pts", item => item.CreateXElement("pt")));
        return xelement;
    }

    /// <summary>
    /// Deserializes this object.
    /// </summary>
    /// <param name="xelement">The element representing this object</param>
    /// <param name="context">xml context</param>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        pathType = xelement.Attribute<CustomMotionPathType>(nameof(pathType));
        // A missing pts element leaves the points null.
        pathPoints = xelement.HasElement("pts") ? xelement.Element("pts").ToList(item => item.ToPointF()).ToArray() : null;
    }
    #endregion

    /// <summary>
    /// Resizes the specified new size.
    /// </summary>
    /// <param name="oldSize">The old size.</param>
    /// <param name="newSize">The new size.</param>
    public override void Resize(Size oldSize, Size newSize)
    {
    }

    /// <summary>
    /// Gets the start point for this path.
    /// </summary>
    /// <param name="bounds">The bounds to use when calculating the properties.</param>
    /// <returns>start point for this path.</returns>
    public override PointF GetStartPoint(RectangleF bounds)
    {
        // Throws on an empty point array. First and Last assume at least one point.
        return GetPoints(bounds).First();
    }

    /// <summary>
    /// Gets the end point for this path.
    /// </summary>
    /// <param name="bounds">The bounds to use when calculating the properties.</param>
    /// <returns>end point for this path.</returns>
    public override PointF GetEndPoint(RectangleF bounds)
    {
        return GetPoints(bounds).Last();
    }

    /// <summary>
    /// Gets the points that make up this custom motion path.
    /// </summary>
    /// <param name="bounds">The points transformed to the given bounds.</param>
    /// <returns>Array of transformed points</returns>
    public PointF[] GetPoints(RectangleF bounds)
    {
        // Scale results are reused only when the bounds match exactly. Setting new path points
        // clears the cache.
        if (pointsCache is { Bounds: var cachedBounds } && cachedBounds == bounds)
        {
            return pointsCache.Points;
        }
        // The points are read as fractions of the bounds: 0.5 on a width of 200 puts x at
        // bounds.Left + 100.
        var points = new PointF[PathPoints.Length];

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(
                bounds.Left + (bounds.Width * PathPoints[i].X),
                bounds.Top + (bounds.Height * PathPoints[i].Y));
        }

        pointsCache = new PointsCache(bounds,  points);

        return points;
    }

    /// <summary>
    /// Sets the default bounds for this type shape.
    /// </summary>
    protected override void SetDefaultBounds()
    {
        UpdatePathFromPoints(PathPoints);
    }

    /// <summary>
    /// Return the path object based on the given bounds.
    /// </summary>
    /// <param name="bounds">the bounds to use to create the path.</param>
    /// <returns>A new path object.</returns>
    public override GraphicsPath GetPath(RectangleF bounds)
    {
        var graphicsPath = new GraphicsPath();

        switch (PathType)
        {
            case CustomMotionPathType.Freeform:
            case CustomMotionPathType.Scribble:
                // AddLines and AddCurve throw on too few points. The Curve check in
                // ValidateInternalState reports false for fewer than two.
                graphicsPath.AddLines(GetPoints(bounds));
                break;
            case CustomMotionPathType.Curve:
                graphicsPath.AddCurve(GetPoints(bounds));
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(PathType), PathType, $"Unrecognized {nameof(CustomMotionPathType)}: {PathType}");
        }

        return graphicsPath;
    }

    /// <summary>
    /// Validates the state of the instance.
    /// </summary>
    public override bool ValidateInternalState()
    {
        if (PathType == CustomMotionPathType.Curve)
        {
            // A null pointsCache compares as not less, so null points still count as valid here.
            if (pathPoints?.Length < 2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Updates the path based on the specified points.
    /// </summary>
    /// <param name="points">The points.</param>
    private void UpdatePathFromPoints(IList<PointF> points)
    {
        // Update path to null
        ResetPath();

        // Populate points
        if (points != null)
        {
            UpdateBoundsFromPoints(points);
        }
    }

    /// <summary>
    /// Updates the bounds from points.
    /// </summary>
    /// <param name="points">The points.</param>
    private void UpdateBoundsFromPoints(IList<PointF> points)
    {
        // Determine area of custom points
        float left = points[0].X;
        // Seeding from the first point needs a non-empty list; an empty one throws here.
        float top = points[0].Y;
        float right = left;
        float bottom = top;

        foreach (var point in points)
        {
            left = Math.Min(left, point.X);
            top = Math.Min(top, point.Y);
            right = Math.Max(right, point.X);
            bottom = Math.Max(bottom, point.Y);
        }

        // Update bounds
        var bounds = RectangleF.FromLTRB(left, top, right, bottom);

        // First determine percentage of each point from the custom points area
        ScalePointsToBounds(bounds);

        // Then determine percentage of each point within the new bounds and apply to bounds
        bounds.Offset(-bounds.Left, -bounds.Top);

        // Update location
        if (CenterPath)
        {
            // center path's origin
            PointF startPoint = GetStartPoint(bounds);
            // The path is moved so its first point sits at the origin; shape placement then lines
            // up the start with the shape.
            bounds.Offset(-startPoint.X, -startPoint.Y);
        }
        else
        {
            // Keep the original location of the path
            var pathOrigin = CalcPathOrigin();
            // The offset keeps the drawn points where they were, relative to the path origin.
            bounds.Offset(left - pathOrigin.X, top - pathOrigin.Y);
        }

        // The field is written directly, so the Location setter's side effects are skipped.
        _location = bounds;
    }

    /// <summary>
    /// Scales the points to bounds.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    private void ScalePointsToBounds(RectangleF bounds)
    {
        // Points become fractions of their own extent. A zero-width or zero-height extent maps
        // that axis to 1 instead of dividing by zero.
        for (int i = 0; i < PathPoints.Length; i++)
        {
            float adjustedPointX = PathPoints[i].X - bounds.Left;
            float adjustedPointY = PathPoints[i].Y - bounds.Top;
            PathPoints[i] = new PointF(
                Math.Abs(bounds.Width) < Single.Epsilon ? 1 : adjustedPointX / bounds.Width,
                Math.Abs(bounds.Height) < Single.Epsilon ? 1 : adjustedPointY / bounds.Height);
        }
    }
    #endregion

    #region PointsCache
    /// <summary>
    /// Holds a cache of points at a certain bounds
    /// </summary>
    private sealed class PointsCache
    {
        /// <summary>
        /// The cached bounds
        /// </summary>
        public RectangleF Bounds { get; }
        /// <summary>
        /// The cached points
        /// </summary>
        public PointF[] Points { get; }

        /// <summary>
        /// The cache keeps a reference to the array, and callers get the same array back, so
        /// writing to a returned array changes later results.
        /// </summary>
        internal PointsCache(RectangleF bounds, PointF[] points)
        {
            Bounds = bounds;
            Points = points;
        }
    }
    #endregion

}
