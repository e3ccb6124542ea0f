/*
 * Represents one color stop of a gradient: a position clamped to 0–100 plus a theme color, held in
 * a history-aware stop collection that owns it. Edits to either value are forwarded to that
 * collection, which passes them on to its gradient. A color edit also resets the appearance's
 * color scheme override to Default. The stop is saved as a "stop" element with a "pos" attribute
 * and a "clr" child in XML, and under "position" and "color" keys in binary form. Stops sort by
 * position, then by their index in the collection.
 */
using Zaldaren.DataModel.History;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design.Commands;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design
{
	[Serializable]
	public sealed class GradientStop : HistoryCollectionItem, IGradientStop, IComparable
	{
		[System.Xml.Serialization.XmlIgnore]
		public IGradient Gradient
		{
			get
			{
				// Null when the stop has no owner or the owner is not a stop collection.
				return (Owner as IGradientStops)?.Gradient;
			}
		}

		private int position;
		[System.Xml.Serialization.XmlAttribute("pos")]
		public int Position
		{
			get
			{
				return position;
			}
			set
			{
				// Out-of-range input is clamped first, so setting 150 stores 100; no change is
				// raised when the clamped value equals the current one.
				MathEx.Constrain(ref value, 0, 100);
				if (position != value)
				{
					position = value;
					Change();
				}
			}
		}

		/// <summary>
		/// Resolves the theme color against the given theme and stores the result directly, without
		/// raising a change.
		/// </summary>
		public void FlattenHierarchy(DrawingTheme drawingTheme)
		{
			this.color = Color.ToColor(drawingTheme);
		}

		private ThemeColor color = ThemeColor.Empty;
		[System.Xml.Serialization.XmlElement("clr")]
		public ThemeColor Color
		{
			get
			{
				return color;
			}
			set
			{
				if (color != value)
				{
					color = value;

					if (Owner is IGradientStops stops && stops?.Gradient != null)
					{
						if (stops.Gradient.Appearance != null)
							stops.Gradient.Appearance.ColorSchemeOverride = Zaldaren.Enums.ThemeColorScheme.Default;
					}
					Change();
				}
			}
		}

		private void Change()
		{
			(Owner as IGradientStops)?.Change(false);
		}

		public override string UndoActionName
		{
			get
			{
				if (Gradient.EffectType != EffectType.Line)
				{
					return Properties.Resources.FillEffects;
				}
				return Properties.Resources.LineStyle;
			}
		}

		public GradientStop(int position, ThemeColor color) : base()
		{
			this.position = position;
			this.color = color;
		}

		public GradientStop(IGradientStop baseStop) : this(baseStop.Position, baseStop.Color) { }

		public GradientStop() : base() { }

		public GradientStop(GradientStop other, CopyOptions copyOptions) : base(other, copyOptions)
		{
			bool flag = copyOptions.HasFlag(CopyOptions.IgnoreConstraints);
			position = flag ? other.Position : other.position;
			color = flag ? ObjectCloner.CloneMember<ThemeColor>(other.Color, copyOptions, default(ThemeColor)) : ObjectCloner.CloneMember<ThemeColor>(other.color, copyOptions, default(ThemeColor));
		}

		public GradientStop(XElement xelement, IXContext context) : base(xelement, context) { }

		public override string ToString()
		{
			// Index is zero-based, so the first stop is labeled with 1.
			return string.Format(Properties.Resources.GradientStopX, Index + 1);
		}

		public override bool Equals(object obj)
		{
			GradientStop gs = obj as GradientStop;
			// Equality uses only position and color, and GetHashCode XORs the same two values, so
			// equal stops hash alike.
			return gs == null ? false : position == gs.position && Color.Equals(gs.Color);
		}

		public override int GetHashCode()
		{
			return position.GetHashCode() ^ color.GetHashCode();
		}

		#region IXSerializable Members

		private static class SerializationConstants
		{
			public const string Position = "position";
			public const string Color = "color";
		}

		protected override XName XName
		{
			get
			{
				return "stop";
			}
		}

		public override XElement CreateXElement(IXWriter writer)
		{
			var xelement = base.CreateXElement(writer);

			xelement.Add
			(
				new XAttribute("pos", position),
				color.CreateXElement(writer, "clr")
			);

			return xelement;
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);

			// Reads back exactly what CreateXElement writes; the int cast throws if the pos
			// attribute is absent.
			position = (int)xelement.Attribute("pos");
			color = new ThemeColor(xelement.Element("clr"), context);
		}

		#endregion IXSerializable Members

		internal GradientStop(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// A context carrying an IStreamingContext counts as a copy, unless the gradient's
			// appearance is available to decide.
			bool isCopy = context.Context is IStreamingContext;
			IGradient gradient = Gradient;
			if (gradient != null && gradient.Appearance != null)
				isCopy = Gradient.Appearance.IsCopyOperation(context);

			info.AddValue(SerializationConstants.Position, isCopy ? Position : position);
			info.AddValue(SerializationConstants.Color, isCopy ? Color : color);
		}

		public int CompareTo(object obj)
		{
			GradientStop gs = obj as GradientStop;
			// Ties in position fall back to index, so two stops at 50 with indexes 1 and 3 compare
			// as -1 and keep their collection order.
			if (Position < gs.Position)
				return -1;
			if (Position > gs.Position)
				return 1;
			if (Index < gs.Index)
				return -1;
			return Index > gs.Index ? 1 : 0;
		}

		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
		{
			// Returns true once an entry is consumed; the base class gets the first try, then the
			// position key, then the color key.
			if (base.SetObjectData(entry, converter, context))
				return true;

			if (Serialization.GetInt32(entry, converter, SerializationConstants.Position, ref position))
				return true;

			object value;
			if ((value = Serialization.GetValue(entry, SerializationConstants.Color)) != null)
			{
				color = (ThemeColor)value;
				return true;
			}

			return false;
		}
	}
}
