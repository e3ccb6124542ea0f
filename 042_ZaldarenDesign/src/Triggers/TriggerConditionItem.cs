/*
 * A single trigger condition that tests one of several things: a variable against a literal, two
 * variables against each other, a shape's state, whether the slide is lightboxed, or the project
 * language. The condition type chosen by TriggerConditionDataType decides which fields matter.
 * GetDescription turns the fields into localized display text, and can shorten the shape name to
 * fit a pixel width. The same fields are written and read three ways: as an XElement for project
 * files, through SerializationInfo for undo history via Save and Restore, and through the
 * translation-unit members, which expose the Value1 text for translation only when the condition
 * compares a variable to a value.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using System.Drawing;

using Zaldaren;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

using Zaldaren.Design.Localization.Properties;
using Zaldaren.Globalization;

namespace Zaldaren.Design.Triggers;

[Serializable, XmlRoot("triggerconditionitem")]
public sealed class TriggerConditionItem : Collections.CollectionItem, ITriggerConditionItem, ISkipValidatingThisTranslationUnit, IIdentifierOwner
{
	Guid variableguid = Guid.Empty;
	Guid variable2guid = Guid.Empty;
	Operators _operator = Operators.Equality;
	string value1 = string.Empty;
	string boolvalue = string.Empty;
	string value2 = string.Empty;
	Guid shapeguid = Guid.Empty;
	Operators shapestateoperator = Operators.Equality;
	/// <summary>
	/// Canonical state name, not the display name; ReadXElement turns older files' local names into
	/// this form.
	/// </summary>
	string shapestatename = "Normal";
	/// <summary>
	/// Cache for the display form of shapestatename; the ShapeStateName setter and SetObjectData
	/// empty it so the next read of ShapeStateLocalName looks it up again.
	/// </summary>
	string shapeStateLocalName = string.Empty;
	TriggerConditionDataType conditionDataType = TriggerConditionDataType.VariableValue;

	/// <summary>
	/// Used only while the item has no Owner; once owned, the Trigger getter returns the owner's
	/// trigger and this field is ignored.
	/// </summary>
	ITriggerBase trigger;

	protected override System.Xml.Linq.XName XName => "trigCond";

	public TriggerConditionItem() { }
	public TriggerConditionItem(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context) { }
	/// <summary>
	/// Copies every persisted field, and clones the localized text with copyOptions so the copy has
	/// its own LocalizedString. AndOrTemp is reset from the copied andor, so a pending edit on
	/// other is not carried over. IsTemp, MarkedForDeleting and the trigger field are not copied.
	/// </summary>
	public TriggerConditionItem(TriggerConditionItem other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
		_operator = other._operator;
		value1 = other.value1;
		floatvalue1 = other.floatvalue1;
		value2 = other.value2;
		floatvalue2 = other.floatvalue2;
		boolvalue = other.boolvalue;
		variableguid = other.variableguid;
		variable2guid = other.variable2guid;
		shapeguid = other.shapeguid;
		shapestateoperator = other.shapestateoperator;
		shapestatename = other.shapestatename;
		shapeStateLocalName = other.shapeStateLocalName;
		conditionDataType = other.conditionDataType;
		andor = other.andor;
		AndOrTemp = andor;
		lightboxed = other.lightboxed;
		localizedValue1String = ObjectCloner.CloneMember(other.localizedValue1String, copyOptions);
	}

	public bool IsTemp { get; set; }
	public bool MarkedForDeleting { get; set; }

	[XmlIgnore]
	public ITriggerBase Trigger
	{
		get
		{
			// Casts Owner to ITriggerConditions, so an owner of another type throws
			// InvalidCastException here.
			return Owner != null ? ((ITriggerConditions)Owner).Trigger : trigger;
		}
		set
		{
			this.trigger = value;
		}
	}



	/// <summary>
	/// Passing -1 as maxwidth and a null font and graphics turns off the width fitting in the full
	/// overload.
	/// </summary>
	public string GetDescription(int idx)
	{
		return GetDescription(idx, -1, 0, null, null);
	}

	public string GetDescription(int idx, int maxwidth)
	{
		return GetDescription(idx, maxwidth, 0, null, null);
	}

	/// <summary>
	/// Builds the text in three steps: an And or Or prefix for every condition after the first (idx
	/// greater than zero), then a type-specific body, then padding. The prefix comes from
	/// AndOrTemp, not AndOr, so an unsaved choice is what the user sees.
	/// </summary>
	public string GetDescription(int idx, int maxwidth, int padding, Font font, Graphics graphics)
	{
		string s = string.Empty;

		if (idx > 0)
		{
			s = (AndOrTemp == TriggerANDOR.And) ? TriggerANDORInfo.GetDescription(TriggerANDOR.And) : TriggerANDORInfo.GetDescription(TriggerANDOR.Or);
		}

		switch (TriggerConditionDataType)
		{
			case TriggerConditionDataType.VariableVariable:
				// Only the second operand falls back to the Unassigned text; the first variable's
				// name is used as returned.
				string operand2Text = Trigger.VariableName(Variable2Guid);
				if (string.IsNullOrEmpty(operand2Text))
				{
					operand2Text = Properties.Resources.Unassigned;
				}

				s = string.Format(Properties.Resources.TriggerFormatting, s,
					 Trigger.VariableName(VariableGuid),
					 OperatorsInfo.GetName(_Operator),
					 operand2Text);
				break;
			case TriggerConditionDataType.ShapeState:
				// The ShapeState type describes the slide's lightbox state and does not use the
				// shape fields; shape names are described in the default branch.
				if (LightBoxed)
				{
					s = string.Format(Properties.Resources.TriggerSlideIsLightBoxedX, s);
				}

				else
				{
					s = string.Format(Properties.Resources.TriggerSlideIsInPlayerFrameX, s);
				}

				break;
			case TriggerConditionDataType.Language:
				// Only Inequality reads as "is not"; every other operator, including Equality,
				// reads as "is".
				string condition = _Operator == Operators.Inequality ? Properties.Resources.IsNot : Properties.Resources.Is;
				// A null trigger or a null display name both end up as the Unassigned text.
				string languageDisplayName = Trigger?.GetLanguageConditionDisplayName(Value1) ?? Properties.Resources.Unassigned;
				s =  string.Format(Properties.Resources.TriggerLanguageX, s, condition, languageDisplayName);
				break;
			case TriggerConditionDataType.VariableValue:
				// A condition with no variable chosen is described as invalid, whatever the
				// operator and values are.
				if (VariableGuid != Guid.Empty)
				{
					if (_Operator == Operators.Between)
					{
						// Number ranges show both float bounds with two decimals, for example 1.5
						// and 10 become "1.50" and "10.00"; other variable types show the two
						// string values instead.
						if (Variables.GetVariableType(VariableGuid) == VariableDataType.Number)
						{
							s = string.Format(Properties.Resources.TriggerVarBetweenXandY, s, Trigger.VariableName(VariableGuid), FloatValue1.ToString("F2"), FloatValue2.ToString("F2"));
						}
						else
						{
							s = string.Format(Properties.Resources.TriggerVarAndXXXX, s, Trigger.VariableName(VariableGuid), this._Operator.GetLocalizedDescription(), Value1, Value2);
						}
					}
					else
					{
						// Booleans use the stored boolvalue string, numbers FloatValue1 with two
						// decimals, and any other type the text from Value1, which goes through
						// the localization lookup.
						if (Variables.GetVariableType(VariableGuid) == VariableDataType.Boolean)
						{
							s = $"{s} {Trigger.VariableName(VariableGuid)} {this._Operator.GetLocalizedDescription()} {UI.BooleanInfo.BooleanValueToLocalizedString(boolvalue)}";
						}
						else if (Variables.GetVariableType(VariableGuid) == VariableDataType.Number)
						{
							s = $"{s} {Trigger.VariableName(VariableGuid)} {this._Operator.GetLocalizedDescription()} {FloatValue1:F2}";
						}
						else
						{
							s = $"{s} {Trigger.VariableName(VariableGuid)} {this._Operator.GetLocalizedDescription()} {Value1}";
						}
					}
				}
				else
				{
					s = string.Format(Properties.Resources.TriggerInvalidConditionX, s);
				}
				break;
			default:
				if (ShapeGuid != Guid.Empty)
				{
					string sname = Trigger.ShapeName(ShapeGuid);

					sname = string.IsNullOrEmpty(sname) ? Properties.Resources.Unassigned : sname;

					// The operator's own description is the label for every operator except
					// Equality and Inequality, which are replaced by the Is and IsNot texts.
					string statename = Zaldaren.Enums.OperatorsInfo.GetDescription(shapestateoperator);

					if (shapestateoperator == Operators.Equality)
					{
						statename = Properties.Resources.Is;
					}

					if (shapestateoperator == Operators.Inequality)
					{
						statename = Properties.Resources.IsNot;
					}

					string conjunction = s;

					s = string.Format(Properties.Resources.TriggerShapeXstateXX, conjunction, sname, statename, ShapeStateLocalName);

					// Width fitting happens only when graphics, font and a real maxwidth are all
					// given; the two shorter overloads never fit.
					if (graphics != null && font != null && maxwidth != -1)
					{
						SizeF stringwidth = graphics.MeasureString(s, font);
						bool truncatedString = false;
						// Each pass drops the last character of the shape name and measures again
						// with "..." added. For example, "Button" becomes "Butto...", then
						// "Butt...", until the text is narrower than maxwidth. The loop stops at a
						// one-character name even if the text is still too wide.
						while (stringwidth.Width >= maxwidth)
						{
							if (sname.Length > 1)
							{
								sname = sname.Remove(sname.Length - 1, 1);
								s = string.Format(Properties.Resources.TriggerShapeXstateXX, conjunction, sname + "...", statename, ShapeStateLocalName);
								stringwidth = graphics.MeasureString(s, font);
								truncatedString = true;
							}
							else
							{
								break;
							}
						}

						if (truncatedString)
						{
							// The ellipsis goes onto the shortened name after the measuring loop.
							// The loop already measured the text with the ellipsis included.
							sname += "...";
						}

						// Rebuilds the text from the final name; when nothing was cut, this gives
						// the same text as the first format call.
						s = string.Format(Properties.Resources.TriggerShapeXstateXX, conjunction, sname, statename, ShapeStateLocalName);
					}

				}
				else
				{
					s = string.Format(Properties.Resources.TriggerInvalidConditionX, s);
				}

				break;
		}



		string p = string.Empty;

		// The same padding goes on both sides, so padding 2 gives "  text  "; zero or a negative
		// value adds nothing.
		for (int i = 0; i < padding; i++)
		{
			p += " ";
		}

		return string.Format("{0}{1}{2}", p, s, p);
	}

	public string Description
	{
		get
		{
			// Needs an Owner: with none, the cast gives null and IndexOf throws
			// NullReferenceException. The position in the owner decides whether the And or Or
			// prefix appears.
			return GetDescription(((ITriggerConditions)Owner).IndexOf(Guid));
		}
	}

	[XmlAttribute("variableguid")]
	public Guid VariableGuid
	{
		get
		{
			return variableguid;
		}
		set
		{
			// The notification fires only on a real change; setting the same guid again is silent.
			// ReplaceGuidFast and both deserialization paths write the field directly and skip it.
			bool valueChanged = this.variableguid != value;
			this.variableguid = value;

			if (valueChanged)
			{
				Zaldaren.Design.Commands.Command.NotifyVariableReferenceChanged();
			}
		}
	}

	[XmlAttribute("variable2guid")]
	public Guid Variable2Guid
	{
		get
		{
			return variable2guid;
		}
		set
		{
			bool valueChanged = variable2guid != value;

			this.variable2guid = value;

			if (valueChanged)
			{
				Zaldaren.Design.Commands.Command.NotifyVariableReferenceChanged();
			}
		}
	}

	[XmlAttribute("_operator")]
	public Operators _Operator
	{
		get
		{
			return _operator;
		}
		set
		{
			_operator = value;
		}
	}

	/// <summary>
	/// The raw primary-language text, used by XML serialization; Value1 instead goes through the
	/// per-language lookup when the condition is translatable.
	/// </summary>
	[XmlAttribute("value1")]
	public string XmlValue1
	{
		get
		{
			return value1;
		}
		set
		{
			value1 = value;
		}
	}

	[XmlIgnore]
	public string Value1
	{
		get { return this.LocalizedValue1; }
		set { this.LocalizedValue1 = value; }
	}

	LocalizedString localizedValue1String;
	double floatvalue1 = 0;
	double floatvalue2 = 0;

	bool lightboxed = false;
	TriggerANDOR andor = TriggerANDOR.And;

	/// <summary>
	/// Created on first use, so the field stays null for conditions whose localized text was never
	/// touched, and CreateXElement then writes no localizedValue1 element.
	/// </summary>
	LocalizedString LocalizedValue1String => localizedValue1String ??= new LocalizedString();

	string LocalizedValue1
	{
		// Localization applies only to VariableValue conditions; for other types, value1 is read
		// and written as is. The setter passes value1 by ref, so the LocalizedString call can
		// write the primary text itself.
		get { return IsTranslatable ? LocalizedValue1String[ProjectProvider.Current?.Languages, value1] : value1; }
		set
		{
			if (IsTranslatable)
			{
				LocalizedValue1String.Set(ProjectProvider.Current?.Languages, value, ref value1);
			}
			else
			{
				value1 = value;
			}
		}
	}

	/// <summary>
	/// Falls back to the primary value1 when the lookup gives null or empty text. Unlike
	/// LocalizedValue1, this reads ProjectProvider.Current without a null check, so a current
	/// project is required.
	/// </summary>
	public string GetValue1ForLanguage(Translation.ILanguage language)
	{
		var result = LocalizedValue1String.Get(ProjectProvider.Current.Languages, language, this.value1);
		if (string.IsNullOrEmpty(result))
		{
			return this.value1;
		}
		return result;
	}

	[XmlAttribute("floatvalue1")]
	public double FloatValue1
	{
		get
		{
			return floatvalue1;
		}
		set
		{
			floatvalue1 = value;
		}
	}

	[XmlAttribute("boolvalue")]
	public string BoolValue
	{
		get
		{
			return boolvalue;
		}
		set
		{
			boolvalue = value;
		}
	}

	[XmlAttribute("value2")]
	public string Value2
	{
		get
		{
			return value2;
		}
		set
		{
			value2 = value;
		}
	}

	[XmlAttribute("floatvalue2")]
	public double FloatValue2
	{
		get
		{
			return floatvalue2;
		}
		set
		{
			floatvalue2 = value;
		}
	}

	[XmlAttribute("lightboxed")]
	public bool LightBoxed
	{
		get
		{
			return lightboxed;
		}
		set
		{
			lightboxed = value;
		}
	}

	[XmlAttribute("shapeguid")]
	public Guid ShapeGuid
	{
		get
		{
			return shapeguid;
		}
		set
		{
			shapeguid = value;
		}
	}

	[XmlAttribute("shapestateoperator")]
	public Operators ShapeStateOperator
	{
		get
		{
			return shapestateoperator;
		}
		set
		{
			shapestateoperator = value;
		}
	}

	[XmlAttribute("shapestatename")]
	public string ShapeStateName
	{
		get
		{
			return shapestatename;
		}
		set
		{
			// Clearing the cached display name makes the next ShapeStateLocalName read translate
			// the new name.
			shapestatename = value;
			shapeStateLocalName = string.Empty;
		}
	}

	[XmlIgnore]
	public string ShapeStateLocalName
	{
		get
		{
			// An empty result from the translator is not cached as a value, so it is looked up
			// again on every read.
			if (string.IsNullOrEmpty(shapeStateLocalName))
			{
				shapeStateLocalName = Design.ShapeStateNameTranslator.GetLocalName(this.ShapeStateName, ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory);
			}

			return shapeStateLocalName;
		}
	}

	[XmlAttribute("conditionDataType")]
	public TriggerConditionDataType TriggerConditionDataType
	{
		get
		{
			return conditionDataType;
		}
		set
		{
			conditionDataType = value;
		}
	}

	/// <summary>
	/// True only for the two variable-based types; ShapeState, Language and any other type give
	/// false.
	/// </summary>
	public bool UsingVariable
	{
		get
		{
			if (TriggerConditionDataType == TriggerConditionDataType.VariableValue ||
				 TriggerConditionDataType == TriggerConditionDataType.VariableVariable)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Working copy of AndOr that GetDescription reads. The copy constructor, ReadXElement and
	/// SetObjectData reset it from andor, but the AndOr setter does not, so the two can differ
	/// until one of those runs.
	/// </summary>
	public TriggerANDOR AndOrTemp { get; set; }

	[XmlAttribute("andor")]
	public TriggerANDOR AndOr
	{
		get
		{
			return andor;
		}
		set
		{
			andor = value;
		}
	}

	public override System.Xml.Linq.XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
	{
		// When writing for one language, Language conditions are left out completely by returning
		// null.
		if (writer.Language != null && conditionDataType == TriggerConditionDataType.Language)
			return null;

		var xel = base.CreateXElement(writer);

		// strVal1 holds the chosen language's text when a language is given, with value1 as the
		// fallback if that lookup gives null; otherwise it holds value1.
		xel.Add(
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"lightBox", lightboxed),
			  Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<Enums.Operators>((System.Xml.Linq.XName)"op", _operator),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"strVal1", writer.Language != null ? GetLocalizedStringForLanguage(writer.Language) ?? value1 : value1),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"strVal2", value2),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"floatVal1", floatvalue1),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"floatVal2", floatvalue2),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"boolVal", boolvalue),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"varG", variableguid),
			  new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"varG2", variable2guid),
			  Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<Enums.TriggerConditionDataType>((System.Xml.Linq.XName)"dataType", this.conditionDataType),
			  Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<Enums.TriggerANDOR>((System.Xml.Linq.XName)"andOr", this.andor),
			  new System.Xml.Linq.XElement((System.Xml.Linq.XName)"shapeState",
					new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"shapeG", this.shapeguid),
					Zaldaren.Runtime.Serialization.EnumValue.ToXAttribute<Enums.Operators>((System.Xml.Linq.XName)"op", this.shapestateoperator),
					new System.Xml.Linq.XAttribute((System.Xml.Linq.XName)"name", this.shapestatename))
			  );

		// The full set of translations is written only in a language-neutral write and only once
		// the LocalizedString exists. A Language condition with translations also records a
		// MultiLanguageSupport feature reference, which needs the writer to be an IModelWriter.
		if (writer.Language == null && this.localizedValue1String != null)
		{
			xel.Add(localizedValue1String.CreateXElement(writer, (System.Xml.Linq.XName)"localizedValue1"));
			if (this.conditionDataType == TriggerConditionDataType.Language)
			{
				((Zaldaren.Package.IModelWriter)writer).AddFeatureReference("MultiLanguageSupport");
			}
		}

		return xel;
	}

	public override void ReadXElement(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
	{
		base.ReadXElement(xelement, context);

		// The explicit XAttribute conversions to bool, double and Guid throw when the attribute is
		// missing, while the string conversions just give null. So lightBox, floatVal1, floatVal2,
		// varG and varG2 are required, and the strVal and boolVal fields may come back null.
		lightboxed = (bool)xelement.Attribute((System.Xml.Linq.XName)"lightBox");
		_operator = xelement.Attribute<Enums.Operators>((System.Xml.Linq.XName)"op");
		value1 = (string)xelement.Attribute((System.Xml.Linq.XName)"strVal1");
		value2 = (string)xelement.Attribute((System.Xml.Linq.XName)"strVal2");
		floatvalue1 = (double)(double)xelement.Attribute((System.Xml.Linq.XName)"floatVal1");
		floatvalue2 = (double)(double)xelement.Attribute((System.Xml.Linq.XName)"floatVal2");
		boolvalue = (string)xelement.Attribute((System.Xml.Linq.XName)"boolVal");
		variableguid = (Guid)xelement.Attribute((System.Xml.Linq.XName)"varG");
		variable2guid = (Guid)xelement.Attribute((System.Xml.Linq.XName)"varG2");
		conditionDataType = xelement.Attribute<TriggerConditionDataType>((System.Xml.Linq.XName)"dataType");
		andor = xelement.Attribute<TriggerANDOR>((System.Xml.Linq.XName)"andOr");
		AndOrTemp = andor;
		var localizedValue1Element = xelement.Element((System.Xml.Linq.XName)"localizedValue1");
		if (localizedValue1Element != null)
		{
			localizedValue1String = new LocalizedString(localizedValue1Element, context);
		}

		// The shapeState child element is required; without it, the attribute reads below throw
		// NullReferenceException.
		var shapeState = xelement.Element((System.Xml.Linq.XName)"shapeState");
		shapeguid = (Guid)shapeState.Attribute((System.Xml.Linq.XName)"shapeG");
		shapestateoperator = shapeState.Attribute<Enums.Operators>((System.Xml.Linq.XName)"op");
		// Files with major version below 3 stored a local state name, which is turned into the
		// canonical name here; newer files store the canonical name directly.
		shapestatename = context.Version.Major < 3 ? Design.ShapeStateNameTranslator
			.CreateFromAnyLocalName((string)shapeState.Attribute((System.Xml.Linq.XName)"name")).Name : (string)shapeState.Attribute((System.Xml.Linq.XName)"name");
	}

	TriggerConditionItem(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{ }

	/// <summary>
	/// The keys here must match those read in SetObjectData; the trigger, IsTemp, MarkedForDeleting
	/// and AndOrTemp are not stored.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("_operator", _operator);
		info.AddValue("value1", value1);
		info.AddValue("floatvalue1", floatvalue1);
		info.AddValue("value2", value2);
		info.AddValue("floatvalue2", floatvalue2);
		info.AddValue("boolvalue", boolvalue);
		info.AddValue("variableguid", variableguid);
		info.AddValue("variable2guid", variable2guid);
		info.AddValue("shapeguid", shapeguid);
		info.AddValue("shapestateoperator", shapestateoperator);
		info.AddValue("shapestatename", shapestatename);
		info.AddValue("conditionDataType", conditionDataType);
		info.AddValue("andor", andor);
		info.AddValue("lightboxed", lightboxed);
		info.AddValue("localizedValue1", localizedValue1String);
	}

	/// <summary>
	/// Fields are set before base.SetObjectData runs. Most keys have defaults for older data, but
	/// _operator, variableguid and andor are read with GetValue and no default.
	/// </summary>
	public override void SetObjectData(SerializationInfo info, StreamingContext context)
	{
		_operator = (Operators)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "_operator", typeof(Operators));

		value1 = Zaldaren.Runtime.Serialization.Serialization.GetString(info, "value1", string.Empty);
		floatvalue1 = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<double>(info, "floatvalue1", 0);
		value2 = Zaldaren.Runtime.Serialization.Serialization.GetString(info, "value2", string.Empty);
		floatvalue2 = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<double>(info, "floatvalue2", 0);
		boolvalue = Zaldaren.Runtime.Serialization.Serialization.GetString(info, "boolvalue", string.Empty);
		variableguid = (Guid)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "variableguid", typeof(Guid));
		variable2guid = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<Guid>(info, "variable2guid", Guid.Empty);
		shapeguid = Zaldaren.Runtime.Serialization.Serialization.TryGetGuid(info, "shapeguid", Guid.Empty);
		shapestateoperator = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<Enums.Operators>(info, "shapestateoperator", Enums.Operators.Equality);
		shapestatename = Zaldaren.Runtime.Serialization.Serialization.TryGetString(info, "shapestatename", string.Empty);
		shapeStateLocalName = string.Empty;

		// Older data used a usingvariable flag: false maps to ShapeState, and a missing flag
		// counts as true so the stored conditionDataType, or VariableValue, is used.
		var usingvariable = Zaldaren.Runtime.Serialization.Serialization.TryGetBoolean(info, "usingvariable", true);
		if (!usingvariable)
		{
			conditionDataType = TriggerConditionDataType.ShapeState;
		}
		else
		{
			conditionDataType = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<Enums.TriggerConditionDataType>(info, "conditionDataType", TriggerConditionDataType.VariableValue);
		}
		
		andor = (TriggerANDOR)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "andor", typeof(TriggerANDOR));
		AndOrTemp = andor;
		lightboxed = Zaldaren.Runtime.Serialization.Serialization.TryGetBoolean(info, "lightboxed", false);
		// A missing localizedValue1 key keeps the current LocalizedString instead of clearing it.
		localizedValue1String = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<LocalizedString>(info, "localizedValue1", localizedValue1String);
		base.SetObjectData(info, context);
	}

	/// <summary>
	/// Takes a snapshot through GetObjectData, which Restore later replays through SetObjectData.
	/// </summary>
	public Zaldaren.Model.IHistoryState Save()
	{
		return Zaldaren.History.HistoryState.FromISerializable(this as Zaldaren.Model.IHistoryData, true, false);
	}

	/// <summary>
	/// Passes the state in the StreamingContext, then tells the current project that the trigger
	/// changed, so a ProjectFile.Current is required.
	/// </summary>
	public void Restore(Zaldaren.Model.IHistoryState state)
	{
		StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
		SetObjectData(state.Info, context);
		ProjectFile.Current.NotifyTriggerChanged(Trigger);
	}

	/// <summary>
	/// Checks the three guids independently, so one call can change several of them. Writes go to
	/// the fields directly, with no variable-reference notification. An oldguid of Guid.Empty also
	/// fills every unset slot with newguid.
	/// </summary>
	public void ReplaceGuidFast(Guid oldguid, Guid newguid)
	{
		if (this.variableguid == oldguid)
		{
			variableguid = newguid;
		}
		if (this.variable2guid == oldguid)
		{
			variable2guid = newguid;
		}
		if (this.shapeguid == oldguid)
		{
			shapeguid = newguid;
		}
	}

	/// <summary>
	/// Acts only on ShapeState conditions, and does nothing when the trigger cannot find the shape.
	/// </summary>
	public void CheckShapeStates()
	{
		if (TriggerConditionDataType == TriggerConditionDataType.ShapeState)
		{
			var shape = Trigger.FindShape(ShapeGuid);
			if (shape != null)
			{
				//check if the chosen state exists in this shape, if not add it
				shape.AddStateIfNeeded(this.ShapeStateName);
			}
		}
	}

	private bool IsTranslatable => TriggerConditionDataType == TriggerConditionDataType.VariableValue;

	/// <summary>
	/// Empty primary text is never offered for translation, even for a VariableValue condition.
	/// </summary>
	public bool ShouldTranslate => !string.IsNullOrEmpty(this.value1) && IsTranslatable;

	public Zaldaren.Globalization.HumanTranslationReview.TranslationsPath Path
	{
		get
		{
			// Builds the path from the slide that owns the trigger and this unit's Id, so it needs
			// a trigger and is recomputed on every read.
			var slide = Localization.TranslationUnitHelper.GetSlideForTrigger(Trigger.ITrigger);
			return Localization.TranslationsPathFactory.Create(Zaldaren.Globalization.HumanTranslationReview.PlayerObjectType.TriggerCondition, slide, ((ITranslationUnitIdentity)this).Id, null);
		}
	}
	public string ParentId => Localization.TranslationUnitHelper.GetParentId(Trigger.ITrigger.RootSlide);

	/// <summary>
	/// The "D" format gives the hyphenated 32-digit form of the guid.
	/// </summary>
	string ITranslationUnitIdentity.Id => TranslationNodeGuid.ToString("D");

	string IWordTranslationUnit.SourceRtf => ((ITranslationTextUnit)this).SourceText;

	string ITranslationTextUnit.SourceDocument => ((ITranslationTextUnit)this).SourceText;

	public string FlattenedSourceDocument => ((ITranslationTextUnit)this).SourceText;

	/// <summary>
	/// Every source view (SourceRtf, SourceDocument, FlattenedSourceDocument and the checksum) is
	/// based on the primary value1.
	/// </summary>
	string ITranslationTextUnit.SourceText => this.value1;

	string ITranslationTextUnit.SourceCheckSum => LocalizedString.CalculateCheckSumForSourceText(this.value1);

	string IWordTranslationUnit.TargetRtf { set => ((IXliffTranslationUnit)this).TargetText = value; }

	string IXliffTranslationUnit.TargetDocument { set => ((IXliffTranslationUnit)this).TargetText = value; }

	/// <summary>
	/// Target text from either import route overwrites the primary value1 directly, bypassing the
	/// per-language store.
	/// </summary>
	string IXliffTranslationUnit.TargetText { set => this.value1 = value; }

	void ITranslationTextUnit.SetTargetDocumentForLanguage(Translation.TranslationArgs args)
	{
		this.SetLocalizedText(args);
	}

	void ITranslationTextUnit.SetTargetTextForLanguage(Translation.TranslationArgs args)
	{
		this.SetLocalizedText(args);
	}

	void ITranslationTextUnit.SetSourceCheckSumForAllLanguages()
	{
		this.LocalizedValue1String.SetSourceCheckSumForAllLanguages(((ITranslationTextUnit)this).SourceCheckSum);
	}

	/// <summary>
	/// Text for the primary language replaces value1; text for any other language goes into the
	/// LocalizedString together with its source checksum, so later checks can tell when that text
	/// is stale.
	/// </summary>
	private void SetLocalizedText(Translation.TranslationArgs args)
	{
		Translation.ILanguages languages = ProjectProvider.Current.Languages;
		if (Object.Equals(args.Language, languages.PrimaryLanguage))
		{
			this.value1 = args.Value;
		}
		else
		{
			LocalizedValue1String.Set(args.Language, args.Value, args.SourceChecksum);
		}
	}

	string IWordTranslationUnit.ParentDisplayName => this.Trigger.ITrigger.DisplayName;

	string ITranslationUnitIdentity.DisplayName => Properties.Resources.Condition;

	public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.None;

	bool ITranslationUnitIdentity.ShouldBeTranslated => ShouldTranslate;

	public TranslationMetaData MetaData => new TranslationMetaData(this);

	/// <summary>
	/// Single-element list built from Path, so the same needs as Path apply.
	/// </summary>
	public IEnumerable<string?> GroupIds => new List<string?>() { Path.JumpToContextId };

	public bool ShouldBeTranslatedForLanguage(Zaldaren.Translation.ILanguage language, string sourceCheckSum)
	{
		// Both the general rule and the per-language checksum test in the LocalizedString must
		// agree.
		return this.ShouldTranslate && LocalizedValue1String.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
	}

	private string GetLocalizedStringForLanguage(Translation.ILanguage language)
	{
		Translation.ILanguages languages = Zaldaren.Design.ProjectProvider.Current.Languages;
		// For a language other than the primary, the result can be null when no translation is
		// stored; CreateXElement then falls back to value1.
		return Object.Equals(language, languages.PrimaryLanguage) == false ? LocalizedValue1String[language] : this.value1;
	}

	public string GetLocalizedTextForLanguage(Translation.ILanguage language)
	{
		return this.GetLocalizedStringForLanguage(language);
	}

	public string GetLocalizedDocumentForLanguage(Translation.ILanguage language)
	{
		return this.GetLocalizedStringForLanguage(language);
	}

	/// <summary>
	/// A condition value carries no hyperlinks, so the list is always empty and FixHyperLinks has
	/// nothing to change.
	/// </summary>
	IList<WordHyperLink> IWordTranslationUnit.GetWordHyperlinks() => new List<WordHyperLink>();

	TranslationUnitLoadResult IXliffTranslationUnit.LoadResult { get; set; }

	void IWordTranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
	{
	}

	IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
	{
		get
		{
			// All three guids are yielded even when they are Guid.Empty.
			yield return (variableguid, this);
			yield return (variable2guid, this);
			yield return (shapeguid, this);
		}
	}

	public IEnumerable<ProjectVisitor.IProjectNode> GetNodes()
	{
		yield break;
	}

	/// <summary>
	/// Concatenates the item's own guid, the trigger's translation node guid and the item's index
	/// in the trigger's conditions, then passes that text to DeeplyCursedGuidCreation. Moving the
	/// condition changes the index and so the resulting id; an item not in the list contributes
	/// "-1".
	/// </summary>
	public Guid TranslationNodeGuid => TranslatableString.DeeplyCursedGuidCreation(this.Guid.ToString() + ((ITranslationNode)this.Trigger).TranslationNodeGuid.ToString() + ((Collections.Generic.IThreadSafeList<ITriggerConditionItem>)this.Trigger.Conditions).IndexOf(this).ToString());
}
