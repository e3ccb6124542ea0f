/*
 * Holds a rotation segment's start and end angles, plus ds and de values, all as bwTypedNumber
 * objects exposed as strings for XML and JSON. Getters read through ToString and setters call
 * SetValue on the existing object, so every constructor builds all four numbers before any
 * property can be set. The float constructor formats with the invariant culture and marks each
 * value as str, while the string constructor keeps whatever type the caller passes.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwRotationSegment : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "segment";

      /// <summary>
      /// Uses bwTypedNumber's parameterless constructor, so the deserializer's setters have objects
      /// to call SetValue on.
      /// </summary>
      public bwRotationSegment()
      {
         m_start = new bwTypedNumber();
         m_end = new bwTypedNumber();
         m_ds = new bwTypedNumber();
         m_de = new bwTypedNumber();
      }

      public bwRotationSegment(float start, float end, float ds = 0, float de = 0)
      {
         // The invariant culture keeps a decimal point, so 45.5 is stored as "45.5" rather than
         // "45,5" under a culture that uses a comma separator.
         m_start = new bwTypedNumber(start.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_end = new bwTypedNumber(end.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_ds = new bwTypedNumber(ds.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_de = new bwTypedNumber(de.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
      }

      /// <summary>
      /// Each string is paired with its eValueType, in the order start, end, ds, de; the XML names
      /// for the last two are dstart and dend.
      /// </summary>
      public bwRotationSegment(string strStart, eValueType eTypeStart, string strEnd, eValueType eTypeEnd, string strDStart, eValueType eTypeDStart, string strDEnd, eValueType eTypeDEnd )
      {
         m_start = new bwTypedNumber( strStart, eTypeStart );
         m_end = new bwTypedNumber( strEnd, eTypeEnd );
         m_ds = new bwTypedNumber( strDStart, eTypeDStart );
         m_de = new bwTypedNumber( strDEnd, eTypeDEnd );
      }

      [XmlAttribute("start"), JsonProperty("start")]
      public String StartRotation
      {
         get
         {
            return m_start.ToString();
         }
         set
         {
            m_start.SetValue(value);
         }
      }

      [XmlAttribute("dstart"), JsonProperty("dstart")]
      public String DStartRotation
      {
         get
         {
            return m_ds.ToString();
         }
         set
         {
            m_ds.SetValue(value);
         }
      }

      [XmlAttribute("end"), JsonProperty("end")]
      public String EndRotation
      {
         get
         {
            return m_end.ToString();
         }
         set
         {
            m_end.SetValue(value);
         }
      }

      [XmlAttribute("dend"), JsonProperty("dend")]
      public String DEndRotation
      {
         get
         {
            return m_de.ToString();
         }
         set
         {
            m_de.SetValue(value);
         }
      }

      #region Member Variables
      bwTypedNumber m_start; //in degrees
      bwTypedNumber m_end; //in degrees 
      bwTypedNumber m_ds;
      bwTypedNumber m_de;
      #endregion
   }
}
