/*
 * Slide collection of IShapeState items tied to one settable shape. It provides lookup by name,
 * checking and generating unique names, duplication, built-in and drag-drop state name lists, and
 * asset maintenance across the states.
 */
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IShapeStates : ISlideCollection<IShapeState>
{
	IShape Shape { get; set; }

	/// <summary>
	/// Contains gives a yes/no check for a name. The indexer returns the state as IShapeState, and
	/// GetState returns it as IShapeStateInfo.
	/// </summary>
	IShapeState this[string name] { get; }

    IShapeState Default { get; }

	/// <summary>
	/// The name of the "Selected" state, as the shape's state of that name spells it.
	/// </summary>
	string Selected { get; }

	bool Contains(string name);

	bool IsUniqueName(string name);

	string GetUniqueName();

	IShapeState Duplicate(string name, IShapeState shapeState);

	List<string> BuiltInStates();

	List<string> DragDropStates();

	/// <summary>
	/// Takes a list supplied by the caller and returns nothing, so any results reach the caller
	/// only through that list.
	/// </summary>
	void GetAssetGuids(List<Guid> guids);

	void UpdateAsset(Guid oldAssetGuid, IAsset newAsset);

	IShapeState Add(string name);
	
	IShapeStateInfo GetState(string name);

	void Paste(ShapePasteEventArgs e);

	bool ShouldResume();

	void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo);

	void AddAssetReference(IAssetUsageCalculator calculator);
}
