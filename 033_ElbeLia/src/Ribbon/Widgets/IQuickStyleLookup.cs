/*
 * Defines a lookup that resolves a quick style from its Guid.
 */
namespace ElbeLia.Ribbon.Widgets;

using System;
using Zaldaren.Design;

public interface IQuickStyleLookup
{
    IQuickStyle LookupByGuid(Guid guid);
}
