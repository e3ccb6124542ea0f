/*
 * Models one table row: its cells and a height stored in Dimension. It is serialized as a tableRow
 * element with a cells child and a height attribute. The copy constructor clones the cells using
 * the given copy options. Cells are exposed only through a read-only view. DeleteCells and
 * InsertCells edit the row through ReplaceRange, anchored on an existing cell.
 */
using System;
using Zaldaren;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Shapes.Controls.Tables.Model
{
	internal sealed class TableRow : CollectionItem, ITableRow
	{
		#region Serialization Constants

		private static class SerializationConstants
		{
			public const string Cells = "cells";
			public const string Height = "height";
			public const string TableRow = "tableRow";
		}

		#endregion

		private ITableCells cells;

		/// <summary>
		/// Callers get a read-only view, so changes go through DeleteCells and InsertCells.
		/// </summary>
		public IReadOnlyList<ITableCell> Cells => ((IThreadSafeList<ITableCell>)cells).AsReadOnly();

		public float Dimension { get; set; }

		protected override bool PreserveGuid => false;

		protected override XName XName => SerializationConstants.TableRow;

		public TableRow(ITableCells cells)
		{
			this.cells = cells;
		}

		public TableRow(TableRow other, CopyOptions copyOptions)
			: base(other, copyOptions)
		{
			cells = ObjectCloner.CloneMember(other.cells, copyOptions);
			
			Dimension = other.Dimension;
		}

		public TableRow(IEnumerable<ITableCell> cells)
		{
			this.cells = new TableCells(cells);
		}

		public TableRow(XElement xelement, IXContext context)
			: base(xelement, context) { }

		public override XElement CreateXElement(IXWriter writer)
		{
			XElement element = base.CreateXElement(writer);

			element.Add(new object[]
            {
				cells.CreateXElement(writer, SerializationConstants.Cells),
				new XAttribute(SerializationConstants.Height, Dimension)
			});

			return element;
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);

			cells = new TableCells(xelement.Element(SerializationConstants.Cells), context);
			// The float conversion of a missing height attribute throws, so any row read here must
			// carry one.
			Dimension = (float)xelement.Attribute(SerializationConstants.Height);
		}

		public void DeleteCells(int index, int count)
		{
			// GetRange throws when index plus count passes the end of the row, and a count of zero
			// changes nothing. In a 5-cell row, DeleteCells(1, 2) removes cells 1 and 2, anchored
			// on cell 1.
			List<ITableCell> removed = Cells.ToList().GetRange(index, count);

			if (removed.Count > 0)
				cells.ReplaceRange(removed[0], removed, []);
		}

		public void InsertCells(int index, IEnumerable<ITableCell> collection)
		{
			IReadOnlyList<ITableCell> allCells = Cells;

			if (index < 0 || index > allCells.Count)
				throw new ArgumentOutOfRangeException(nameof(index));

			// An empty row has no cell to anchor ReplaceRange on, so the new cells are appended.
			if (allCells.Count == 0)
			{
				cells.AddRange(collection);
				return;
			}

			// Appending anchors on the last cell and passes an extra true. In a 3-cell row, index
			// 3 anchors on allCells[2], while index 1 anchors on allCells[1] without it.
			if (index == allCells.Count)
				cells.ReplaceRange(allCells[index - 1], [], collection, true);
			else
				cells.ReplaceRange(allCells[index], [], collection);
		}
	}
}
