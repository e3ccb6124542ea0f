/*
 * Wraps one integer "val" in a theme color element and carries it through an XElement, an
 * XmlReader stream and binary serialization, all under the same "val" name. Changes made through
 * Value go to the abstract Validate hook. Equality, hashing and the implicit int conversion all
 * use that one number.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Zaldaren.Design.Drawing
{
  [Serializable]
  internal abstract class ValueType : ThemeColorElement, IValueType
  {
    /// <summary>
    /// Backing store for Value; starts at 0.
    /// </summary>
    private int v;

    protected abstract int Validate(int value);

    protected ValueType() :
      base()
    {

    }

    protected ValueType(ValueType other, CopyOptions copyOptions)
      : base(other, copyOptions)
    {
      this.v = other.v;
    }

    protected ValueType(XElement xelement) :base()
    {
      // Assigns the field directly, so Validate is not called.
      this.v = (int)xelement.Attribute("val");
    }

    [XmlAttribute(AttributeName = "val")]
    public int Value
    {
      get { return v; }
      set
      {
        // Validate runs only when the value changes, so setting the current value again skips it.
        if (v != value)
        {
          Validate(value);
          v = value;
        }
      }
    }

    public override string InnerText
    {
      get { return XmlConvert.ToString(Value); }
    }

    protected ValueType(XmlReader reader):base()
    {
      // Moves past the start element, then takes the first text node as the value. If an end
      // element comes first, Value keeps 0.
      reader.Read();
      while (!reader.EOF)
      {
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          reader.Skip();
          break;
        }
        else if (reader.NodeType == XmlNodeType.Text)
        {
          this.Value = XmlConvert.ToInt32(reader.Value);
          reader.Skip();
          break;
        }
        else
        {
          reader.Read();
        }
      }
    }

    public static implicit operator int(ValueType e)
    {
      return e.Value;
    }

    public override bool Equals(object obj)
    {
      var v = obj as ValueType;
      // Requires the same runtime type, so two subclasses holding 5 are not equal.
      return v != null
          && obj.GetType() == this.GetType()
          && v.Value == this.Value;
    }

    public override int GetHashCode()
    {
      return Value.GetHashCode();
    }

    public override string ToString()
    {
      // A value of 5 gives the subclass name followed by " [5]".
      var sb = new System.Text.StringBuilder(32);
      sb.Append(this.GetType().Name);
      sb.Append(" [");
      sb.Append(this.Value.ToString());
      sb.Append("]");
      return sb.ToString();
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
      var element = base.CreateXElement(writer, name);
      element.Add(new XAttribute("val", v));
      return element;
    }

    protected ValueType(SerializationInfo info, StreamingContext context) :
      base(info, context)
    {
      // Passes the current value, 0 at this point, as the fallback.
      this.Value = Serialization.GetInt32(info, "val", this.Value);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("val", this.Value);
    }
  }
}
