/*
 * Pairs a mask setting name with a value, both enums written as the XML attributes name and value.
 * The parameterless constructor leaves Name at the enum default and Value at Horizontal, and that
 * is also what XML without a value attribute yields.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwMaskSetting : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "setting";

      public bwMaskSetting()
      {
      }

      public bwMaskSetting(eMaskSettingName name, eMaskSettingValue value)
      {
         m_name = name;
         m_value = value;
      }

      [XmlAttribute("name")]
      public eMaskSettingName Name
      {
         get { return m_name;}
         set { m_name = value;}
      }

      [XmlAttribute("value")]
      public eMaskSettingValue Value
      {
         get { return m_value;}
         set { m_value = value;}
      }

      #region Member Variables
      eMaskSettingName m_name;
      eMaskSettingValue m_value = eMaskSettingValue.Horizontal;
      #endregion
   }
}
