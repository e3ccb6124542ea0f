using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Autofac;

namespace Zaldaren.Design.Triggers
{
	/// <summary>
	/// A designer variable. Its value may be random, translated per language, or empty-for-zero,
	/// and it is saved through ISerializable for history and as XML for project files.
	/// </summary>
	[Serializable]
	public sealed class Variable : HistoryCollectionItem, IVListViewItem, IControlVariable, Model.IHistoryData, Globalization.IWordTranslationUnit, Globalization.ITranslationTextUnit
    {
	    public const string LocalName = "var";
        private bool isRandom;
	    private int randomMin;
        private int randomMax;
        private bool defaultEmptyIfZero;

        private LocalizedString localizedValueString;
        public Variable()
        {
        }

        public Variable(string name, VariableDataType variableDataType, string value)
            : this(name, variableDataType, value, Guid.Empty, VariableType.User)
        {
        }

        public Variable(string name, VariableDataType variableDataType, string value, Guid guid, VariableType variableType)
        {
            Name = name;
            VariableDataType = variableDataType;
            Value = value;
            VariableType = variableType;

            // An empty guid keeps whatever Guid the base class assigned.
            if (guid != Guid.Empty)
                this.Guid = guid;

            UseCount = 0;
        }

        /// <summary>
        /// Copies the backing fields directly rather than through the setters, so the copy raises
        /// no rename notification or ValueChanged event.
        /// </summary>
        public Variable(Variable other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            VariableDataType = other.VariableDataType;
            VariableType = other.VariableType;
            name = other.name;
            varvalue = other.varvalue;
            propertyPath = other.propertyPath;
            isRandom = other.isRandom;
            randomMin = other.randomMin;
            randomMax = other.randomMax;
            defaultEmptyIfZero = other.defaultEmptyIfZero;
            // The localized string is cloned with the same options so the copy does not share
            // per-language values with the source.
            localizedValueString = ObjectCloner.CloneMember(other.localizedValueString, copyOptions);
        }
        public int UseCount
        {
            get;
            set;
        }
		public bool IsMultiLanguageOnly { get; init; }

	    private string propertyPath = string.Empty;
        public string PropertyPath
        {
            get { return propertyPath; }
            set { propertyPath = value; }
        }

        public bool IsRandom
        {
            get { return isRandom; }
            set {  isRandom = value;  }
        }

        public int RandomMin
        {
            get { return randomMin; }
            set { randomMin = value;}
        }

        public int RandomMax
        {
            get { return randomMax; }
            set { randomMax = value;}
        }

        public bool DefaultEmptyIfZero
        {
            get { return defaultEmptyIfZero; }
            set { defaultEmptyIfZero = value; }
        }

        public VariableAccess VariableAccess
        {
            get
            {
                // Variables bound to a property path are read-only unless they are metadata
                // variables.
                if (VariableType != VariableType.User && !string.IsNullOrEmpty(PropertyPath))
                    return VariableAccess._readonly;
                return VariableAccess.readwrite;
            }
        }
        public override string ToString()
        {
            return Name;
        }


        private string name = string.Empty;

        /// <summary>
        /// An empty stored name falls back to a generated one from Index, for example Index 2 gives
        /// "Variable3".
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(name))
                    return name;
                
