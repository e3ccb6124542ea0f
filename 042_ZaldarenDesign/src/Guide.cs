/*
 * Abstract guide line with a position, a selection flag and a displayed value; subclasses supply
 * the orientation, XML name and movement rules. Changing the position or selection raises a
 * guide-change notification, and selection also raises a clipboard notification. Position is saved
 * as "pos" in XML and as "value" in binary and history state. Loading also sets Last, the baseline
 * used for the Shift-held relative display.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

using Zaldaren.Design.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.History;

namespace Zaldaren.Design
{
    [Serializable]
	public abstract class Guide : IGuide
	{
		#region Properties

		private static class SerializationConstants
		{
			public const string Value = "value";
			public const string Pos = "pos";
		}

		public abstract XName XName { get; }
		public abstract Orientation Orientation { get; }

		[SerializationTestIgnore]
		private bool selected = false;
		private int position;
		public int Position
		{
			get
			{
				return position;
			}
			set
			{
				if (position == value)
					return;
				position = value;
				Commands.Command.NotifyGuideChanged();
			}
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (selected != value)
				{
					selected = value;
					Commands.Command.NotifyGuideChanged();
					Commands.Command.NotifyClipboardChanged();
				}
			}
		}
		#endregion
		public int DisplayValue
		{

			get
			{
				// Adds half the project width for vertical guides or half the height for
				// horizontal ones, or 0 when there is no project; holding Shift shows the distance
				// from Last instead. With width 720, a Position of -60 shows 300; with Shift,
				// Position 140 and Last 100, it shows 400.
				return ((Control.ModifierKeys & Keys.Shift) == Keys.Shift ? (Position - Last) : Position) + ((Orientation == Orientation.Vertical ? ProjectProvider.Current?.Size.Width / 2 :ProjectProvider.Current?.Size.Height / 2) ?? 0);
			}
		}
		public int Last { get; protected set; }

		protected Guide()
		{

		}

		protected Guide(XElement xelement, IXContext context)
		{
			ReadXElement(xelement, context);
		}

		protected Guide(SerializationInfo info, StreamingContext context)
		{
			Position = Serialization.GetInt32(info, SerializationConstants.Value, Position);
			Last = Position;
		}

		public XElement CreateXElement(IXWriter writer, XName name)
		{
			return new XElement(
				name ?? XName,
				new XAttribute(SerializationConstants.Pos, Position)
			);
		}

		public void ReadXElement(XElement xelement, IXContext context)
		{
			Position = (int)xelement.Attribute(SerializationConstants.Pos);
			Last = Position;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(SerializationConstants.Value, Position);
		}

		public void Restore(IHistoryState state)
		{
			// A state without the value key restores position 0.
			Position = state.Info.TryGetInt32(SerializationConstants.Value, 0);
			ProjectFile.Current.NotifyGuideChanged();
		}

		public abstract bool Move(int x, int y);

		public abstract bool MoveByAmount(int value);

		public abstract IGuide Clone();

		public override string ToString()
		{
			return DisplayValue.ToString();
		}

		IHistoryState IHistoryData.Save()
		{
			return HistoryState.FromISerializable(this, true);
		}
	}
}
