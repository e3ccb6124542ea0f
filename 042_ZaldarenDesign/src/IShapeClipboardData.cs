/*
 * Shape clipboard payload: shapes, text styles, source root slide Guid, duplicate, paste and cut
 * flags, and text formats looked up per source shape.
 */
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IShapeClipboardData : IClipboardDataBase, IDisposable, IXSerializable, IXElementCreator {
	Guid SourceRootSlideGuid { get; }
	IEnumerable<ITextStyle> TextStyles { get; }

	List<IShape> Shapes { get; }
	bool IsDuplicateTimeManagerOperation { get; set; }
	bool IsPasting { get; set; }
	bool IsCutting { get; set; }

	ITextBaseFormat GetTextBaseFormat(Guid sourceShapeGuid);
}