                return $"Variable{Index + 1}";
            }
            set
            {
                var oldName = name;
                // The name is normalized before the rename check, so "My Var" is stored as
                // "MyVar".
                name = CheckName(value);
                CheckVariableRenamed(oldName, name);
            }
        }


        public void UpdateName(string newName)
        {
            Name = newName;
        }

        /// <summary>
        /// Only plain spaces are removed; null becomes an empty string.
        /// </summary>
        public static string NormalizeName(string value)
        {
            return value?.Replace(" ", "", StringComparison.Ordinal) ?? string.Empty;
        }


        private string CheckName(string value)
        {
            return NormalizeName(value);
        }

        /// <summary>
        /// Sets the name without the rename notification or marking the project dirty.
        /// </summary>
        public void SetName(string newName)
        {
            name = CheckName(newName);
        }


        private  void CheckVariableRenamed(string oldName, string newName)
        {
            var owner = Owner as Variables;
            if (owner is { SuppressLiveRenameNotifications: true })
                return;

            // A first assignment from empty, or a change only in letter case, sends no rename
            // notification.
            if (oldName.Trim() != string.Empty && string.Compare(oldName, newName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                ProjectProvider.Current.Variables.NotifyVariableRenamed(this, oldName);
                ProjectProvider.Current.MakeDirty();
            }
        }

        private string varvalue = string.Empty;
        public event VariableChangedEventHandler ValueChanged;

        /// <summary>
        /// While random, the getter returns an encoded range such as "RAND|1|10" rather than a
        /// stored value.
        /// </summary>
        public string Value
        {
            get
            {
                return IsRandom ? GetRandomValueString(RandomMin, RandomMax) : LocalizedValue;
            }
            set
            {
                // With DefaultEmptyIfZero set, "0" is stored as empty, and ValueChanged then fires
                // only if the stored value was not already empty.
                if (DefaultEmptyIfZero && value == "0")
                {
                    value = string.Empty;
                }

                var oldValue = LocalizedValue;
                if (oldValue != value)
                {
                    LocalizedValue = value;
                    ValueChanged?.Invoke(this, new VariableChangedEventArgs(oldValue));
                }
            }
        }

        public VariableDataType VariableDataType { get; set; } = VariableDataType.String;
        public VariableType VariableType { get; set; } = VariableType.User;

        private LocalizedString LocalizedValueString => localizedValueString ?? (localizedValueString = new LocalizedString());

        /// <summary>
        /// Only non-metadata text variables are translated; every other variable reads and writes
        /// varvalue directly.
        /// </summary>
        string LocalizedValue
        {
            get
            {
                if (VariableDataType == VariableDataType.String && VariableType != VariableType.User)
                {
                    return LocalizedValueString[ProjectProvider.Current?.Languages, varvalue];
                }

                return varvalue;
            }
            set
            {
                if (VariableDataType == VariableDataType.String && VariableType != VariableType.User)
                {
                    LocalizedValueString.Set(ProjectProvider.Current?.Languages, value, ref varvalue);
                    return;
                }

                varvalue = value;
            }
        }

        /// <summary>
        /// The primary language always reads varvalue; other languages fall back to it when no
        /// translation exists.
        /// </summary>
        public string GetValueForLanguage(ILanguage language)
        {
            var languages = ProjectProvider.Current.Languages;
            if(Equals(language, languages.PrimaryLanguage))
                return varvalue;
            
            return LocalizedValueString[language] ?? varvalue;
        }
        public string TypeDescription
        {
            get
            {
                return Variables.VariableTypeDescription(VariableDataType);
            }
        }

        // The special constructor is used to deserialize values.
        private Variable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
          
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("variabledatatype", VariableDataType);
            info.AddValue("name", name);
            info.AddValue("varvalue", varvalue);
            info.AddValue("variabletype", VariableType);
            info.AddValue("propertyPath", propertyPath);
            info.AddValue("isRandom", isRandom);
            info.AddValue("randomMin", randomMin);
            info.AddValue("randomMax", randomMax);
            info.AddValue("defaultEmptyIfZero", defaultEmptyIfZero);
            info.AddValue("localizedValue", localizedValueString);
        }



        /// <summary>
        /// Each entry matches at most one field, so the first match returns true. The
        /// localizedValue branch still returns false after assigning.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            object value;
            if ((value = Serialization.GetValue(entry, "variabletype")) != null)
            {
                VariableType = (VariableType)value;
                return true;
            }

            if ((value = Serialization.GetValue(entry, "variabledatatype")) != null)
            {
                VariableDataType = (VariableDataType)value;
                return true;
            }

            if (Serialization.GetString(entry, c, "name", ref name))
                return true;

            if (Serialization.GetString(entry, c, "varvalue", ref varvalue))
                return true;

            if (Serialization.GetString(entry, c, "propertyPath", ref propertyPath))
                return true;

            if (Serialization.GetBoolean(entry, c, "isRandom", ref isRandom))
                return true;
            
            if (Serialization.GetInt32(entry, c, "randomMin", ref randomMin))
                return true;
            
            if (Serialization.GetInt32(entry, c, "randomMax", ref randomMax))
                return true;

            if (Serialization.GetBoolean(entry, c, "defaultEmptyIfZero", ref defaultEmptyIfZero))
                return true;

            if ((value = Serialization.GetValue(entry, "localizedValue")) != null)
            {
                localizedValueString = (LocalizedString) value;
            }

            return false;
        }

        Model.IHistoryState Model.IHistoryData.Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// After the state is restored, the project variable collection is told so it can refresh
        /// dependents.
        /// </summary>
        void Model.IHistoryData.Restore(Model.IHistoryState state)
        {
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
            ProjectFile.Current.Variables.NotifyVariableOwnerRestored(this);
        }

        public object DeepClone()
        {
            return ObjectCloner.Clone(this,options: CopyOptions.GuidsToNewGuids);
        }



        public static void CopyList(List<IVariable> variables)
        {
            var dataObject = new DataObject();
            using (var data = new VariablesClipboardData(variables))
            {
                dataObject.SetData(VariablesClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());

                // The second argument asks for the data to stay on the clipboard after the
                // application exits.
                Windows.Forms.ClipboardEx.SetDataObject(dataObject, true);
            }
        }


        public bool CanDelete()
        {
            return VariableType == VariableType.User;
        }

        public bool CanRename()
        {
            return VariableType == VariableType.User;
        }

        public bool CanCopy()
        {
            return VariableType == VariableType.User;
        }

        public bool CanEdit()
        {
	        if (VariableType == VariableType.System)
		        return false;
			var service = ContainerFactoryBase.Container.Resolve<IVariableProviderService>();
	        return !service.IsValueReadonly(this);
        }

        public void UpdateValue(string newValue)
        {
            Value = newValue;
        }



        public static string GetRandomValueString(int minValue, int maxValue)
        {
            return $"RAND|{minValue}|{maxValue}";
        }

        public static string GetDefaultLiteralWhenDisablingRandom(IVariable variable)
        {
            switch (variable.VariableDataType)
            {
                case VariableDataType.Boolean:
                    return BooleanInfo.GetSaveAsString(UI.Boolean.False);
                case VariableDataType.String:
                    return string.Empty;
                case VariableDataType.Number:
                    // Integer division truncates toward zero: min 1 and max 4 give "2", and min -3
                    // and max 0 give "-1".
                    return ((variable.RandomMin + variable.RandomMax) / 2)
                        .ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                default:
                    return string.Empty;
            }
        }

        public static string GetDefaultStoredLiteralForDataType(VariableDataType dataType)
        {
            switch (dataType)
            {
                case VariableDataType.Boolean:
                    return BooleanInfo.GetSaveAsString(UI.Boolean.False);
                case VariableDataType.String:
                    return string.Empty;
                case VariableDataType.Number:
                    return "0";
                default:
                    return string.Empty;
            }
        }

        string IVariable.DefaultValue
        {
            get { return Value; }
        }

        #region ITranslatableUnit

        Globalization.HumanTranslationReview.TranslationsPath Globalization.ITranslationUnitIdentity.Path =>
	        new()
	        {
		        PlayerObjectType = Globalization.HumanTranslationReview.PlayerObjectType.Variable,
		        JumpToContextId = ((Globalization.ITranslationUnitIdentity) this).ParentId,
		        Id = ((Globalization.ITranslationUnitIdentity) this).Id
	        };

	    string Globalization.ITranslationUnitIdentity.ParentId => "variables";
		string Globalization.ITranslationUnitIdentity.Id => this.UniqueKey;
		string Globalization.IWordTranslationUnit.SourceRtf => varvalue;
        string Globalization.ITranslationTextUnit.SourceDocument => varvalue;
        string Globalization.ITranslationTextUnit.SourceCheckSum => LocalizedString.CalculateCheckSumForSourceText(varvalue);

        public string FlattenedSourceDocument => ((Globalization.ITranslationTextUnit)this).SourceText;
        string Globalization.ITranslationTextUnit.SourceText => varvalue;

        /// <summary>
        /// Imported translations go through Value, so the zero-to-empty rule and ValueChanged both
        /// apply.
        /// </summary>
        string Globalization.IWordTranslationUnit.TargetRtf { set => Value = value; }
        string Globalization.IXliffTranslationUnit.TargetDocument { set => Value = value; }
        string Globalization.IXliffTranslationUnit.TargetText { set => Value = value; }

        void Globalization.ITranslationTextUnit.SetTargetDocumentForLanguage(TranslationArgs args) => SetLocalizedText(args);
        void Globalization.ITranslationTextUnit.SetTargetTextForLanguage(TranslationArgs args) => SetLocalizedText(args);

        void Globalization.ITranslationTextUnit.SetSourceCheckSumForAllLanguages() => LocalizedValueString.SetSourceCheckSumForAllLanguages(((Globalization.ITranslationTextUnit) this).SourceCheckSum);

        private void SetLocalizedText(TranslationArgs args)
        {
            var languages = ProjectProvider.Current.Languages;
            string oldValue;

            // The primary language writes varvalue directly; other languages store their text
            // together with the source checksum.
            if (Equals(args.Language, languages.PrimaryLanguage))
            {
                oldValue = varvalue;
                varvalue = args.Value;

            }
            else
            {
                oldValue = LocalizedValueString[args.Language];
                LocalizedValueString.Set(args.Language, args.Value, args.SourceChecksum);
            }

            // Listeners are notified only when the language being changed is the one currently
            // displayed.
            if (Equals(args.Language, languages.DisplayLanguage))
                ValueChanged?.Invoke(this, new VariableChangedEventArgs(oldValue));
        }


        string Globalization.IWordTranslationUnit.ParentDisplayName => "Project string variables";
        string Globalization.ITranslationUnitIdentity.DisplayName => $"{Name} default value";

		#endregion

		#region IXliffTranslationUnit
		private Globalization.TranslationUnitLoadResult loadresult;

		Globalization.TranslationUnitLoadResult Globalization.IXliffTranslationUnit.LoadResult
		{
			get => this.loadresult;
			set => this.loadresult = value;
		}

		#endregion

		#region IWordTranslationUnit

		void Globalization.IWordTranslationUnit.FixHyperLinks(IList<Globalization.WordHyperLink> hyperlinks)
        {
            return;
        }
		#endregion

		#region ITranslationNode

		public Globalization.TranslationMetaData MetaData { get { return new Globalization.TranslationMetaData(this); } }

		public IEnumerable<string> GroupIds => [((Globalization.ITranslationUnitIdentity) this).Path.JumpToContextId];

		#endregion

		#region IWordTranslationUnit

		IList<Globalization.WordHyperLink> Globalization.IWordTranslationUnit.GetWordHyperlinks()
        {
            return null;
        }
		#endregion

		public Globalization.TranslationUnitFormat TranslationUnitFormat => Globalization.TranslationUnitFormat.Document;

		/// <summary>
		/// Only non-metadata text variables with a non-empty source value are sent for translation.
		/// </summary>
		bool Globalization.ITranslationUnitIdentity.ShouldBeTranslated => VariableDataType == VariableDataType.String 
                                                                          && VariableType != VariableType.User 
                                                                          && !string.IsNullOrEmpty(((Globalization.ITranslationTextUnit) this).SourceText);

        public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
        {
            return ((Globalization.ITranslationUnitIdentity) this).ShouldBeTranslated
                && LocalizedValueString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        public string GetLocalizedTextForLanguage(ILanguage language)
        {
            var languages = ProjectProvider.Current.Languages;

            return Equals(language, languages.PrimaryLanguage) ? varvalue : LocalizedValueString[language];
        }

	    public string GetLocalizedDocumentForLanguage(ILanguage language)
	    {
		    var languages = ProjectProvider.Current.Languages;

		    return Equals(language, languages.PrimaryLanguage) ? varvalue : LocalizedValueString[language];
	    }

	    protected override XName XName { get; } = LocalName;

	    public override XElement CreateXElement(IXWriter writer)
	    {
		    var element = base.CreateXElement(writer);

		    // The "val" attribute is written for the writer's language when one is set, otherwise
		    // the primary value.
		    element.Add(new XAttribute("name", name),
				    EnumValue.ToXAttribute("dataType", VariableDataType),
					new XAttribute("val", writer.Language == null ? varvalue : GetValueForLanguage(writer.Language)),
				    EnumValue.ToXAttribute("type", VariableType),
				    new XAttribute("propPath", propertyPath),
				    new XAttribute("isRandom", isRandom),
				    new XAttribute("randomMin", randomMin),
				    new XAttribute("randomMax", randomMax),
				    new XAttribute("defaultEmptyIfZero", defaultEmptyIfZero)
			    );

		    // The per-language values are written only for a language-neutral save.
		    if (localizedValueString != null && writer.Language == null)
		    {
			    element.Add(localizedValueString.CreateXElement(writer, "localizedValue"));
		    }

		    return element;
	    }

	    public override void ReadXElement(XElement xelement, IXContext context)
	    {
		    base.ReadXElement(xelement, context);
		    name = (string)xelement.Attribute("name");
		    VariableDataType = xelement.Attribute<VariableDataType>("dataType");
		    varvalue = (string)xelement.Attribute("val");
		    VariableType = xelement.Attribute<VariableType>("type");
		    propertyPath = (string)xelement.Attribute("propPath");
		    // The random and empty-if-zero attributes may be absent, and then the current field
		    // values are kept.
		    if (xelement.HasAttribute("isRandom"))
		    {
			    isRandom = (bool) xelement.Attribute("isRandom");
		    }

		    if (xelement.HasAttribute("randomMin"))
		    {
			    randomMin = (int) xelement.Attribute("randomMin");
			}

			if (xelement.HasAttribute("randomMax"))
			{
			    randomMax = (int) xelement.Attribute("randomMax");
			}

			if (xelement.HasAttribute("defaultEmptyIfZero"))
			{
			    defaultEmptyIfZero = (bool) xelement.Attribute("defaultEmptyIfZero");
			}

		    if (xelement.Element("localizedValue") is { } xlocalizedValue)
		    {
			    localizedValueString = new LocalizedString(xlocalizedValue, context);
		    }
	    }

        internal Variable(XElement xelement, IXContext context) : base(xelement, context)
	    {

	    }

        #region Implementation of IProjectNode

        public IEnumerable<ProjectVisitor.IProjectNode> GetNodes() { yield break; }

        #endregion

        #region Implementation of ITranslationNode

        public Guid TranslationNodeGuid => this.Guid;

        #endregion
    }

    public class VariableChangedEventArgs : EventArgs
    {
        public string OldValue { get; }

        public VariableChangedEventArgs(string oldValue)
        {
            OldValue = oldValue;
        }
    }
}
