/*
 * Holds the two identifiers that tie an emphasis-animation trigger to a shape and to one of that
 * shape's emphasis animations, and carries them through binary serialization, XML, undo history
 * and identifier remapping. GetObjectData and SetObjectData share the keys in
 * SerializationConstants. Save and Restore route history through those same two methods, so
 * changing a key there affects stored history and binary data alike. The XML form uses attributes
 * with the same names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.History;
using Zaldaren.Model;
using Serialization = Zaldaren.Runtime.Serialization.Serialization;

namespace Zaldaren.Design.Triggers
{
	[Serializable, XmlRoot("emphasisAnimationData")]
	public sealed class EmphasisAnimationData : IEmphasisAnimationData, IHistoryData, ISerializable, IIdentifierOwner
	{
		public Guid ShapeGuid { get; set; }
		public Guid EmphasisAnimationGuid { get; set; }

		/// <summary>
		/// Yields both identifiers with this object as their owner, so they can be enumerated
		/// together and then swapped through ReplaceGuidFast.
		/// </summary>
		IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
		{
			get
			{
				yield return (ShapeGuid, this);
				yield return (EmphasisAnimationGuid, this);
			}
		}

		public EmphasisAnimationData() { }

		/// <summary>
		/// Copies both identifiers as they stand.
		/// </summary>
		public EmphasisAnimationData(EmphasisAnimationData other, CopyOptions copyOptions)
		{
			this.ShapeGuid = other.ShapeGuid;
			this.EmphasisAnimationGuid = other.EmphasisAnimationGuid;
		}

		private EmphasisAnimationData(SerializationInfo info, StreamingContext context)
		{
			this.SetObjectData(info, context);
		}

		public EmphasisAnimationData(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
		{
			this.ReadXElement(xelement, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(SerializationConstants.ShapeGuid, this.ShapeGuid);
			info.AddValue(SerializationConstants.EmphasisAnimationGuid, this.EmphasisAnimationGuid);
		}

		public void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Guid.Empty is passed as the fallback for each key, so a missing entry leaves an
			// empty identifier.
			this.ShapeGuid = Serialization.GetValue<Guid>(info, SerializationConstants.ShapeGuid, Guid.Empty);
			this.EmphasisAnimationGuid = Serialization.GetValue<Guid>(info, SerializationConstants.EmphasisAnimationGuid, Guid.Empty);
		}

		public XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer, XName name)
		{
			return new XElement(name,
				new XAttribute("ShapeGuid", this.ShapeGuid),
				new XAttribute("EmphasisAnimationGuid", this.EmphasisAnimationGuid)
				);
		}

		public void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
		{
			// The explicit Guid conversion of an XAttribute throws if the attribute is missing or
			// isn't a valid GUID, unlike the binary path, which falls back to Guid.Empty.
			this.ShapeGuid = (Guid)xelement.Attribute("ShapeGuid");
			this.EmphasisAnimationGuid = (Guid)xelement.Attribute("EmphasisAnimationGuid");
		}

		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this, true, false);
		}

		public void Restore(IHistoryState state)
		{
			// The history state travels as the streaming context's additional data, while the
			// state's own SerializationInfo feeds SetObjectData.
			var context = new StreamingContext(StreamingContextStates.Other, state);
			SetObjectData(state.Info, context);
		}

		/// <summary>
		/// Each field is checked on its own, so both are replaced if both hold oldGuid, and an
		/// oldGuid that matches neither changes nothing.
		/// </summary>
		public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
		{
			if (this.ShapeGuid == oldGuid)
			{
				this.ShapeGuid = newGuid;
			}
			if (this.EmphasisAnimationGuid == oldGuid)
			{
				this.EmphasisAnimationGuid = newGuid;
			}
		}

		private static class SerializationConstants
		{
			internal const string ShapeGuid = "ShapeGuid";
			internal const string EmphasisAnimationGuid = "EmphasisAnimationGuid";

		};
	}
}
