/*
 * Ties a sub-slide layer to one tab shape by storing that tab's Guid. The Guid is copied by the
 * copy constructor and saved and loaded in both XML (attribute "tabG") and binary form (key
 * "tabguid"). Property editing is turned off, and Modal and HideAtTimeEnd always read false
 * because their setters discard the value.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using System;
namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class TabSubSlide : SubSlide
{
	#region Constants

	internal const string LocalName = "TabSldLayer";

	#endregion

	#region Properties

	protected override XName XName => LocalName;


	#endregion

	/// <summary>
	/// Stays Guid.Empty until TabsInteraction assigns TabGuid when it creates the sub-slide, and
	/// while empty, TabShape resolves to null.
	/// </summary>
	private Guid tabguid = Guid.Empty;

	#region Constructors

	public TabSubSlide(ISubSlides subSlides)
		: base(subSlides)
	{
	}

	public TabSubSlide(TabSubSlide other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
		tabguid = other.tabguid;
	}

	public TabSubSlide(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	#endregion

	public override bool CanEditProperties => false;

	public override bool Modal { get => false; set {} }

	public override bool HideAtTimeEnd { get => false; set {} }


	/// <summary>
	/// Index + 1 is the format argument, so Index 0 produces a name built from 1.
	/// </summary>
	protected override string DefaultName => string.Format(Properties.CaptureResources.Resources.TabX, Index + 1);

	#region Serialization

	public override XElement CreateXElement(IXWriter writer)
	{
		XElement e = base.CreateXElement(writer);
		e.Add(new XAttribute("tabG", tabguid));
		return e;
	}

	public override void ReadXElement(XElement xelement, IXContext context)
	{
		base.ReadXElement(xelement, context);
		// The attribute must be present, because the explicit Guid conversion of a null XAttribute
		// throws.
		tabguid = (Guid)xelement.Attribute("tabG");
	}

	private TabSubSlide(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		// The field's current value, still Guid.Empty here, is passed as the third argument.
		tabguid = Serialization.GetGuid(info, "tabguid", tabguid);
	}


	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("tabguid", tabguid);
	}

	#endregion

	public Guid TabGuid { get => tabguid; set => tabguid = value; }

	private TabShape? TabShape
	{
		get
		{
			if (tabguid == Guid.Empty || Owner == null) return null;


			// Linear search of the owning slide's shapes, where the first shape whose Guid matches
			// is returned.
			foreach (IShape s in (Owner as ISubSlides).Slide.Shapes)
				if (s.Guid == tabguid)
					return (TabShape)s;

			return null;
		}
	}

	private string SlideUniqueId
	{
		get
		{
			var slide = (Owner as ISubSlides).Slide;
			// "-1" is returned when the owner has no slide.
			if (slide == null) return "-1";

			return slide.UniqueKey;
		}
	}
}
