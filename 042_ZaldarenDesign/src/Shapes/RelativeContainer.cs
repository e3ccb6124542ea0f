/*
 * Defines an abstract container that is always visual, showable and publishable, and deletable
 * only when its children are. Initialize gives new instances a localized name and a 10 by 10 size.
 * Serialization goes through the base class.
 */
using System.Linq;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
	[Serializable]
	public abstract class RelativeContainer : Container
	{
		/// <summary>
		/// Public field, default true, that gates the child pass in OnSizeChanged; OnMoved has no
		/// such check.
		/// </summary>
		public bool ResizeChildren = true;

		public override bool IsNonVisual => false;

		public override bool CanDelete => CanDeleteChildren;

		public override bool CanShow => true;

		public override bool CanPublish => true;

		protected RelativeContainer()
		{ }

		protected RelativeContainer(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

		#region Methods

		public override void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.SetObjectData(info, context);
		}

		public override void Initialize(ISlideBase slide)
		{
			base.Initialize(slide);
			// Runs after base.Initialize so the name and size set here replace any the base
			// assigned.
			name = Properties.Resources.RelativeContainer;
			Size = new SizeF(10, 10);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if (ResizeChildren)
			{
				var children = Children.AsReadOnly();
				if (children.Count > 0)
				{
					foreach (var child in children)
					{
					}
				}
			}
			base.OnSizeChanged(e);
		}

		protected override void OnMoved(EventArgs e)
		{
			var children = Children.AsReadOnly();
			if (children.Count > 0)
			{
				foreach (var child in children)
				{
				}
			}
			base.OnMoved(e);
		}

		#endregion
	}
}
