/*
 * Supplies a dial's face appearance for one shape state. It also acts as the appearance callback
 * for an adornment appearance it builds. With no adornment, Appearance reads the face appearance
 * from the state's shape on each access, or from the slide shape's internal face appearance. With
 * an adornment, the constructor builds that appearance once through
 * ShapeStateAdornmentAppearanceBuilder and passes itself as the callback. Most callback members
 * forward to the slide shape viewed as an IAppearanceCallback, and change notifications are
 * swallowed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Undo;

namespace ElbeLia.Shapes.Controls.Dials
{
	internal sealed class DialFaceState : IAppearanceCallback
	{
		public IShapeStateInfo ShapeState { get; private set; }

		public ShapeStateAdornment Adornment { get; private set; }

		public IAppearance Appearance
		{
			get
			{
				// With no adornment the constructor built nothing and the field stays unset, so
				// the appearance is looked up again on every read.
				if (Adornment == ShapeStateAdornment.None) return GetDialStateFaceAppearance(ShapeState);

				return appearance;
			}
		}

		private readonly IAppearance appearance;

		/// <summary>
		/// Re-read from ShapeState on each use. It is null when the slide shape does not implement
		/// IAppearanceCallback.
		/// </summary>
		private IAppearanceCallback ParentCallback => ShapeState.ShapeOnSlide as IAppearanceCallback;

		public DialFaceState(IShapeStateInfo shapeState, ShapeStateAdornment adornment)
		{
			ShapeState = shapeState;
			Adornment = adornment;

			if (adornment == ShapeStateAdornment.None) return;

			// The builder gets this object as the callback and the face lookup as a delegate, so
			// the adornment appearance resolves defaults against the dial face.
			var appearanceBuilder = new ShapeStateAdornmentAppearanceBuilder(this,GetDialStateFaceAppearance);
			appearance = appearanceBuilder.BuildShapeStateAdornmentAppearance(shapeState,adornment);
		}

		private IAppearance GetDialStateFaceAppearance(IShapeStateInfo shapeState)
		{
			// The state's own dial shape wins. Otherwise the slide shape's InternalFaceAppearance
			// is used.
			if (shapeState.ShapeOnState is IDialShape dialShape) return dialShape.FaceAppearance;

			return (shapeState.ShapeOnSlide as IDialShape).InternalFaceAppearance;
		}

		#region IAppearanceCallback Members

		IUndoManager IAppearanceCallback.UndoManager => ParentCallback.UndoManager;

		IAssets IAppearanceCallback.Assets => ParentCallback.Assets;

		IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
		{
			// An appearance that carries its own adornment appearance takes that as its default
			// instead of the face.
			if (sender.AdornmentAppearance is not null)
				return sender.AdornmentAppearance;

			// Remaining appearance states are in relation to the IDialShape.FaceAppearance property
			// Interrogate the ShapeState for its shape, and return the FaceAppearance from that, default it if it's not there.
			return GetDialStateFaceAppearance(ShapeState);
		}

	    IAppearance IAppearanceCallback.SlideAppearance => ParentCallback.SlideAppearance;

		Size IAppearanceCallback.SlideSize => ParentCallback.SlideSize;

		Zaldaren.Drawing.Theme.IThemeColors IAppearanceCallback.ThemeColors => ParentCallback.ThemeColors;

		bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
		{
		    return ParentCallback.SupportsEffect(effect);
		}

		ThemeColorScheme IAppearanceCallback.ColorScheme => ParentCallback.ColorScheme;

		PenAlignment IAppearanceCallback.PenAlignment => ParentCallback.PenAlignment;

		bool IAppearanceCallback.IsShapeStateAppearance => ParentCallback.IsShapeStateAppearance;

		public ISlideBase Slide => ParentCallback.Slide;

		CapType IAppearanceCallback.GetCapType(CapType capType)
		{
			return ParentCallback.GetCapType(capType);
		}

		/// <summary>
		/// Left empty so that edits to this state appearance send no notifications on to the parent
		/// shape.
		/// </summary>
		void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e) { }

		void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e) { }

		#endregion
	}
}
