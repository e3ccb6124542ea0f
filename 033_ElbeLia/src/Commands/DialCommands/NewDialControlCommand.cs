using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls.Dials;
using Zaldaren.Windows.Forms.Commands;
using System;
using System.Drawing.Drawing2D;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command for inserting dial controls into the current slide.
	/// </summary>
	public abstract class NewDialControlCommand : NewDrawingShapeCommand
	{
		/// <summary>
		/// Pixels trimmed from each side before painting, so 4 come off the width and 4 off the
		/// height.
		/// </summary>
		private const int BoundsPadding = 2;
		/// <summary>
		/// The thumbnail uses half the painter's default size. For example, 100x80 becomes 50x40,
		/// and then 46x36 after padding.
		/// </summary>
		private const float ThumbnailSizeFactor = 0.5f;
		/// <summary>
		/// Degrees of tilt for the thumbnail, also passed to PaintFace so the face matches the
		/// tilt.
		/// </summary>
		private const float DialRotation = 45;

		internal NewDialControlCommand()
		{
			ShapeType = typeof(DialShape);
		}

		/// <summary>
		/// Gets the type of style that is being inserted.
		/// </summary>
		protected abstract DialStyle Style { get; }

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties.Resources.AndDial; }
		}

		/// <inheritdoc />
		public override string ToolTipTitle
		{
			get { return Properties.Resources.NewDialToolTip; }
		}

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return Properties.Resources.NewDialCommand; }
		}

		/// <summary>
		/// Creates the thumbnail image for display on the new shape button.
		/// </summary>
		public Image CreateImage()
		{
			IDialPainter painter = DialPainterFactory.Create(Style);

			Size newSize = new Size(
				(int)Math.Round(painter.DefaultSize.Width * ThumbnailSizeFactor),
				(int)Math.Round(painter.DefaultSize.Height * ThumbnailSizeFactor)
				);

			// The bitmap stays 75x75 whatever the dial size, and the dial is centred inside it.
			const int size = 75;
			Bitmap image = new Bitmap(size, size);
			using (Graphics g = Graphics.FromImage(image))
			{
				// create a padded bounds for the dial to fit
				int h = newSize.Height - (BoundsPadding * 2); 
				int w = newSize.Width - (BoundsPadding * 2);

				var args = new PaintLayerEventArgs(
					null,
					g,
					new Rectangle(BoundsPadding, 0, w, image.Height),
					new Rectangle(BoundsPadding, 0, w, image.Width),
					0f,
					PaintState.Null,
					DrawHandleState.ShapeNotHighlighted,
                    string.Empty,
                    null,
					null,
					ProjectProvider.DrawingTheme
					);

				// Centres the padded dial in the bitmap. With w=46 and h=36 in 75 pixels the
				// origin is (14.5, 19.5), which is then rounded.
				var centered = Rectangle.Round(new RectangleF(
					(image.Width - w) / 2f,
					((image.Height - h) / 2f),
					w,
					h
					));

				// rotate the dial slightly so we don't display the 'straight-on' look
				using (var matrix = new Matrix())
				{
					var faceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(Style);

					PointF rotationCenter = new PointF(image.Width / 2f, image.Height / 2f);
					// Rotating about the bitmap centre keeps the centred dial in place while it
					// tilts.
					matrix.RotateAt(DialRotation, rotationCenter);
					g.Transform = matrix;

					using (var faceAppearance = AppearanceCreator.Create(null))
					{
						using (var pointerAppearance = AppearanceCreator.Create(null))
						{
							// Paint order differs by face type. Spinners draw the face before the
							// pointer, and other styles draw the pointer first, then the face.
							if (faceType == DialFaceType.Background)
							{
								painter.AddDefaultFaceAppearance(faceAppearance);
								painter.PaintFace(args, faceAppearance, centered, DialRotation);

								painter.AddDefaultPointerAppearance(pointerAppearance);
								painter.PaintPointer(args, pointerAppearance, faceAppearance, centered);
							}
							else
							{
								painter.AddDefaultPointerAppearance(pointerAppearance);
								painter.PaintPointer(args, pointerAppearance, faceAppearance, centered);

								painter.AddDefaultFaceAppearance(faceAppearance);
								painter.PaintFace(args, faceAppearance, centered, DialRotation);
							}
						}
					}
				}

				// Returning inside the using disposes only the Graphics, so the caller owns the
				// bitmap.
				return image;
			}
		}

		/// <inheritdoc />
		protected override void OnAddShape(StageOperationEventArgs e)
		{
			base.OnAddShape(e);

			if (e.Shape is IDialShape dial)
			{
				// These initial settings are part of creating the shape and are not recorded as
				// separate undo steps.
				using (UndoManager.DisableUndoRegistration())
				{
					// set the style of the dial to match this button
					dial.Style = Style;

					//set the appearance of the dial to the default
					dial.SetDefaultShapeAppearance();

					// need to set the default shape size AFTER default appearance because the pointer length is calculated
					dial.Size = (SizeF)dial.DefaultSize;

					// calculate the rotation point so that it is centered for the initial orientation;
					// Note: must be done AFTER the default appearance/default size have been set; otherwise the calculation is incorrect
					PointF initialRotationPoint = GetInitialRotationPoint(dial);
					dial.DialData.RotateXPosOffset = initialRotationPoint.X;
					dial.DialData.RotateYPosOffset = initialRotationPoint.Y;
				}
			}
		}

		/// <summary>
		/// Gets the rotation point that results in center-x rotation of the dial about its pointer.
		/// </summary>
		protected PointF GetInitialRotationPoint(IDialShape shape)
		{
			// now rotate our rotation points accordingly so that rotation is around the pointer of the dial
			RectangleF dialFaceBounds = shape.StylePainter.CalculateFaceBounds(shape.Location);
			return DialDataCalculator.CalculateFixedRotationPointOffset(shape.DialData, dialFaceBounds);
		}

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			// Insertion is only enabled while a slide is being edited.
			Enabled = EditingSlide;
			Visible = true;
		}
		
		/// <inheritdoc />
		protected override void OnCheckChanged(EventArgs e)
		{
			base.OnCheckChanged(e);

			// we need to update again when we come out of design mode, some commands depend on us being checked to enable
			Update();
		}
	}
}
