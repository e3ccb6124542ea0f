/*
 * Read-only snapshot of a variable, or a header row, for display in list views and Metro combo
 * boxes. The constructors copy the name, property path, data type, access, value and
 * multi-language flag. Display goes through ToString and the IMetroComboBoxItem members, which
 * return the name and the item itself. Events accept subscribers but never raise them. The
 * collection, cloning, serialization, disposal and permission members throw NotSupportedException,
 * so an item serves only for display and selection.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using System.ComponentModel;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Translation;
namespace Zaldaren.Design.Triggers.UI
{
    public sealed class VariableListItem : IVariable, IVListViewItem, IMetroComboBoxItem
    {
        #region additional metadata

        /// <summary>
        /// True only for items made by CreateHeader.
        /// </summary>
        public bool IsHeader { get; }

        #endregion
        #region ctor(s)

        /// <summary>
        /// The Guid is read through ICollectionItem, so the variable must implement it or the cast
        /// throws InvalidCastException. IsRandom, RandomMin, RandomMax and UseCount are not copied
        /// and stay at their defaults.
        /// </summary>
        public VariableListItem(IVariable variable)
        {
            this.Guid = ((ICollectionItem)variable).Guid;
            this.Name = variable.Name;
            this.PropertyPath = variable.PropertyPath;
            this.DataType = variable.VariableDataType;
            this.Access = variable.VariableAccess;
            this.Value = variable.Value;
            this.IsMultiLanguageOnly = variable.IsMultiLanguageOnly;
        }

        /// <summary>
        /// This public form always builds a normal row, with IsHeader and IsMultiLanguageOnly
        /// false.
        /// </summary>
        public VariableListItem(Guid guid, string name, string propertypath, Enums.VariableDataType datatype, VariableAccess access, string value)
            : this(guid, name, propertypath, datatype, access, value, false, false)
        {
            
        }

        private VariableListItem(Guid guid, string name, string propertypath, Enums.VariableDataType datatype, VariableAccess access, string value, bool isHeader = false, bool isMultiLanguageOnly = false)
        {
            this.Guid = guid;
            this.Name = name;
            this.PropertyPath = propertypath;
            this.DataType = datatype;
            this.Access = access;
            this.Value = value;
            this.IsHeader = isHeader;
            this.IsMultiLanguageOnly = isMultiLanguageOnly;
        }

        public static VariableListItem CreateHeader(string headerText)
        {
            // A header uses Guid.Empty, read-only access and the String type, and its text serves
            // as both Name and Value, so ToString shows it.
            return new VariableListItem(Guid.Empty, headerText, string.Empty, Enums.VariableDataType.String, VariableAccess._readonly, headerText, true);
        }
        #endregion
        #region IUndoable implementation
        /// <summary>
        /// No constructor assigns it, so it is always null. The same holds for UniqueKey,
        /// VersionGuid, Version and SyncRoot below.
        /// </summary>
        public IUndoManager UndoManager { get; }
        #endregion

        #region ICollectionItem implementation

        public Guid Guid { get; set; }
        public int Index { get; set; }
        public IThreadSafeList Owner { get; set; }
        public string UniqueKey { get; }
        public Guid VersionGuid { get; }
        public int Version { get; }

        /// <summary>
        /// Empty accessors: subscribing and unsubscribing succeed, but the handler is dropped and
        /// never called. The other events here work the same way.
        /// </summary>
        public event System.EventHandler Removed
        {
            add { }
            remove { }
        }

        public event System.EventHandler Disposing
        {
            add { }
            remove { }
        }

        public bool IsDisposing { get; }

        public bool IsDisposed { get; }

        public object SyncRoot { get; }

        public event GuidChangedEventHandler GuidChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The collection and versioning operations throw NotSupportedException, so this item
        /// cannot take part in them.
        /// </summary>
        public void SetVersion(Guid id)
        {
            throw new NotSupportedException();
        }

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new NotSupportedException();
        }

        public event OwnerChangeEventHandler OwnerChanging
        {
            add { }
            remove { }
        }

        public event OwnerChangeEventHandler OwnerChanged
        {
            add { }
            remove { }
        }


        public void NotifyOwnerChanging(OwnerChangeReason reason = default)
        {
            throw new NotSupportedException();
        }

        public void NotifyOwnerChanged(OwnerChangeReason reason = default)
        {
            throw new NotSupportedException();
        }

        public void NotifyAdded()
        {
            throw new NotSupportedException();
        }

        public void NotifyRemoved()
        {
            throw new NotSupportedException();
        }

        public string GetAbsoluteKey(object context)
        {
            throw new NotSupportedException();
        }

        public string GetRelativeKey(ICollectionItem oTarget, object context)
        {
            throw new NotSupportedException();
        }

        public void SetOwnerInternal(IThreadSafeList newOwner)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region implementation of IXElementCreator

        public XElement CreateXElement(IXWriter writer)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IVariable Event Implementation

        public event VariableChangedEventHandler ValueChanged
        {
            add { }
            remove { }
        }

        #endregion

        #region implementation of IVariable

        public string Name { get; set; }

        public string PropertyPath { get; set; }

        public Enums.VariableType VariableType { get; set; }

        /// <summary>
        /// Separate from DataType: the constructors fill DataType, while this property holds only
        /// what a caller sets.
        /// </summary>
        public Enums.VariableDataType VariableDataType { get; set; }

        public Enums.VariableDataType DataType { get; private set; }

        public VariableAccess Access { get; private set; }

        /// <summary>
        /// Callers going through IVariable see the access given to the constructor.
        /// </summary>
        VariableAccess IVariable.VariableAccess => this.Access;

        public string Value { get; set; }

        public int UseCount { get; set; }

        public int RandomMin { get; set; }

        public int RandomMax { get; set; }

        public bool IsRandom { get; set; }

        public bool IsMultiLanguageOnly { get; }

        public void SetName(string newName)
        {
            throw new NotSupportedException();
        }

        public bool CanCopy()
        {
            throw new NotSupportedException();
        }

        public bool CanDelete()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Like CanRename, this throws. VariableEditor's Variable setter calls both, so a list item
        /// cannot be given to that editor.
        /// </summary>
        public bool CanEdit()
        {
            throw new NotSupportedException();
        }

        public bool CanRename()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The default value is the stored value itself.
        /// </summary>
        string IVariable.DefaultValue => this.Value;

#pragma warning disable RCS1036 // Remove redundant empty line.
        /// <summary>
        /// Through IVListViewItem the use count always reads 0, whatever the public UseCount holds.
        /// </summary>
        int IVListViewItem.UseCount => 0;
#pragma warning restore RCS1036 // Remove redundant empty line.

        string IVariable.GetValueForLanguage(ILanguage language)
        {
            throw new NotSupportedException();
        }

        #endregion
        #region overrides

        /// <summary>
        /// Used wherever the item is shown as text. For a header, this is the header text.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region IDeepCloneable Members

        public object DeepClone()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose throws, so an item must not be disposed, including by a using block.
        /// </summary>
        public void Dispose()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IDeserializationCallback Members

        public void OnDeserialization(object sender)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMetroComboBoxItem Members

        /// <summary>
        /// The combo item's value is the list item itself, so a selection yields this object.
        /// </summary>
        object IMetroComboBoxItem.Value => this;

        string IMetroComboBoxItem.Description => this.Name;

        string IMetroComboBoxItem.Warning => string.Empty;

        bool IMetroComboBoxItem.CanSelect => true;

        bool IMetroComboBoxItem.IsEnabled => true;

        Image IMetroComboBoxItem.Image => null;

        ContentAlignment IMetroComboBoxItem.ImageAlignment => ContentAlignment.MiddleLeft;

        /// <summary>
        /// Every item gets a fixed height of 24, headers included.
        /// </summary>
        int IMetroComboBoxItem.ItemHeight => 24;

        #endregion

        #region IXElementCreator Members

        public XElement CreateXElement(IXWriter writer, System.Xml.Linq.XName name)
        {
            throw new NotSupportedException();
        }

        public void ReadXElement(XElement element, IXContext context)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
