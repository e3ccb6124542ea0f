/*
 * Combo box over an enum type: Values pairs each value with its display text, and Selected reads
 * or sets the choice.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using System.Collections.Generic;

public interface IComboBox<TEnum> : IUpdateable
	where TEnum : struct, IConvertible
{
	IEnumerable<Tuple<TEnum, string>> Values { get; }
	TEnum Selected { get; set; }
}
