/*
 * Builds a tabs interaction whose choices are TabShapes stacked as a column on its left edge, each
 * with its own TabSubSlide. New tabs get a sub-slide holding title and body placeholders, which
 * sit to the right of the column and are repositioned whenever the interaction moves or resizes.
 * The column width comes from CustomTabWidth, which the renderer sets while the user drags its
 * handle. Successive width changes share one undo group until ResetHistory runs. Export writes one
 * file per tab, setting SelectedTabShapeForExport before each base export so painting knows which
 * tab is active.
 */
using System.Linq;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Drawing.Imaging;
namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class TabsInteraction : InteractionBase
{
	#region Constants

	public const string LocalName = "tabsIntr";
	/// <summary>
	/// Kept open across successive CustomTabWidth changes so a drag becomes one undo step, and
	/// released by ResetHistory or on dispose.
	/// </summary>
	private IUndoGroup? tabWidthHistory;
	/// <summary>
	/// Also sets the minimum content width, because MaxTabWidth is Width minus this value.
	/// </summary>
	private const float minTabWidth = 50f;

	#endregion

	#region Properties

	protected override XName XName => LocalName;

	/// <summary>
	/// -1 means no custom width, and TabWidth treats any value of zero or below as a request for
	/// DefaultTabWidth.
	/// </summary>
	private float customtabwidth = -1f;
	/// <summary>
	/// Updated whenever SelectedTab finds a Selected tab, and used as its fallback when none is
	/// selected.
	/// </summary>
	public Guid lastselected = Guid.Empty;
	/// <summary>
	/// True only between BeginPaintingUnselected and EndPaintingUnselected, and it switches
	/// GetAppearanceFromPaintState to the Normal state.
	/// </summary>
	private bool paintingunselected;
	private readonly string SelectedName = "Selected";
	/// <summary>
	/// Backing store for SelectedTabShapeForExport, where the tab is held by Guid and looked up in
	/// Shapes on every read.
	/// </summary>
	private Guid selectedtabshapeguid = Guid.Empty;

	#endregion

	#region Constructors

	public TabsInteraction()
	{
	}

	/// <summary>
	/// Only the custom width is carried into the copy, so selection history and export selection
	/// start empty.
	/// </summary>
	public TabsInteraction(TabsInteraction other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
		customtabwidth = other.customtabwidth;
	}

	public TabsInteraction(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	private TabsInteraction(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	protected override void DisposeManagedResources()
	{
		base.DisposeManagedResources();
		tabWidthHistory?.Dispose();
		tabWidthHistory = null;
	}

	#endregion

	public override InteractionType InteractionType => InteractionType.Tabs;

	#region Core Event Overrides

	protected override void OnRemoved(EventArgs e)
	{
		base.OnRemoved(e);

		// Walks from the end and stops after deleting the first header shape whose InteractionGuid
		// equals this interaction's Guid.
		var shapes = Shapes.AsReadOnly();

		//Remove header shape
		for (var i = shapes.Count - 1; i >= 0; i--)
			if (shapes[i] is InteractionHeaderShape hs && hs.InteractionGuid == Guid)
			{
				hs.Delete();
				break;
			}
	}

	public override void Initialize(ISlideBase slide)
	{
		FeedbackType = InteractionFeedbackType.ByInteraction;
		base.Initialize(slide);
		AutoScrollMargin = new SizeF(0f, 0f); //Tabs interaction doesn't have a border
		SetDefaultShapeAppearance();
	}

	#endregion

	#region Methods

	/// <summary>
	/// Runs only when Slide is an ISlide and links tab and layer both ways, through tab.SubSlide
	/// and TabGuid. It adds a fixed-size title box and an auto-fitting body box, positions them,
	/// and then records tab and layer in one undo group.
	/// </summary>
	private void CreateSubSlide(TabShape tab)
	{
		if (Slide is ISlide slide)
		{
			var tabSldLayer = new TabSubSlide(slide.SubSlides);
			tab.SubSlide = tabSldLayer;
			tabSldLayer.TabGuid = tab.Guid;

			var t1 = ShapeFactory.CreateShape<ITextBox>(tabSldLayer);
			t1.Autofit = Autofit.None;
			t1.PlaceholderType = PlaceholderType.Title;
			t1.WrapText = true;
			t1.UserDefinedLocation = false;
			t1.UserDefinedSize = false;

			var t2 = ShapeFactory.CreateShape<ITextBox>(tabSldLayer);
			t2.Autofit = Autofit.Normal;
			t2.WrapText = true;
			t2.PlaceholderType = PlaceholderType.Body;
			t2.UserDefinedSize = false;
			t2.UserDefinedLocation = false;

			// The placeholders qualify for positioning because both UserDefined flags were just
			// set to false.
			PositionSubslideShapes(tabSldLayer);

			using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.CaptureResources.Resources.SubSlide, null))
			{
				g.Add(tab);
				g.Add(tabSldLayer);
			}
		}
	}


	private void PositionAllSubslideShapes()
	{
		if (Slide is ISlide slide)
			foreach (ISubSlide subSlide in slide.SubSlides)
				if (subSlide is TabSubSlide ts)
					PositionSubslideShapes(ts);
	}


	/// <summary>
	/// Example: Left 100, Top 50, Width 600, Height 400, TabWidth 200 gives the title (310, 60,
	/// 380, 30). The body then starts at top 100 with height 400 - 10 - 50 = 340, ending 10 above
	/// the bottom edge.
	/// </summary>
	private void PositionSubslideShapes(TabSubSlide subSlide)
	{
		var margins = new Margins(10, 10, 10, 10);
		IShape? titlePlaceHolder = null;
		IShape? bodyPlaceHolder = null;

		//Find placeholders
		foreach (var s in subSlide.Shapes)
			if (s.PlaceholderType == PlaceholderType.Title)

				titlePlaceHolder = s;
			else if (s.PlaceholderType == PlaceholderType.Body)
				bodyPlaceHolder = s;

		// If the title is missing or user-placed, the body starts at Top + 10 instead of below the
		// title.
		var top = Top + margins.Top;

		//Position the tab title shape
		if (titlePlaceHolder != null && !titlePlaceHolder.UserDefinedLocation && !titlePlaceHolder.UserDefinedSize)
		{
			titlePlaceHolder.Location = new RectangleF(Left + TabWidth + margins.Left,
				Top + margins.Top, Width - (margins.Left + margins.Right + TabWidth), 30);
			top = titlePlaceHolder.Bottom + margins.Top;
			// Both flags are left false so the placeholder stays eligible for the next layout
			// pass.
			titlePlaceHolder.UserDefinedSize = false;
			titlePlaceHolder.UserDefinedLocation = false;
		}

		//Position the tab body shape
		if (bodyPlaceHolder != null && !bodyPlaceHolder.UserDefinedLocation && !bodyPlaceHolder.UserDefinedSize)
		{
			bodyPlaceHolder.Location = new RectangleF(Left + TabWidth + margins.Left, top,
				Width - (margins.Left + margins.Right + TabWidth), Height - margins.Bottom - (top - Top));
			bodyPlaceHolder.UserDefinedSize = false;
			bodyPlaceHolder.UserDefinedLocation = false;
		}
	}


	/// <summary>
	/// The renderer's Commit calls this after a drag, so the next width change opens a new undo
	/// group.
	/// </summary>
	internal void ResetHistory()
	{
		tabWidthHistory?.Dispose();
		tabWidthHistory = null;
	}

	#endregion

	#region Public Properties

	internal float CustomTabWidth
	{
		get => customtabwidth;
		set
		{
			// Setting an equal value records no undo step and triggers no relayout.
			if (value != customtabwidth)
			{
				// The first change opens a group, and later changes append to it until
				// ResetHistory clears the field.
				tabWidthHistory = BeginOrAppendToUndoGrouping(tabWidthHistory, Properties.CaptureResources.Resources.TabWidth);

				customtabwidth = value;
				MakeItemSizesUniform();
				MakeDirty(true);
			}
		}
	}

	/// <summary>
	/// Returns null when there is no UndoManager. Otherwise the group captures this shape and its
	/// child Shapes before they change.
	/// </summary>
	private IUndoGroup? BeginOrAppendToUndoGrouping(IUndoGroup? appendToUndoGroup, string actionName)
	{
		var undo = UndoManager?.BeginOrAppendToUndoGrouping(appendToUndoGroup, actionName);
		undo?.Add(this);
		undo?.Add(Shapes);
		return undo;
	}


	private float MaxTabWidth => Width - minTabWidth;

	/// <summary>
	/// Clamps the custom width between 50 and Width - 50, with the minimum applied last. Example:
	/// Width 300 turns custom 400 into 250 and custom 20 into 50, while -1 gives 100. With Width 80
	/// the maximum is 30, so any custom value ends at 50.
	/// </summary>
	public float TabWidth
	{
		get
		{
			if (CustomTabWidth > 0)
			{
				var value = CustomTabWidth;
				if (value > MaxTabWidth)
					value = MaxTabWidth;

				if (value < minTabWidth)
					value = minTabWidth;

				return value;
			}

			return DefaultTabWidth;
		}
	}


	public float DefaultTabWidth => Width / 3f;

	protected override bool HasHeaderShape => true;


	/// <summary>
	/// Reading this property has a side effect: it stores the selected tab's Guid in lastselected.
	/// If that Guid no longer matches any choice, the first choice is returned.
	/// </summary>
	public TabShape? SelectedTab
	{
		get
		{
			// If we can't find a tab that is selected find the last selected tab
			// If no Tabs are selected return the first one.

			var tab = ChoiceShapes.Cast<TabShape>().FirstOrDefault(tab => tab.Selected);
			if (tab != null)
			{
				lastselected = tab.Guid;
				return tab;
			}

			tab = ChoiceShapes.Cast<TabShape>().FirstOrDefault(tab => tab.Guid == lastselected);

			if (tab != null)
				return tab;

			if (ChoiceShapes.Count > 0)
				return ChoiceShapes[0] as TabShape;
			return null;
		}
	}

	#endregion

	public override void Reset()
	{
		base.Reset();
		SetDefaultShapeAppearance();
	}


	#region Property Binding

	public override IList<object> GetDefaultShapeAppearanceKeys()
	{
		return ["Tabs Interaction"];
	}

	protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
	{
		var appearance = base.CreateDefaultShapeAppearanceInstance(key);
		appearance.SolidFill.Color = ThemeColor.FromTheme(ThemeColorType.Accent1);
		appearance.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Accent1);
		return appearance;
	}


	/// <summary>
	/// The Selected state is added only when no state of that name exists (case-insensitive), so
	/// repeated calls from Initialize and Reset don't duplicate it.
	/// </summary>
	public override void SetDefaultShapeAppearance()
	{
		base.SetDefaultShapeAppearance();

		var states = States;
		var stylemgr = QuickStyles.Load();
		states.Default.Appearance.QuickStyle = stylemgr[QuickStyles.SubtleEffectAccent6];

		if (states.FirstOrDefault(state => state.Name.Equals(SelectedName, StringComparison.OrdinalIgnoreCase)) == null)
		{
			IShapeState state2 = states.Add(SelectedName);
			state2.Appearance.Reset();
			state2.Appearance.QuickStyle = stylemgr[QuickStyles.SubtleEffectAccent3];
		}
	}

	/// <summary>
	/// The sender is switched to the "Normal" state and every other tab to its UnselectedName
	/// state, and a tab with no matching state gets null.
	/// </summary>
	internal void NotifyTabSelected(TabShape sender)
	{
		foreach (TabShape tab in ChoiceShapes)
		{
			var stateName = tab == sender ? "Normal" : tab.UnselectedName;
			tab.EditingContextState = tab.States.FirstOrDefault(state =>
				state.Name.Equals(stateName, StringComparison.OrdinalIgnoreCase)) as IShapeStateInfo;
		}

		MakeDirty(true);
	}


	public void BeginPaintingUnselected()
	{
		paintingunselected = true;
	}

	public void EndPaintingUnselected()
	{
		paintingunselected = false;
	}

	public bool PaintingUnselected => paintingunselected;


	/// <summary>
	/// Requires a state named "Normal" to exist, since its Appearance is read without a null check.
	/// Precedence is: unselected painting uses Normal, otherwise Selected when present, else
	/// Normal.
	/// </summary>
	public override IAppearance GetAppearanceFromPaintState(PaintState pstate)
	{
		if (paintingunselected)
			return States.FirstOrDefault(state =>
				state.Name.Equals("Normal", StringComparison.OrdinalIgnoreCase)).Appearance;
		IShapeState? selectedState =
			States.FirstOrDefault(state => state.Name.Equals(SelectedName, StringComparison.OrdinalIgnoreCase));
		if (selectedState == null)
			return States.FirstOrDefault(state =>
				state.Name.Equals("Normal", StringComparison.OrdinalIgnoreCase)).Appearance;
		return selectedState.Appearance;
	}

	#endregion
	
	#region ExportCore

	/// <summary>
	/// Example: FileName "out/quiz.swf" and a tab whose UniqueKey is "k1" give "out/k1_quiz.swf",
	/// with the .swf extension always used. After the loop, SelectedTabShapeForExport keeps the
	/// last tab.
	/// </summary>
	protected override void ExportCore(ExportShapeArgs args)
	{
		var fileName = args.FileName;

		foreach (TabShape tabShape in ChoiceShapes)
		{
			//We need to export for each tab state
			var selectedTabStateExportFileName = Path.Combine(Path.GetDirectoryName(fileName), tabShape.UniqueKey + "_" + Path.GetFileNameWithoutExtension(fileName) + ".swf");

			SelectedTabShapeForExport = tabShape;

			var selectedArgs = new ExportShapeArgs(args.Slide, args.Service, selectedTabStateExportFileName, args.StageObject, args.StageObjectContext, args.Context);

			base.ExportCore(selectedArgs);
		}
	}

	/// <summary>
	/// Only the default state of each shape is exported.
	/// </summary>
	protected override bool ShouldExport(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObject, IShapeStateInfo shapeState)
	{
		return base.ShouldExport(service, stageObject, shapeState) && shapeState.IsDefault;
	}

	/// <summary>
	/// Assigning null stores Guid.Empty, and the getter returns null when the found shape is not a
	/// TabShape.
	/// </summary>
	internal TabShape? SelectedTabShapeForExport { get => Shapes.GetShape(selectedtabshapeguid) as TabShape; set => selectedtabshapeguid = value != null ? value.Guid : Guid.Empty; }

	#endregion

	#region Overrides

	/// <summary>
	/// Centers the default title horizontally on the slide. Example: slide width 720 and
	/// DefaultSize.Width 400 give X 160, with height fixed at 30.
	/// </summary>
	protected override RectangleF DefaultTitleLocation
	{
		get
		{
			RectangleF r = base.DefaultTitleLocation;
			r.Width = DefaultSize.Width;
			r.Height = 30;
			r.X = (Slide.Size.Width - r.Width) / 2;
			return r;
		}
	}

	/// <summary>
	/// Each new TabShape is initialized with the slide and this interaction's Guid before the
	/// caller's action runs.
	/// </summary>
	protected override IScoringDataProvider AddChoiceInternal(Action<IShape>? initializeAction = null)
	{
		return ShapeFactory.Create<TabShape>(choice =>
		{
			choice.Initialize(Slide, Guid);
			initializeAction?.Invoke(choice);
		});
	}

	protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
	{
		base.OnChoiceAdded(e);

		// Skipped while undoing or redoing, so only fresh additions create a sub-slide.
		if (!UndoManager.IsUndoingOrRedoing)
		{
			//Create a subslide for each tab
			foreach (TabShape tab in e.Choices)
			{
				//Create sub slide
				CreateSubSlide(tab);
			}
		}
	}

	protected override bool UsesUniformLayout => true;

	/// <summary>
	/// Sorts the choices by VerticalChoiceComparer, then stacks them from Top. Example: Height 400
	/// and 4 tabs give (400 - 20) / 4 = 95 each. With no choices the loop body never runs.
	/// </summary>
	protected override void MakeItemSizesUniform()
	{
		var shapes = ChoiceShapes;
		shapes.Sort(new VerticalChoiceComparer());

		// Used as each tab's width.
		var itemLeft = TabWidth;
		var itemHeight = (Height - 20) / shapes.Count;
		var top = Top;

		foreach (var shape in shapes)
		{
			shape.Location = new RectangleF(Left, top, itemLeft, itemHeight);
			top += itemHeight;
		}
	}
	public override InteractionBranchType SupportedBranchTypes => InteractionBranchType.ByInteraction;
	public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.ByChoice;
	public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.ByChoice;

	public override PointF AddButtonPoint => BottomOfInteractionAddButtonPoint;

    /// <summary>
    /// Every added child triggers a full LayoutChoices pass so the new tab lands in the column.
    /// </summary>
    protected override void OnChildAdded(ShapeEventArgs e)
	{
		base.OnChildAdded(e);

		//Position new tab
		LayoutChoices(null);
	}

	public override Type RendererType => typeof(TabsInteractionRenderer);
	protected override Type LayerType => typeof(TabsInteractionLayer);

	

	protected override string DefaultName => Properties.CaptureResources.Resources.Tabs;
	
	protected override string InteractionTypeId => InteractionType.Tabs.ToString();

    #endregion

    /// <summary>
    /// Subslide placeholders follow the interaction's new size.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
		PositionAllSubslideShapes();
    }

	protected override void OnMoved(EventArgs e)
    {
        base.OnMoved(e);
        PositionAllSubslideShapes();
    }

    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
	{
		XElement e = base.CreateXElement(writer);
		e.Add(new XAttribute("tabW", customtabwidth));
		return e;
	}


	public override void ReadXElement(XElement xelement, IXContext context)
	{
		base.ReadXElement(xelement, context);
		// The attribute must be present, because the explicit float conversion of a null
		// XAttribute throws.
		customtabwidth = (float)xelement.Attribute("tabW");
	}

	#endregion

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		// Written under the same key SetObjectData reads back.
		info.AddValue("customtabwidth", customtabwidth);
	}

	/// <summary>
	/// Choices are laid out again once the whole object graph is restored.
	/// </summary>
	public override void OnDeserialization(object? sender)
	{
		base.OnDeserialization(sender);

		//Position tabs
		LayoutChoices(null);
	}

	/// <summary>
	/// The base class gets each entry first, and true means the entry was consumed.
	/// </summary>
	protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
	{
		if (base.SetObjectData(entry, c, context))
			return true;

		if (Serialization.GetSingle(entry, c, "customtabwidth", ref customtabwidth))
			return true;

		return false;
	}


	/// <summary>
	/// Tabs produce no player interaction object.
	/// </summary>
	public override Zaldaren.Bridgewater.Player.Quizzing.bwInteraction? GetInteractionObject(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlide slide, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
	{
		return null;
	}
}
