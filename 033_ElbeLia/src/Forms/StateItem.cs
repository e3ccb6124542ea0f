/*
 * Shows one shape state as a card with an icon, a name and a thumbnail that an IThumbnailFactory
 * renders asynchronously. Painting calls DrawThumbnail, which calls GetThumbnail to start or
 * replace a request. The callback swaps in the finished thumbnail under _thumblocker and repaints.
 * Thumbnail-changed events and requests blocked by a layer drag go through a throttled subject
 * that repaints on the dispatcher. Mouse events drive hover preview, selection and drag reordering
 * on the owning StatesPanel. Dispose unhooks the source and releases the thumbnail, the animation
 * and the tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Vectors;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Bitmap = System.Drawing.Bitmap;
using Brushes = System.Drawing.Brushes;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Graphics = System.Drawing.Graphics;
using GraphicsUnit = System.Drawing.GraphicsUnit;
using Image = System.Drawing.Image;
using ImageAnimator = System.Drawing.ImageAnimator;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using SolidBrush = System.Drawing.SolidBrush;
using StringAlignment = System.Drawing.StringAlignment;
using StringFormat = System.Drawing.StringFormat;
using StringFormatFlags = System.Drawing.StringFormatFlags;
using StringTrimming= System.Drawing.StringTrimming;

namespace ElbeLia.Forms
{
    [ToolboxItem(false)]
    internal sealed class StateItem : Panel
    {
        /// <summary>
        /// Guards _thumb and _result, which the paint thread and the thumbnail callback both touch.
        /// DrawThumbnail takes it before calling GetThumbnail, which takes it again; Monitor locks
        /// allow the same thread to re-enter.
        /// </summary>
        private readonly object _thumblocker = new();
        /// <summary>
        /// Passed with every BeginGetThumbnail call made by this item.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();
        private readonly StatesPanel _panel;
        private IAsyncResult _result;
        private IThumbnail _thumb;
        /// <summary>
        /// Holds the boxed size of the latest request. The callback compares against it so that
        /// only the newest result is kept.
        /// </summary>
        private object asyncstate;
        private Image workingimage;
        private bool dragging;
        private ToolTipEx toolTip;
        private Rectangle iconBounds;
        private readonly ISubject<Unit> invalidateThumbNailSubject;
        private readonly IDisposable invalidateThumbNailSubscription;

        public IThumbnailFactory Source { get; private set; }
        public IShapeState State => Source as IShapeState;
        internal Point MouseDownPoint { get; private set; }

        private bool IsBuiltInState => State == null || State.IsBuiltIn || State.IsDragDrop;

        private bool IsNormalState => State == null || State.IsDefault;


        /// <summary>
        /// Starts a request when one is needed and returns whatever thumbnail is already held, even
        /// one of a different size. That way the old image stays on screen until the new one
        /// arrives. Example: a request for 120 is pending and a call asks for 150, so the pending
        /// request is cancelled and one for 150 starts. A maxSize of 0 or less starts no request.
        /// </summary>
        private Image GetThumbnail(int maxSize)
        {
            lock (_thumblocker)
            {
                // A new request is needed when a pending request is for a different size, or,
                // with none pending, when there is no valid thumbnail or it has a different size.
                if (_result != null ? (int)_result.AsyncState != maxSize :
                    _thumb is not { IsValid: true } || _thumb.PreferredSize != maxSize)
                {
                    var factory = Source;
                    if (factory != null)
                    {
                        // While the shape's layer is being dragged, no thumbnail is rendered. A
                        // throttled repaint is queued instead, so the request is tried again
                        // later.
                        if (factory is IShapeState shapeState && shapeState.Shape.Layer.IsDragging)
                        {
                            InvalidateThumbnail();
                            return null;
                        }

                        if (factory is IShape shape && shape.Layer.IsDragging)
                        {
                            InvalidateThumbnail();
                            return null;
                        }

                        if (_result != null)
                        {
                            factory.Cancel(_result);
                        }

                        if (maxSize > 0)
                        {
                            asyncstate = maxSize;
                            _result = factory.BeginGetThumbnail(GetThumbnailCallback, maxSize, asyncstate, thumbnailid);
                        }
                    }
                }

                if (_thumb != null)
                {
                    return _thumb.Image;
                }
            }

            return null;
        }

        /// <summary>
        /// This can run off the UI thread, which is why it ends with the Invalidate overload that
        /// marshals through BeginInvoke. Results whose state no longer matches the latest
        /// asyncstate, as judged by ThumbnailFactory.StateIsEqual, are disposed at once. _result is
        /// cleared only for the matching request.
        /// </summary>
        private void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            var factory = Source;
            if (factory != null)
            {
                var thumb = factory.EndGetThumbnail(asyncResult);
                if (ThumbnailFactory.StateIsEqual(asyncResult.AsyncState, asyncstate))
                {
                    lock (_thumblocker)
                    {
                        // The new thumbnail is published before the old one is disposed, and both
                        // steps happen under the lock, so paint never sees a disposed image.
                        var old = _thumb;
                        _thumb = thumb;
                        old?.Dispose();
                        _result = null;
                    }

                    Invalidate();
                }
                else
                {
                    thumb.Dispose();
                }
            }
        }

        private void FrameChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Requests a thumbnail sized to the larger side of bounds; for example, bounds of 200x120
        /// ask for 200. Until a thumbnail exists, an animated stock image is shown. FrameChanged
        /// repaints on each frame of that animation, and UpdateFrames advances it.
        /// </summary>
        internal void DrawThumbnail(Graphics g, Rectangle bounds)
        {
            if (Source != null)
            {
                lock (_thumblocker)
                {
                    var image = GetThumbnail(Math.Max(bounds.Width, bounds.Height));
                    if (image == null)
                    {
                        if (workingimage == null)
                        {
                            workingimage = StockResources.GetImage(StockImages.RecordingPause);
                            ImageAnimator.Animate(workingimage, FrameChanged);
                        }

                        ImageAnimator.UpdateFrames();
                        image = workingimage;
                    }
                    else if (workingimage != null)
                    {
                        ImageAnimator.StopAnimate(workingimage, FrameChanged);
                        workingimage.Dispose();
                        workingimage = null;
                    }

                    if (image != null)
                    {
                        var unit = GraphicsUnit.Pixel;
                        var imageBounds = image.GetBounds(ref unit);

                        // The image is drawn into the rectangle that
                        // DrawingHelper.ShrinkImageToFit returns, not stretched to fill bounds.
                        var imageRect = DrawingHelper.ShrinkImageToFit(bounds, imageBounds, image);

                        g.DrawImage(image, imageRect, imageBounds, unit);
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var g = e.Graphics;
            var cardRect = ClientRectangle;
            // While dragging, the card fills the client area less one pixel, so that
            // DrawRectangle's outline, which reaches one pixel past width and height, stays
            // visible. Otherwise the card is inset 4 px on each side and 10 px top and bottom.
            if (dragging)
            {
                cardRect.Width--;
                cardRect.Height--;
            }
            else
            {
                cardRect.Inflate(-4, -10);
            }
            // Example: a 160x200 client gives a card at (4,10) sized 152x180 and an image area
            // from (14,40) to (146,145), which is 132x105. The 45 px left below the image holds
            // the name.
            var imageRect = Rectangle.FromLTRB(cardRect.Left+10, cardRect.Top + 30, cardRect.Right-10, cardRect.Bottom - 45);

            // The order sets the layering: card fill first, then the highlight, icon and name, and
            // the thumbnail last.
            DrawCard();
            DrawHighlight();
            DrawIcon();
            DrawName();
            DrawStateImage();
            void DrawCard()
            {
                using var cardBrush = new SolidBrush(MetroTheme.ColorTable.WindowColor);
                using var cardPen = new Pen(MetroTheme.ColorTable.StageBackgroundColor);
                g.FillRectangle(cardBrush, cardRect);
                g.DrawRectangle(cardPen, cardRect);
            }
            void DrawHighlight()
            {
                var inEditMode = StatesTab.InEditMode;
                // Selection is drawn only in edit mode and hover only outside it. In all other
                // cases the panel paints its drag indicator for this item instead.
                bool isSelected = inEditMode && _panel.SelectedItem == this;

                var highLightRect = cardRect;
                highLightRect.Inflate(2, 2);

                if (hovered && !inEditMode)
                {
                    using var hoverPen = new Pen(MetroTheme.ColorTable.TriggerSelectedColor, 1);
                    g.DrawRectangle(hoverPen, highLightRect);
                }
                else if (isSelected)
                {
                    // The 2 px selection pen is drawn one pixel larger than the 1 px hover
                    // outline.
                    highLightRect.Width++;
                    highLightRect.Height++;

                    using var selectedPen = new Pen(MetroTheme.ColorTable.TriggerSelectedColor, 2);
                    g.DrawRectangle(selectedPen, highLightRect);
                }
                else
                {
                    _panel.PaintChildDragIndicator(this, g);
                }

            }
            void DrawIcon()
            {
                // Cards shorter than 32 px draw no icon or name.
                if (cardRect.Height < 32)
                {
                    return;
                }

                // The normal state gets the Next16 image and other built-in or drag-drop states
                // get a lock. User states get no icon. iconBounds is kept for the tooltip hit test
                // in OnMouseMove.
                using var iconImage = IsNormalState ? StockResources.GetImage(StockImages.Next16) : (IsBuiltInState ? StockResources.GetImage(StockImages.LockClosed16) : null);
                if (iconImage != null)
                {
                    iconBounds = new Rectangle(new Point(cardRect.X + 4, cardRect.Y + 6), iconImage.Size);
                    g.DrawImage(iconImage, iconBounds.Location);
                }
            }
            void DrawName()
            {
                if (cardRect.Height < 32)
                {
                    return;
                }

                // The name sits between 4 px below the image and 4 px above the card's bottom. It
                // is one centred line, trimmed with an ellipsis.
                var textpos = Rectangle.FromLTRB(imageRect.Left, imageRect.Bottom + 4, imageRect.Right, cardRect.Bottom - 4);

                var font = new DeviceIndependentFont(MetroTheme.SymbolsFontname, 10,FontStyle.Regular,GraphicsUnit.Point);
                using var format = new StringFormat(StringFormat.GenericTypographic) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };

                format.FormatFlags |= StringFormatFlags.NoWrap;
                // Built-in state names use the selection colour, so they stand out from user
                // states.
                using var textBrush = new SolidBrush(IsBuiltInState ? MetroTheme.ColorTable.TriggerSelectedColor : MetroTheme.ColorTable.LabelTextColor);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.DrawString(ToString(), font, textBrush, textpos, format);
            }
            void DrawStateImage()
            {
                // Skips the thumbnail when the image area is under 2 px tall, for example when the
                // card is small.
                if (imageRect.Height < 2)
                {
                    return;
                }

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                DrawThumbnail(g, imageRect);
            }
        }
        /// <summary>
        /// Built only from the client area with fixed insets: a band 20 px tall ending 8 px above
        /// the bottom. It does not use the layout that OnPaint computes.
        /// </summary>
        public Rectangle GetNameRectangle()
        {
            var bounds = ClientRectangle;
            return Rectangle.FromLTRB(bounds.Left + 4, bounds.Bottom - 28, bounds.Right - 4, bounds.Bottom - 8);
        }
        /// <summary>
        /// The area above the 28 px bottom band, inset 4 px from the other edges.
        /// </summary>
        public Rectangle GetImageRectangle()
        {
            var bounds = ClientRectangle;
            return Rectangle.FromLTRB(bounds.Left + 4, bounds.Top + 4, bounds.Right - 4, bounds.Bottom - 28);
        }
        public StateItem(StatesPanel panel, IThumbnailFactory state)
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            _panel = panel;
            Source = state;
            (Source as IThumbnailSource).ThumbnailChanged += Source_ThumbnailChanged;
            Dock = DockStyle.Left;
            BackColor = MetroTheme.ColorTable.SidePanelBackColor;
            toolTip = new Zaldaren.Windows.Forms.ToolTipEx();
            invalidateThumbNailSubject = new Subject<Unit>();
            // Throttle emits only after 500 ms with no new signal, so a burst of changes causes
            // one repaint. DispatcherScheduler.Current is captured on the constructing thread.
            // While any mouse button is held, the signal is pushed again, which defers the repaint
            // until the button is released.
            invalidateThumbNailSubscription = invalidateThumbNailSubject
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOn(DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    if (MouseButtons != MouseButtons.None)
                    {
                        invalidateThumbNailSubject.OnNext(Unit.Default);
                        return;
                    }

                    if (!IsDisposed)
                    {
                        Invalidate();
                    }
                });
        }

        private void InvalidateThumbnail()
        {
            invalidateThumbNailSubject.OnNext(Unit.Default);
        }

        private void Source_ThumbnailChanged(object sender, EventArgs e)
        {
            InvalidateThumbnail();
        }

        /// <summary>
        /// Hides the parameterless Control.Invalidate for calls made inside this class. Calls from
        /// other threads are re-posted to the UI thread before the client area is invalidated.
        /// </summary>
        private void Invalidate()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Invalidate));
            }
            else
            {
                Invalidate(ClientRectangle);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (!StatesTab.InEditMode)
            {
                _panel.Tab.EditStates();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Stored for drag detection. OnMouseMove treats any left-button move away from this
            // point as the start of a drag.
            MouseDownPoint = e.Location;
            _panel.SelectedItem = this;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Hovered = true;
            // Even a one-pixel move with the left button starts a reorder, and the tooltip logic
            // is skipped while dragging.
            if (e.Button == MouseButtons.Left && e.Location != MouseDownPoint)
            {
                dragging = true;
                _panel.NotifyDragReorder();
                return;
            }

            // Only built-in states show a tooltip, and only over the icon. Elsewhere it is set to
            // an empty string.
            if (IsBuiltInState)
            {
                var tip = IsNormalState ? Properties.Resources.NormalStateToolTip : Properties.Resources.BuiltInStateToolTip;
                toolTip.SetToolTip(this, iconBounds.Contains(e.Location) ? tip : string.Empty);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
            // Runs on every mouse-up, whether or not a drag took place.
            _panel.CommitDragReorder();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Hovered = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hovered = false;
        }

        private bool hovered;

        private bool Hovered
        {
            get { return hovered; }
            // Acts only when the value changes. Outside edit mode, hovering commits the slide view
            // and applies this state as the shape's editing context, as a preview. Leaving resets
            // the shape to its initial state. In edit mode only the flag changes and no repaint
            // follows.
            set
            {
                if (hovered != value)
                {
                    hovered = value;
                    if (!StatesTab.InEditMode)
                    {
                        if (State != null)
                        {
                            ProgramState.Stage.SlideView.Commit(true, true);
                            if (hovered)
                            {
                                State.Shape.EditingContextState = State as IShapeStateInfo;
                            }
                            else
                            {
                                State.Shape.ResetToInitialState(true);
                            }
                        }

                        Invalidate();
                    }
                }
            }
        }

        public override string ToString()
        {
            // An item without a state is labelled "Normal". All names pass through
            // ShapeStateName.LocalName.
            return new ShapeStateName(State != null ? ((ITimeCollectionItem)State).Name : "Normal").LocalName;
        }

        protected override void Dispose(bool disposing)
        {
            // Source is set to null, so a thumbnail callback that arrives later finds no factory
            // and does nothing. Disposing the subscription stops any throttled repaint that is
            // still pending.
            base.Dispose(disposing);
            if (disposing)
            {
                if (Source is IThumbnailSource source)
                {
                    source.ThumbnailChanged -= Source_ThumbnailChanged;
                }

                Source = null;

                invalidateThumbNailSubscription.Dispose();

                if (_thumb != null)
                {
                    _thumb.Dispose();
                    _thumb = null;
                }

                if (workingimage != null)
                {
                    ImageAnimator.StopAnimate(workingimage, FrameChanged);
                    workingimage.Dispose();
                    workingimage = null;
                }

                toolTip?.Dispose(); toolTip = null;
            }
        }
    }
}
