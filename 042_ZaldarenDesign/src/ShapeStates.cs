using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// The named states of a shape ("Normal", "Hover", "Down" ... and the author's own), each a
/// container of the shapes the shape shows in that state. Names compare ignoring case; "Normal" is
/// the default state and is added when it is asked for and missing.
/// </summary>
[Serializable]
public sealed class ShapeStates : SlideCollection<IShapeState>, IShapeStates
{
    public const string DefaultName = Constants.StateNormal;
    public const string HoverName = Constants.StateHover;
    public const string DownName = Constants.StateDown;
    public const string VisitedName = Constants.StateVisited;
    public const string DisabledName = Constants.StateDisabled;
    public const string SelectedName = Constants.StateSelected;
    public const string HiddenName = Constants.StateHidden;
    public const string DragOverName = Constants.StateDragOver;
    public const string DropCorrectName = Constants.StateDropCorrect;
    public const string DropIncorrectName = Constants.StateDropIncorrect;
    public const string ReviewName = Constants.StateReview;

    private static readonly List<string> BuiltInStateNames = [DefaultName, HoverName, DownName, VisitedName, DisabledName, SelectedName, HiddenName];
    private static readonly List<string> DragDropStateNames = [DragOverName, DropCorrectName, DropIncorrectName];
    private static readonly Lazy<IReadOnlyDictionary<string, ShapeStateAdornment>> NameToAdornment = new(BuildNameToAdornment);

    private IShape shape;
    private IShapeState defaultState;

    public ShapeStates(IShape shape)
    {
        this.shape = shape;
    }

    public ShapeStates(ShapeStates other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public ShapeStates(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

#pragma warning disable SYSLIB0051, SYSLIB0050
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private ShapeStates(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051, SYSLIB0050

    /// <summary>
    /// The adornment flags of each adornment state name (an initial state name followed by the
    /// adornments' names, as <see cref="ShapeStateAdornmentNameBuilder"/> writes them), ignoring case.
    /// </summary>
    public static IReadOnlyDictionary<string, ShapeStateAdornment> NameToAdornmentDictionary => NameToAdornment.Value;

    public IShape Shape
    {
        get => shape;
        set => shape = value;
    }

    public override IScene Scene
    {
        get => Shape?.Slide?.Slides?.Scene;
        set
        {
            // The scene always comes from the shape's slide.
        }
    }

    public override IProject Project => Shape?.Project;

    public IShapeState this[string name] =>
        this.AsReadOnly().FirstOrDefault(state => string.Equals(state.Name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The "Normal" state, added when it is missing.</summary>
    public IShapeState Default
    {
        get
        {
            if (defaultState == null || !defaultState.IsDefault)
            {
                defaultState = this[DefaultName] ?? Add(DefaultName);
            }

            return defaultState;
        }
    }

    /// <summary>The name of the "Selected" state, in the letter case the shape's state has.</summary>
    public string Selected => this[SelectedName]?.Name ?? SelectedName;

    public bool Contains(string name) => this[name] != null;

    public bool IsUniqueName(string name) => !Contains(name);

    /// <summary>"New State", then "New State 2", "New State 3" ... until a name is free.</summary>
    public string GetUniqueName()
    {
        string baseName = Properties.Resources.NewState;
        string name = baseName;
        for (int count = 2; !IsUniqueName(name); count++)
        {
            name = baseName + " " + count;
        }

        return name;
    }

    public List<string> BuiltInStates() => BuiltInStateNames;

    public List<string> DragDropStates() => DragDropStateNames;

    public IShapeState Add(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(nameof(name));
        }

        if (Contains(name))
        {
            throw new ArgumentException(Properties.Resources.StateWithNameExists, nameof(name));
        }

        IShapeState shapeState = Shape.CreateShapeStateInstance(name);
        Add(shapeState);
        return shapeState;
    }

    /// <summary>A copy of shapeState under a new, unused name, added to the states.</summary>
    public IShapeState Duplicate(string name, IShapeState shapeState)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(nameof(name));
        }

        if (Contains(name))
        {
            throw new ArgumentException(Properties.Resources.StateWithNameExists, nameof(name));
        }

        var copy = ObjectCloner.Clone(shapeState, CopyOptions.OptimizedForCut);
        copy.Name = name;
        Add(copy);
        return copy;
    }

    public IShapeStateInfo GetState(string name) => this[name] as IShapeStateInfo;

    public void Paste(ShapePasteEventArgs e)
    {
        foreach (IShapeState state in this.AsReadOnly())
        {
            state.Paste(e);
        }
    }

    /// <summary>A shape with a Selected or Visited state keeps that state when its slide is revisited.</summary>
    public bool ShouldResume() =>
        this.AsReadOnly().Any(state => string.Equals(state.Name, SelectedName, StringComparison.OrdinalIgnoreCase)
                                       || string.Equals(state.Name, VisitedName, StringComparison.OrdinalIgnoreCase));

    public void GetAssetGuids(List<Guid> guids)
    {
        foreach (IShapeState state in this.AsReadOnly())
        {
            guids.AddRange(state.GetAssetGuids());
        }
    }

    public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
        foreach (IShapeState state in this.AsReadOnly())
        {
            state.UpdateAsset(oldAssetGuid, newAsset);
        }
    }

    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        foreach (IShapeState state in this.AsReadOnly())
        {
            state.ReplaceAsset(replacementAssetInfo);
        }
    }

    /// <summary>The states are visited in parallel, so the calculator must take concurrent calls.</summary>
    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        Parallel.ForEach(this.AsReadOnly(), state => state.AddAssetReference(calculator));
    }

    protected override IShapeState CreateSlideInstance() => Shape.CreateShapeStateInstance(GetUniqueName());

    protected override IShapeState CreateSlideInstance(XElement xelement, IXContext context) => Shape.CreateShapeStateInstance(xelement, context);

    protected override void OnClearComplete()
    {
        base.OnClearComplete();
        defaultState = null;
    }

    protected override void OnRemoveComplete(int index, IShapeState value)
    {
        base.OnRemoveComplete(index, value);
        if (ReferenceEquals(value, defaultState))
        {
            defaultState = null;
        }
    }

    private static IReadOnlyDictionary<string, ShapeStateAdornment> BuildNameToAdornment()
    {
        var flags = Enum.GetValues(typeof(ShapeStateAdornment)).Cast<ShapeStateAdornment>()
                        .Where(flag => flag != ShapeStateAdornment.None)
                        .Distinct()
                        .ToArray();
        var map = new Dictionary<string, ShapeStateAdornment>(StringComparer.OrdinalIgnoreCase);
        foreach (var initialState in BuiltInStateNames.Concat(DragDropStateNames))
        {
            for (int bits = 1; bits < 1 << flags.Length; bits++)
            {
                var adornment = ShapeStateAdornment.None;
                for (int i = 0; i < flags.Length; i++)
                {
                    if ((bits & (1 << i)) != 0)
                    {
                        adornment |= flags[i];
                    }
                }

                map[ShapeStateAdornmentNameBuilder.BuildStateAdornmentString(initialState, adornment)] = adornment;
            }
        }

        return map;
    }
}
