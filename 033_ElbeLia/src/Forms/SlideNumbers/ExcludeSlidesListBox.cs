/*
 * Lists slides grouped by scene, lets the user tick which slides count toward slide numbering, and
 * shows the resulting numbers per scene and per project, with totals underneath. SetData flattens
 * the slides into one ListBox item sequence: a GroupHeader for each scene, followed by that
 * scene's SlideData rows. Collapsing a scene removes its rows from that same sequence. Both check
 * paths, a click on a checkbox and the Space key, change IncludeInCounts and then run
 * UpdateCounts, which walks the headers in order to renumber rows and refresh the totals the
 * bottom panel paints. One BoundsCalculator supplies the column layout to the header panel, the
 * rows and the totals panel, and Save writes the edited flags back to the slides.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Zaldaren.Drawing;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.SlideNumbers
{
    /// <summary>
    /// Composite control with a column-header panel on top, an owner-drawn list in the middle and a
    /// totals panel at the bottom, all sharing one column layout.
    /// </summary>
    internal sealed class ExcludeSlidesListBox : UserControl
    {
        private static readonly Color ExpanderColor = Color.FromArgb(128, 144, 149);
        private static readonly Color RowDividerColor = Color.FromArgb(248, 248, 249);
        private static readonly Color TopPanelBackgroundColor = Color.FromArgb(236, 240, 242);
        private static readonly Color PanelColumnDividerColor = Color.FromArgb(218, 218, 218);
        /// <summary>
        /// Pen width for the horizontal lines drawn at both the top and bottom edge of every row.
        /// </summary>
        private static readonly int RowDividerWidth = 2;
        /// <summary>
        /// Shown instead of a number for excluded slides, for scenes with no included slide, and as
        /// the initial value of a row's numbers.
        /// </summary>
        private const string ValueMissingPlaceholder = "-";

        /// <summary>
        /// Works out column rectangles for a row. Left-hand columns use fixed pixel offsets from
        /// the row's left edge. Right-hand columns are measured from their header texts and cached
        /// as horizontal ranges only, with top and bottom left at 0. The row's own vertical extent
        /// is added when a caller asks for them. The cached ranges stay empty until UpdateWidth has
        /// run.
        /// </summary>
        private sealed class BoundsCalculator
        {
            private static readonly Size CheckBoxSize = new Size(18, 18);

            /// <summary>
            /// Usable layout width: the control width minus the vertical scrollbar width, as passed
            /// in by OnSizeChanged.
            /// </summary>
            private int width;

            private Rectangle sceneBounds;
            private Rectangle projectSlideNumberBounds;
            private Rectangle sceneSlideNumberBounds;
            private Rectangle slideTitleBounds;
            private Rectangle totalsTextBounds;

            /// <summary>
            /// Stores the new width and recomputes every cached column range, so the range getters
            /// reflect the latest resize.
            /// </summary>
            public void UpdateWidth(int value)
            {
                width = value;
                CalculateOffsets();
            }

            public Rectangle GetCheckBoxBounds(Rectangle itemBounds)
            {
                // Fixed 18-pixel box, 30 px in from the row's left edge and 5 px down. With the
                // 30-pixel rows this leaves 7 px below the box.
                return new Rectangle(new Point(itemBounds.Left + 30, itemBounds.Top + 5), CheckBoxSize);
            }

            public Rectangle GetExpanderBounds(Rectangle itemBounds)
            {
                // 10×10 area, the same size as the expander bitmaps. It is placed 78 px in and
                // vertically centred by taking 5 off the row's centre Y.
                return new Rectangle(
                    new Point(itemBounds.Left + 78, itemBounds.Center().Y - 5), new Size(10, 10));
            }

            public Rectangle GetStructureBounds(Rectangle itemBounds)
            {
                // Spans from 75 px in up to the left edge of the number-in-scene column, so the
                // label covers the whole tree part of the row.
                return Rectangle.FromLTRB(
                    itemBounds.Left + 75, itemBounds.Top, sceneSlideNumberBounds.Left, itemBounds.Bottom);
            }

            public Rectangle GetSlideReferenceBounds(Rectangle itemBounds)
            {
                // Fixed 37-pixel column starting at 97 px. It ends at 134, just before the
                // 137-pixel start of the title column.
                var left = itemBounds.Left + 97;
                var width = 37;
                return Rectangle.FromLTRB(left, itemBounds.Top, left + width, itemBounds.Bottom);
            }

            public Rectangle GetSlideTitleBounds(Rectangle itemBounds)
            {
                return MergeBounds(itemBounds, slideTitleBounds);
            }

            public Rectangle GetSceneBounds(Rectangle itemBounds)
            {
                return MergeBounds(itemBounds, sceneBounds);
            }

            public Rectangle GetTotalsTextBounds(Rectangle itemBounds)
            {
                return MergeBounds(itemBounds, totalsTextBounds);
            }

            public Rectangle GetSceneSlideNumberBounds(Rectangle itemBounds)
            {
                return MergeBounds(itemBounds, sceneSlideNumberBounds);
            }

            public Rectangle GetProjectSlideNumberBounds(Rectangle itemBounds)
            {
                return MergeBounds(itemBounds, projectSlideNumberBounds);
            }

            public Rectangle GetSceneNameBounds(Rectangle itemBounds)
            {
                // Scene names start at 95 px and run up to the scene-number column, so a long name
                // is trimmed before the right-hand columns.
                var left = itemBounds.Left + 95;
                return Rectangle.FromLTRB(left, itemBounds.Top, sceneBounds.Left, itemBounds.Bottom);
            }

            /// <summary>
            /// Moves a cached horizontal range by the row's left edge and takes the row's top and
            /// bottom. Example: a row at (0, 60)–(500, 90) and a cached range 137..230 give (137,
            /// 60)–(230, 90).
            /// </summary>
            private static Rectangle MergeBounds(Rectangle itemBounds, Rectangle calculatedOffsetBounds)
            {
                return Rectangle.FromLTRB(
                    itemBounds.Left + calculatedOffsetBounds.Left,
                    itemBounds.Top,
                    itemBounds.Left + calculatedOffsetBounds.Left + calculatedOffsetBounds.Width,
                    itemBounds.Bottom);
            }

            /// <summary>
            /// Lays out the three number columns from right to left. Each one is as wide as its
            /// header text measured in the 14-point semibold font, plus 20 px. Example: with width
            /// 500 and text widths 60, 70 and 80, the scene column is 420..500, in-project is
            /// 330..420 and number-in-scene is 230..330. The title column then runs from 137 to
            /// 230.
            /// </summary>
            private void CalculateOffsets()
            {
                using var font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 14);
                var sceneSlideNumberText = ElbeLia.Properties.Resources.NumberInScene;
                var inProjectText = ElbeLia.Properties.Resources.InProject;
                var sceneText = ElbeLia.Properties.Resources.SceneNumber;
                var sceneSlideNumberTextSize = TextRenderer.MeasureText(sceneSlideNumberText, font);
                var inProjectTextSize = TextRenderer.MeasureText(inProjectText, font);
                var sceneTextSize = TextRenderer.MeasureText(sceneText, font);

                sceneBounds = Rectangle.FromLTRB(width - sceneTextSize.Width - 20, 0, width, 0);
                projectSlideNumberBounds = Rectangle.FromLTRB(
                    sceneBounds.Left - inProjectTextSize.Width - 20, 0, sceneBounds.Left, 0);
                sceneSlideNumberBounds = Rectangle.FromLTRB(
                    projectSlideNumberBounds.Left - sceneSlideNumberTextSize.Width - 20, 0,
                    projectSlideNumberBounds.Left, 0);

                // Totals label starts 20 px in and may span the whole width; its string format
                // does not trim.
                totalsTextBounds = Rectangle.FromLTRB(20, 0, width, 0);
                slideTitleBounds = Rectangle.FromLTRB(137, 0, sceneSlideNumberBounds.Left, 0);
            }
        }

        /// <summary>
        /// One list item per scene. It keeps its own array of the scene's rows, so those rows stay
        /// available for counting and saving while they are removed from the list by collapsing.
        /// </summary>
        private sealed class GroupHeader
        {
            private readonly Zaldaren.Design.IScene scene;
            private readonly SlideData[] children;
            private readonly ListBox parentListBox;

            public CheckState CheckState
            {
                get
                {
                    // Derived from the children on every read, with nothing stored. Example: 0 of
                    // 3 included reads Unchecked, 3 of 3 reads Checked, 1 of 3 reads
                    // Indeterminate. A scene with no children reads Unchecked.
                    var checkedChildren = children.Count(data => data.IncludeInCounts);
                    if (checkedChildren == 0)
                    {
                        return CheckState.Unchecked;
                    }

                    if (checkedChildren == children.Length)
                    {
                        return CheckState.Checked;
                    }

                    return CheckState.Indeterminate;
                }
                set
                {
                    // The value passed in decides the new state: Unchecked excludes every child,
                    // any other state includes them all. Callers toggle by reading CheckState
                    // first.
                    var includeInCounts = value != CheckState.Unchecked;
                    foreach (var slideData in children)
                    {
                        slideData.IncludeInCounts = includeInCounts;
                    }
                }
            }

            public bool Expanded
            {
                // Expansion is inferred from whether the first child is currently in the list box.
                // A scene with no children therefore always reads as collapsed.
                get => children.Length != 0 && parentListBox.Items.Contains(children[0]);
                set
                {
                    if (children.Length == 0)
                    {
                        return;
                    }

                    // Batches the inserts and removals so the list box repaints once, at
                    // EndUpdate.
                    parentListBox.BeginUpdate();
                    // The presence check stops a second expand from inserting the children again.
                    if (value && !parentListBox.Items.Contains(children[0]))
                    {
                        var insertionIndex = parentListBox.Items.IndexOf(this);
                        // Inserting in reverse, each time directly below the header, leaves the
                        // children in their original order. Example: for A, B, C, inserting C,
                        // then B and then A at the same index gives header, A, B, C.
                        foreach (var data in children.Reverse())
                        {
                            parentListBox.Items.Insert(insertionIndex + 1, data);
                        }
                    }
                    else if (!value)
                    {
                        foreach (var data in children)
                        {
                            parentListBox.Items.Remove(data);
                        }
                    }

                    parentListBox.EndUpdate();
                }
            }

            /// <summary>
            /// The number is hidden while none of the scene's slides is included; otherwise it is
            /// the value UpdateCounts last stored.
            /// </summary>
            public string Index => CheckState == CheckState.Unchecked ? ValueMissingPlaceholder : index;
            public string Title => scene.DisplayName;

            private string index = string.Empty;

            public GroupHeader(Zaldaren.Design.IScene scene, SlideData[] children, ListBox parentListBox)
            {
                this.scene = scene;
                this.children = children;
                this.parentListBox = parentListBox;
            }

            /// <summary>
            /// currentSlideCount is the number of included slides in earlier scenes;
            /// currentSceneCount is the number given to this scene. The return value is the number
            /// of slides this scene adds. Example: 10 earlier slides and children [plain, bank of
            /// 3, excluded, plain] give scene numbers 1, 2, -, 5 and project numbers 11, 12, -, 15,
            /// and the call returns 5.
            /// </summary>
            public int UpdateCounts(int currentSlideCount, int currentSceneCount)
            {
                // Stored even for an unchecked scene, whose caller passes the previous scene's
                // number; the Index getter hides it in that case.
                index = currentSceneCount.ToString();
                var checkedSlideCount = 0;
                foreach (var data in children)
                {
                    if (!data.IncludeInCounts)
                    {
                        data.NumberInScene = ValueMissingPlaceholder;
                        data.NumberInProject = ValueMissingPlaceholder;
                        continue;
                    }

                    data.NumberInScene = (++checkedSlideCount).ToString();
                    data.NumberInProject = (currentSlideCount + checkedSlideCount).ToString();
                    // A question bank counts as several slides, so the counter moves past all of
                    // them and the next included slide skips ahead.
                    checkedSlideCount += data.EffectiveSlides - 1;
                }

                return checkedSlideCount;
            }

            public bool Save()
            {
                // Save is called before the OR so that every child is saved rather than stopping
                // at the first change. The result is true if any child wrote a new value.
                return children.Aggregate(false, (result, slideData) => slideData.Save() || result);
            }
        }

        /// <summary>
        /// Editable copy of one slide's include flag, together with the numbers shown for it. The
        /// slide itself changes only when Save runs.
        /// </summary>
        private sealed class SlideData
        {
            private readonly IStorylineSlideBase slide;

            public int EffectiveSlides
            {
                get
                {
                    // A question bank counts as its IncludeCount when that is positive; otherwise
                    // it counts as all of its question slides.
                    if (slide is IQuestionBankSlide qbs)
                    {
                        if (qbs.IncludeCount > 0)
                        {
                            return qbs.IncludeCount;
                        }

                        return qbs.GetQuestionSlides().Count();
                    }

                    return 1;
                }
            }

            public bool IncludeInCounts { get; set; }
            public string SlideTitle => slide.Name;
            public string SlideReference => slide.SlideNumber;
            public string NumberInProject { get; set; } = ValueMissingPlaceholder;
            public string NumberInScene { get; set; } = ValueMissingPlaceholder;

            public SlideData(IStorylineSlideBase slide)
            {
                this.slide = slide;
                // The checkbox starts from the slide's stored flag, so Save only reports
                // differences from that flag.
                IncludeInCounts = slide.IncludeInSlideCounts;
            }

            public bool Save()
            {
                // Writes only when the edited flag differs from the slide's flag, and reports
                // whether it wrote.
                if (slide.IncludeInSlideCounts == IncludeInCounts)
                {
                    return false;
                }

                slide.IncludeInSlideCounts = IncludeInCounts;
                return true;
            }
        }

        private IContainer components;
        private ListBox slidesListBox;
        private Panel bottomPanel;
        private Panel topPanel;

        /// <summary>
        /// Bound to the list box's native handle, so it is rebuilt each time that handle is
        /// created.
        /// </summary>
        private MetroScrollBarWrapper scrollBars;

        /// <summary>
        /// Set by UpdateCounts and SetData and read only when the bottom panel paints.
        /// </summary>
        private int totalIncludedSlides;
        private int totalScenes;
        private int totalSlides;

        private readonly BoundsCalculator boundsCalculator;
        /// <summary>
        /// -1 means no row is hovered. The value is compared against item indexes when backgrounds
        /// are painted.
        /// </summary>
        private int highlightedRow = -1;
        /// <summary>
        /// Previous selected index, kept so its row can be repainted without the selection colour
        /// when the selection moves.
        /// </summary>
        private int lastSelectedRow = -1;
        private readonly Image collapsedImage;
        private readonly Image expandedImage;

        public ExcludeSlidesListBox()
        {
            // Created before InitializeComponent because setting the control's size there can
            // already raise OnSizeChanged, which uses it.
            boundsCalculator = new BoundsCalculator();
            InitializeComponent();
            // Every row is painted by SlidesListBoxDrawItem rather than by the list box's default
            // text drawing.
            slidesListBox.DrawMode = DrawMode.OwnerDrawVariable;
            slidesListBox.ItemHeight = 30;
            slidesListBox.IntegralHeight = false;
            slidesListBox.DrawItem += SlidesListBoxDrawItem;
            slidesListBox.MouseClick += SlidesListBoxOnMouseClick;
            slidesListBox.MouseMove += SlidesListBoxOnMouseMove;
            slidesListBox.SelectionMode = SelectionMode.One;
            slidesListBox.HandleCreated += (_, __) =>
            {
                // The wrapper from any previous handle is disposed before a new one is attached to
                // the current handle.
                scrollBars?.Dispose();
                scrollBars = new MetroScrollBarWrapper(slidesListBox.Handle);
            };
            slidesListBox.SelectedIndexChanged += SlidesListBoxSelectedIndexChanged;
            slidesListBox.KeyDown += SlidesListBox_KeyDown;
            // Clears the hover highlight when the pointer leaves the list, since MouseMove is not
            // raised outside it.
            slidesListBox.MouseLeave += (_, __) =>
            {
                highlightedRow = -1;
                slidesListBox.Invalidate();
            };

            topPanel.Paint += TopPanelPaint;
            bottomPanel.Paint += BottomPanelOnPaint;

            // Both arrow images are built once and disposed in Dispose.
            expandedImage = CreateExpanderImage(true);
            collapsedImage = CreateExpanderImage(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                expandedImage?.Dispose();
                collapsedImage?.Dispose();
                scrollBars?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Scenes appear in the order of their first slide, and slides keep their input order
        /// within a scene. Every scene starts expanded because its rows are added right after its
        /// header. Items are appended to whatever the list already holds, and at least one slide is
        /// required, since setting SelectedIndex to 0 on an empty list box throws.
        /// </summary>
        public void SetData(IStorylineSlideBase[] slides)
        {
            slidesListBox.Items.AddRange(slides
                .Select(slide => (slideData: new SlideData(slide), scene: slide.Scene))
                .ToArray()
                .GroupBy(data => data.scene)
                .SelectMany(grouping =>
                {
                    var slideData = grouping.Select(tuple => tuple.slideData).ToArray();
                    // The header and its rows are joined as plain objects so both item types share
                    // one list and are told apart by type in drawing and input handling.
                    return new[] { new GroupHeader(grouping.Key, slideData, slidesListBox) }.Concat<object>(slideData);
                })
                .ToArray());
            // Counted right after loading, while every row is still in the list. This total covers
            // all slides, whether included or not, and is the denominator shown in the totals.
            totalSlides = slidesListBox.Items.OfType<SlideData>().Sum(data => data.EffectiveSlides);
            slidesListBox.SelectedIndex = 0;
            // Fills in every row number and the totals before the first paint.
            UpdateCounts();
        }

        private void SlidesListBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // check/uncheck slides/scenes
                case Keys.Space when slidesListBox.SelectedItem is not null:
                    // Space toggles the selected header or row, and the counts are renumbered
                    // straight away.
                    ToggleCheckedState(slidesListBox.SelectedItem);
                    slidesListBox.Invalidate();
                    UpdateCounts();
                    break;

                // expand/collapse scenes
                case Keys.Left when slidesListBox.SelectedItem is GroupHeader { Expanded: true } groupHeader:
                    // Left collapses only an expanded header and Right expands only a collapsed
                    // one; the key is then marked handled so it is not processed further.
                    groupHeader.Expanded = false;
                    e.Handled = true;
                    break;
                case Keys.Right when slidesListBox.SelectedItem is GroupHeader { Expanded: false } groupHeader:
                    groupHeader.Expanded = true;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Paints the totals row: a label, "included/total" centred in the in-project column, and
        /// the count of numbered scenes in the scene column. Every rectangle is trimmed by the
        /// scrollbar width so these columns line up with the list rows above.
        /// </summary>
        private void BottomPanelOnPaint(object sender, PaintEventArgs e)
        {
            var rectangle = new Rectangle(Point.Empty, bottomPanel.ClientSize);

            using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowBottomPanelColor))
            {
                e.Graphics.FillRectangle(brush, rectangle);
            }

            using (var pen = new Pen(MetroTheme.ColorTable.FormBottomPanelSeperatorColor))
            {
                e.Graphics.DrawLine(pen, rectangle.TopLeft(), rectangle.TopRight());
            }

            // Padding 11 shortens the column divider at both ends within this 50-pixel panel.
            DrawPanelColumnDivider(e, 11);

            using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                using var font = new DeviceIndependentFont(MetroTheme.Fontname, 13);
                using var semiBoldFont = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 14);
                using var centredStringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter,
                    FormatFlags = StringFormatFlags.NoWrap
                };
                using var leftCentredStringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Near,
                    Trimming = StringTrimming.None,
                    FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces
                };

                e.Graphics.DrawString(
                    ElbeLia.Properties.Resources.Totals,
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetTotalsTextBounds(rectangle.TrimRight(MetroScrollBarRenderer
                        .VerticalScrollBarWidth)),
                    leftCentredStringFormat);

                // The included count is drawn semibold and "/total" in the regular font. The two
                // parts are measured separately, centred together as one block, then drawn side by
                // side. Example: widths of 20 and 25 give a 45-wide block; the first part starts 1
                // px in and the second starts 20 px in.
                var includedSlideNumber = totalIncludedSlides.ToString();
                var totalSlideNumber = $"/{totalSlides}";
                var includedSlideSize = e.Graphics.MeasureString(
                    includedSlideNumber,
                    semiBoldFont,
                    PointF.Empty,
                    leftCentredStringFormat);
                var totalSlideSize = e.Graphics.MeasureString(
                    totalSlideNumber,
                    font,
                    PointF.Empty,
                    leftCentredStringFormat);
                var includedSlideSizeCombined = new RectangleF(
                    0f,
                    0f,
                    includedSlideSize.Width + totalSlideSize.Width,
                    Math.Max(includedSlideSize.Height, totalSlideSize.Height));
                var includedSlidesBounds = ((RectangleF)boundsCalculator
                    .GetProjectSlideNumberBounds(rectangle
                        .TrimRight(MetroScrollBarRenderer.VerticalScrollBarWidth)))
                    .RelativeCenter(includedSlideSizeCombined);
                var includedSlideTextRectangle = new RectangleF(
                    includedSlidesBounds.Location.X + 1,
                    includedSlidesBounds.Y,
                    includedSlideSize.Width,
                    includedSlideSizeCombined.Height);
                var totalSlideTextRectangle = new RectangleF(
                    includedSlidesBounds.Location.X + includedSlideSize.Width,
                    includedSlidesBounds.Y,
                    totalSlideSize.Width,
                    includedSlideSizeCombined.Height);

                e.Graphics.DrawString(
                    includedSlideNumber,
                    semiBoldFont,
                    brush,
                    includedSlideTextRectangle,
                    leftCentredStringFormat);
                e.Graphics.DrawString(
                    totalSlideNumber,
                    font,
                    brush,
                    totalSlideTextRectangle,
                    leftCentredStringFormat);
                // Number of scenes that have at least one included slide, as counted by
                // UpdateCounts.
                e.Graphics.DrawString(
                    $"{totalScenes}",
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetSceneBounds(rectangle.TrimRight(MetroScrollBarRenderer.VerticalScrollBarWidth)),
                    centredStringFormat);
            }
        }

        /// <summary>
        /// Paints the column headings from the same calculator the rows use, so headings and values
        /// line up. The clip rectangle is used as the panel's bounds.
        /// </summary>
        private void TopPanelPaint(object sender, PaintEventArgs e)
        {
            using (var brush = new SolidBrush(TopPanelBackgroundColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }

            using (var pen = new Pen(MetroTheme.ColorTable.FormBottomPanelSeperatorColor))
            {
                e.Graphics.DrawLine(pen, e.ClipRectangle.BottomLeft(), e.ClipRectangle.BottomRight());
            }

            // Padding 6 shortens the divider within this 34-pixel panel.
            DrawPanelColumnDivider(e, 6);

            using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                using var semiBoldFont = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 13);
                using var stringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Near,
                    Trimming = StringTrimming.EllipsisCharacter,
                    FormatFlags = StringFormatFlags.NoWrap
                };

                e.Graphics.DrawString(ElbeLia.Properties.Resources.Structure,
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetStructureBounds(e.ClipRectangle),
                    stringFormat);

                using var stringFormatCentered = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter,
                    FormatFlags = StringFormatFlags.NoWrap
                };
                e.Graphics.DrawString(ElbeLia.Properties.Resources.NumberInScene,
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetSceneSlideNumberBounds(e.ClipRectangle),
                    stringFormatCentered);
                e.Graphics.DrawString(ElbeLia.Properties.Resources.InProject,
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetProjectSlideNumberBounds(e.ClipRectangle),
                    stringFormatCentered);
                e.Graphics.DrawString(ElbeLia.Properties.Resources.SceneNumber,
                    semiBoldFont,
                    brush,
                    boundsCalculator.GetSceneBounds(e.ClipRectangle),
                    stringFormatCentered);
            }
        }

        /// <summary>
        /// Draws a vertical line at the left edge of the scene column, shortened by the given
        /// padding at the top and bottom. The graphics state is saved and restored so anti-aliasing
        /// does not carry over to later drawing.
        /// </summary>
        private void DrawPanelColumnDivider(PaintEventArgs e, int padding)
        {
            using (var pen = new Pen(PanelColumnDividerColor))
            {
                var rectangle = boundsCalculator.GetSceneBounds(e.ClipRectangle);
                rectangle.Inflate(0, -padding);
                var state = e.Graphics.Save();
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawLine(pen, rectangle.TopLeft(), rectangle.BottomLeft());
                e.Graphics.Restore(state);
            }
        }

        /// <summary>
        /// IndexFromPoint returns a negative value when the point is below the last item; the range
        /// check turns that into false with a null item.
        /// </summary>
        private bool TryGetListBoxItem(Point point, out object item, out int index)
        {
            item = null;
            index = slidesListBox.IndexFromPoint(point);
            if (index < 0 || index >= slidesListBox.Items.Count)
            {
                return false;
            }

            item = slidesListBox.Items[index];
            return true;
        }

        private void SlidesListBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Repaints the previously selected row so it loses the selection colour. The bounds
            // check guards against that row having been removed by a collapse.
            if (lastSelectedRow >= 0 && lastSelectedRow < slidesListBox.Items.Count)
            {
                slidesListBox.Invalidate(slidesListBox.GetItemRectangle(lastSelectedRow));
            }

            lastSelectedRow = slidesListBox.SelectedIndex;
        }

        /// <summary>
        /// Repaints only the newly hovered row and the previous one. Points below the last item
        /// leave the existing highlight in place.
        /// </summary>
        private void SlidesListBoxOnMouseMove(object sender, MouseEventArgs e)
        {
            if (!TryGetListBoxItem(e.Location, out _, out var index))
            {
                return;
            }

            if (index != highlightedRow)
            {
                slidesListBox.Invalidate(slidesListBox.GetItemRectangle(index));
                if (highlightedRow >= 0 && highlightedRow < slidesListBox.Items.Count)
                {
                    slidesListBox.Invalidate(slidesListBox.GetItemRectangle(highlightedRow));
                }

                highlightedRow = index;
            }
        }

        private void SlidesListBoxOnMouseClick(object sender, MouseEventArgs e)
        {
            if (!TryGetListBoxItem(e.Location, out var item, out var index))
            {
                return;
            }

            // A click inside the checkbox toggles inclusion for a row or a whole scene. A click
            // elsewhere on a header toggles its expansion.
            if (boundsCalculator.GetCheckBoxBounds(slidesListBox.GetItemRectangle(index)).Contains(e.Location))
            {
                ToggleCheckedState(item);
                UpdateCounts();
                slidesListBox.Invalidate();
            }
            else if (item is GroupHeader header)
            {
                header.Expanded = !header.Expanded;
            }
        }

        /// <summary>
        /// A header becomes fully included only from Unchecked; from Checked or Indeterminate every
        /// child is excluded. A slide row simply flips its flag.
        /// </summary>
        private static void ToggleCheckedState(object listboxItem)
        {
            switch (listboxItem)
            {
                case GroupHeader groupHeader:
                    groupHeader.CheckState = groupHeader.CheckState == CheckState.Unchecked
                        ? CheckState.Checked
                        : CheckState.Unchecked;
                    return;
                case SlideData slideData:
                    slideData.IncludeInCounts = !slideData.IncludeInCounts;
                    return;
            }
        }

        private void SlidesListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            // Each row is drawn into a buffer that has its origin at the row's top-left, so the
            // helpers receive bounds starting at (0, 0). Render then copies the buffer back to the
            // row's place on screen.
            using var graphics = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(e.Graphics, e.Bounds);
            var drawItemEventArgs = new DrawItemEventArgs(
                graphics.Graphics, e.Font, new Rectangle(Point.Empty, e.Bounds.Size), e.Index, e.State);

            switch (slidesListBox.Items[e.Index])
            {
                case GroupHeader groupHeader:
                    DrawHeader(groupHeader, drawItemEventArgs);
                    break;
                case SlideData slideData:
                    DrawSlide(slideData, drawItemEventArgs);
                    break;
            }

            graphics.Render();
        }

        /// <summary>
        /// Column positions depend on the width, so the layout is recomputed without the scrollbar
        /// width and all three parts are repainted.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            boundsCalculator.UpdateWidth(Width - MetroScrollBarRenderer.VerticalScrollBarWidth);
            topPanel.Invalidate();
            bottomPanel.Invalidate();
            slidesListBox.Invalidate();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Draws a right-pointing triangle in a 10×10 bitmap. Rotating it 90° clockwise turns it to
        /// point down for expanded headers.
        /// </summary>
        private static Image CreateExpanderImage(bool rotate)
        {
            var image = new Bitmap(10, 10);
            using (var brush = new SolidBrush(ExpanderColor))
            using (var graphics = Graphics.FromImage(image))
            {
                var state = graphics.Save();
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPolygon(brush, new[]
                {
                    new Point(3, 0),
                    new Point(3, 10),
                    new Point(8, 5),
                    new Point(3, 0),
                });
                graphics.Restore(state);
            }

            if (rotate)
            {
                image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }

            return image;
        }

        /// <summary>
        /// Renumbers scenes and slides in list order. A scene gets the next number only when at
        /// least one of its slides is included. Headers are never removed from the list, and each
        /// header counts its own child array, so collapsed scenes still count. Example: scenes with
        /// 3, 0 and 2 included slides become scenes 1, -, 2 with 5 included slides in total.
        /// </summary>
        private void UpdateCounts()
        {
            var currentSlideCount = 0;
            var currentSceneCount = 0;
            foreach (var groupHeader in slidesListBox.Items.OfType<GroupHeader>())
            {
                if (groupHeader.CheckState != CheckState.Unchecked)
                {
                    currentSceneCount++;
                }

                var increment = groupHeader.UpdateCounts(currentSlideCount, currentSceneCount);
                currentSlideCount += increment;
            }

            totalScenes = currentSceneCount;
            totalIncludedSlides = currentSlideCount;
            // Only the bottom panel is repainted here; callers invalidate the list themselves.
            bottomPanel.Invalidate();
        }

        /// <summary>
        /// Paints a slide row: background, checkbox, reference, title, and its numbers in the scene
        /// and in the project.
        /// </summary>
        private void DrawSlide(SlideData slideData, DrawItemEventArgs drawItemEventArgs)
        {
            DrawRowBackground(slideData, drawItemEventArgs);
            drawItemEventArgs.DrawFocusRectangle();

            var checkBoxBounds = boundsCalculator.GetCheckBoxBounds(drawItemEventArgs.Bounds);
            var state = slideData.IncludeInCounts ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            MetroRenderer.DrawCheckBox(drawItemEventArgs.Graphics, state, checkBoxBounds);

            // The text colour reflects both selection and inclusion, so an excluded slide looks
            // dimmed whether it is selected or not.
            using var brush = new SolidBrush(GetTextColor(drawItemEventArgs.State.HasFlag(DrawItemState.Selected),
                slideData.IncludeInCounts));
            drawItemEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            using var font = new DeviceIndependentFont(MetroTheme.Fontname, 13);
            using var stringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Near,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };
            using var centredStringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            drawItemEventArgs.Graphics.DrawString(
                slideData.SlideReference,
                font,
                brush,
                boundsCalculator.GetSlideReferenceBounds(drawItemEventArgs.Bounds),
                stringFormat);
            drawItemEventArgs.Graphics.DrawString(
                slideData.SlideTitle,
                font,
                brush,
                boundsCalculator.GetSlideTitleBounds(drawItemEventArgs.Bounds),
                stringFormat);
            drawItemEventArgs.Graphics.DrawString(
                slideData.NumberInScene,
                font,
                brush,
                boundsCalculator.GetSceneSlideNumberBounds(drawItemEventArgs.Bounds),
                centredStringFormat);
            drawItemEventArgs.Graphics.DrawString(
                slideData.NumberInProject,
                font,
                brush,
                boundsCalculator.GetProjectSlideNumberBounds(drawItemEventArgs.Bounds),
                centredStringFormat);

            DrawRowDividers(drawItemEventArgs);
        }

        /// <summary>
        /// Selection takes precedence over hover. The hovered row is found by comparing the item's
        /// current list index with highlightedRow.
        /// </summary>
        private void DrawRowBackground(object item, DrawItemEventArgs drawItemEventArgs)
        {
            var brushColor = slidesListBox.BackColor;
            if (drawItemEventArgs.State.HasFlag(DrawItemState.Selected))
            {
                brushColor = MetroTheme.ColorTable.BaseColor;
            }
            else if (highlightedRow == slidesListBox.Items.IndexOf(item))
            {
                brushColor = MetroTheme.ColorTable.ControlHoverColor;
            }

            using (var brush = new SolidBrush(brushColor))
            {
                drawItemEventArgs.Graphics.FillRectangle(brush, drawItemEventArgs.Bounds);
            }
        }

        /// <summary>
        /// Draws a 2-pixel light line along both the bottom and top edges of the row, to separate
        /// it from its neighbours.
        /// </summary>
        private static void DrawRowDividers(DrawItemEventArgs drawItemEventArgs)
        {
            using (var pen = new Pen(RowDividerColor, RowDividerWidth))
            {
                drawItemEventArgs.Graphics.DrawLine(
                    pen,
                    drawItemEventArgs.Bounds.BottomLeft(),
                    drawItemEventArgs.Bounds.BottomRight());
                drawItemEventArgs.Graphics.DrawLine(
                    pen,
                    drawItemEventArgs.Bounds.TopLeft(),
                    drawItemEventArgs.Bounds.TopRight());
            }
        }

        /// <summary>
        /// Saves through the headers, so slides in collapsed scenes are saved too. Every header is
        /// saved, and the result is true if any slide changed.
        /// </summary>
        public bool Save()
        {
            return slidesListBox.Items.OfType<GroupHeader>().Aggregate(false, (result, groupHeader) =>
                groupHeader.Save() || result);
        }

        private void DrawHeader(GroupHeader header, DrawItemEventArgs drawItemEventArgs)
        {
            DrawRowBackground(header, drawItemEventArgs);
            drawItemEventArgs.DrawFocusRectangle();

            var checkBoxBounds = boundsCalculator.GetCheckBoxBounds(drawItemEventArgs.Bounds);
            // The tri-state scene value maps onto the checkbox glyph, with a partly included scene
            // drawn as mixed.
            var state = header.CheckState switch
            {
                CheckState.Unchecked => CheckBoxState.UncheckedNormal,
                CheckState.Checked => CheckBoxState.CheckedNormal,
                CheckState.Indeterminate => CheckBoxState.MixedNormal,
                _ => throw new ArgumentOutOfRangeException()
            };
            MetroRenderer.DrawCheckBox(drawItemEventArgs.Graphics, state, checkBoxBounds);

            var expanderBounds = boundsCalculator.GetExpanderBounds(drawItemEventArgs.Bounds);
            // The down arrow is drawn when the scene's rows are in the list, and the right arrow
            // when they are not.
            drawItemEventArgs.Graphics.DrawImageUnscaled(header.Expanded ? expandedImage : collapsedImage,
                expanderBounds);

            // The scene's text uses the full colour only when all of its slides are included; a
            // partly included scene is drawn in the dimmed colour.
            using var brush = new SolidBrush(GetTextColor(
                drawItemEventArgs.State.HasFlag(DrawItemState.Selected),
                header.CheckState == CheckState.Checked));
            drawItemEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            using (var font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 13))
            using (var stringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            })
            {
                drawItemEventArgs.Graphics.DrawString(
                    header.Title,
                    font,
                    brush,
                    boundsCalculator.GetSceneNameBounds(drawItemEventArgs.Bounds),
                    stringFormat);
            }

            using (var indexFont = new DeviceIndependentFont(MetroTheme.Fontname, 13))
            using (var centredStringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            })
            {
                // Header index is the scene number, or the placeholder when none of the scene's
                // slides is included.
                drawItemEventArgs.Graphics.DrawString(
                    header.Index,
                    indexFont,
                    brush,
                    boundsCalculator.GetSceneBounds(drawItemEventArgs.Bounds),
                    centredStringFormat);
            }

            DrawRowDividers(drawItemEventArgs);
        }

        /// <summary>
        /// Picks one of four colours: white for an included selected row, and a disabled colour for
        /// an excluded one, with different disabled colours for selected and unselected rows.
        /// </summary>
        private Color GetTextColor(bool selected, bool includeInCounts)
        {
            if (selected)
            {
                if (!includeInCounts)
                {
                    return MetroTheme.ColorTable.ButtonNormalDisabledColor;
                }

                return Color.White;
            }

            if (!includeInCounts)
            {
                return MetroTheme.ColorTable.ButtonTextDisabledColor;
            }

            return MetroTheme.ColorTable.WindowTextColor;
        }

        /// <summary>
        /// Builds the child controls. The fill-docked list is added first so the top and bottom
        /// panels dock before it and it fills the space between them. The panels' maximum heights
        /// of 34 and 50 fix their sizes.
        /// </summary>
        private void InitializeComponent()
        {
            slidesListBox = new ListBox();
            bottomPanel = new Panel();
            topPanel = new Panel();
            SuspendLayout();
            // 
            // slidesListBox
            // 
            slidesListBox.BorderStyle = BorderStyle.None;
            slidesListBox.Dock = DockStyle.Fill;
            slidesListBox.FormattingEnabled = true;
            slidesListBox.Location = new Point(0, 34);
            slidesListBox.Name = "slidesListBox";
            slidesListBox.Size = new Size(339, 100);
            slidesListBox.TabIndex = 0;
            // 
            // bottomPanel
            // 
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Location = new Point(0, 134);
            bottomPanel.Margin = new Padding(0);
            bottomPanel.MaximumSize = new Size(0, 50);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Size = new Size(339, 50);
            bottomPanel.TabIndex = 1;
            // 
            // topPanel
            // 
            topPanel.Dock = DockStyle.Top;
            topPanel.Location = new Point(0, 0);
            topPanel.Margin = new Padding(0);
            topPanel.MaximumSize = new Size(0, 34);
            topPanel.Name = "topPanel";
            topPanel.Size = new Size(339, 34);
            topPanel.TabIndex = 2;
            // 
            // ExcludeSlidesListBox
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(slidesListBox);
            Controls.Add(bottomPanel);
            Controls.Add(topPanel);
            DoubleBuffered = true;
            Margin = new Padding(0);
            Name = "ExcludeSlidesListBox";
            Size = new Size(339, 168);
            ResumeLayout(false);
        }
    }
}
