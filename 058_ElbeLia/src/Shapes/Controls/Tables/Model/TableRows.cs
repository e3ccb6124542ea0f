/*
 * Holds a table's rows and can be built from a sequence, a copy, or XML, where each child element
 * is read back as a TableRow. The ITableRows insert and remove members are implemented explicitly
 * and pass straight to the base collection's range methods.
 */
using Zaldaren;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables.Model
{
	internal sealed class TableRows : SerializedCollectionBase<ITableRow>, ITableRows
	{
		public TableRows(IEnumerable<ITableRow> collection)
			: base(collection) { }

		public TableRows(TableRows other, CopyOptions copyOptions)
			: base(other, copyOptions) { }

		public TableRows(XElement xelement, IXContext context)
			: base(xelement, context) { }

		protected override ITableRow CreateChildItem(XElement xelement, IXContext context)
		            => new TableRow(xelement, context);

		void ITableRows.InsertRange(int index, IEnumerable<ITableRow> collection)
		{
			base.InsertRange(index, collection);
		}

		void ITableRows.RemoveRange(int index, int count)
		{
			base.RemoveRange(index, count);
		}
	}
}
