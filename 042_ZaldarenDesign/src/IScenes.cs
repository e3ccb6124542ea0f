/*
 * Describes the project's scene list. It can be used either as a thread-safe list or as a standard
 * IList of IScene. It adds lookup by Guid, creation of new scenes, XML output, and cut, copy,
 * duplicate and paste through Windows Forms data objects.
 */
using System.Xml.Linq;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IScenes : Zaldaren.Collections.Generic.IThreadSafeList<IScene>, IList<IScene>, IHistoryData, System.Runtime.Serialization.ISerializable, ITranslationNode, IProjectNode {
	IProject Project { get; set; }
	IProjectFile ProjectFile { get; }
	IScene GetScene(Guid guid);
	IScene New();
	XElement CreateXElement(IXWriter writer, XName name);
	void Cut(params IScene[] scene);
	void Copy(params IScene[] scenes);
	void Duplicate(params IScene[] scenes);
	IDisposable GetTemporaryDataObject(IScene[] scenes, bool isDuplicateOperation, out System.Windows.Forms.IDataObject dataObject);
	bool Paste(System.Windows.Forms.IDataObject data, Zaldaren.Model.PasteFormatting pasteFormatting);

	/// <summary>
	/// These members are redeclared with new, so a call made through IScenes binds here rather than
	/// to a same-named member of either inherited list interface.
	/// </summary>
	new IScene this[int key] { get; set; }
	new int Count { get; }
	new void Add(IScene item);
	new bool Remove(IScene item);
	new bool Contains(IScene item);
	new void Clear();
	new int IndexOf(IScene item);
	new void RemoveAt(int index);
}
