/*
 * Holds one color adjustment segment: a tint color packed into an RGB integer, plus start and end
 * values for tint percent, brightness and saturation held as bwTypedNumber objects. Each number is
 * exposed to XML and JSON as a string. Reads go through ToString and writes call SetValue on the
 * existing object, so the fields must be built before any property setter runs. Every constructor
 * builds all six numbers, and unless told otherwise they default to black with 100 tint percent
 * and 0 brightness and saturation.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Drawing;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwColorSegment : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "segment";

      /// <summary>
      /// The default is a full tint of black with no brightness or saturation change, and every
      /// value starts typed as str.
      /// </summary>
      public bwColorSegment()
      {
         m_tintColor = 0; //black
         m_startTintPercent = new bwTypedNumber("100", eValueType.str);
         m_endTintPercent = new bwTypedNumber("100", eValueType.str);
         m_startBrightness = new bwTypedNumber("0", eValueType.str);
         m_endBrightness = new bwTypedNumber("0", eValueType.str);
         m_startSaturation = new bwTypedNumber("0", eValueType.str);
         m_endSaturation = new bwTypedNumber("0", eValueType.str);
      }

      /// <summary>
      /// Same defaults as the parameterless constructor; only the tint color comes from tintColor,
      /// converted by ToRgb.
      /// </summary>
      public bwColorSegment(System.Drawing.Color tintColor)
      {
         m_tintColor = tintColor.ToRgb();
         m_startTintPercent = new bwTypedNumber("100", eValueType.str);
         m_endTintPercent = new bwTypedNumber("100", eValueType.str);
         m_startBrightness = new bwTypedNumber("0", eValueType.str);
         m_endBrightness = new bwTypedNumber("0", eValueType.str);
         m_startSaturation = new bwTypedNumber("0", eValueType.str);
         m_endSaturation = new bwTypedNumber("0", eValueType.str);
      }

      /// <summary>
      /// Integers are formatted with the invariant culture, so the stored text, such as a minus
      /// sign, does not depend on the current culture.
      /// </summary>
      public bwColorSegment(System.Drawing.Color tintColor, int startTintPercent, int endTintPercent, int startBrightness, int endBrightness, int startSaturation, int endSaturation)
      {
         m_tintColor = tintColor.ToRgb();
         m_startTintPercent = new bwTypedNumber(startTintPercent.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_endTintPercent = new bwTypedNumber(endTintPercent.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_startBrightness = new bwTypedNumber(startBrightness.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_endBrightness = new bwTypedNumber(endBrightness.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_startSaturation = new bwTypedNumber(startSaturation.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
         m_endSaturation = new bwTypedNumber(endSaturation.ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str);
      }

      /// <summary>
      /// Lets each value carry its own eValueType. The color string goes through TintColorString,
      /// so it must follow the form that setter parses.
      /// </summary>
      public bwColorSegment(string strTintColor, string strStartTintPercent, eValueType eTypeStartTintPercent, string strEndTintPercent, eValueType eTypeEndTintPercent, 
         string strStartBrightness, eValueType eTypeStartBrightness, string strEndBrightness, eValueType eTypeEndBrightness,
         string strStartSaturation, eValueType eTypeStartSaturation, string strEndSaturation, eValueType eTypeEndSaturation )
      {
         TintColorString = strTintColor;
         m_startTintPercent = new bwTypedNumber( strStartTintPercent, eTypeStartTintPercent );
         m_endTintPercent = new bwTypedNumber( strEndTintPercent, eTypeEndTintPercent );
         m_startBrightness = new bwTypedNumber( strStartBrightness, eTypeStartBrightness );
         m_endBrightness = new bwTypedNumber( strEndBrightness, eTypeEndBrightness );
         m_startSaturation = new bwTypedNumber( strStartSaturation, eTypeStartSaturation );
         m_endSaturation = new bwTypedNumber( strEndSaturation, eTypeEndSaturation );
      }

      [XmlAttribute("tintcolor"), JsonProperty("tintcolor")]
      public string TintColorString
      {
         // Formats as # followed by at least six uppercase hex digits, so 0x008080 gives #008080.
         get { return "#" + m_tintColor.ToString("X6");}
         set
         {
            // Skips the first character and parses the next six as hex, so #FF8000 stores
            // 0xFF8000. Any characters after the seventh are ignored, and a string shorter than
            // seven characters makes Substring throw ArgumentOutOfRangeException.
            m_tintColor = int.Parse( value.Substring( 1, 6 ), System.Globalization.NumberStyles.HexNumber, null );
         }
      }

      [XmlAttribute("starttintpercent"), JsonProperty("starttintpercent")]
      public string StartTintPercent
      {
         get { return m_startTintPercent.ToString(); }
         set { m_startTintPercent.SetValue(value); }
      }

      [XmlAttribute("endtintpercent")]
      [JsonProperty("endtintpercent")]
      public string EndTintPercent
      {
         get { return m_endTintPercent.ToString(); }
         set { m_endTintPercent.SetValue(value); }
      }

      [XmlAttribute("startbrightness"), JsonProperty("startbrightness")]
      public string StartBrightness
      {
         get { return m_startBrightness.ToString(); }
         set { m_startBrightness.SetValue(value); }
      }

      [XmlAttribute("endbrightness"), JsonProperty("endbrightness")]
      public string EndBrightness
      {
         get { return m_endBrightness.ToString(); }
         set { m_endBrightness.SetValue(value); }
      }

      [XmlAttribute("startsaturation"), JsonProperty("startsaturation")]
      public string StartSaturation
      {
         get { return m_startSaturation.ToString(); }
         set { m_startSaturation.SetValue(value); }
      }

      [XmlAttribute("endsaturation"), JsonProperty("endsaturation")]
      public string EndSaturation
      {
         get { return m_endSaturation.ToString(); }
         set { m_endSaturation.SetValue(value); }
      }

      #region Member Variables
      /// <summary>
      /// The setter stores only values from 0 to 0xFFFFFF, since it parses at most six hex digits.
      /// </summary>
      int m_tintColor; //RGB value encoded into a single value 0x008080
      bwTypedNumber m_startTintPercent;
      bwTypedNumber m_endTintPercent;
      bwTypedNumber m_startBrightness;
      bwTypedNumber m_endBrightness;
      bwTypedNumber m_startSaturation;
      bwTypedNumber m_endSaturation;
      #endregion
   }
}
