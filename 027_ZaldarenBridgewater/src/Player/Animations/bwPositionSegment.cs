/*
 * Describes one piece of a motion path between two anchor points: a straight line, a quadratic
 * curve with one control point, or a cubic curve with two. Each constructor sets the control
 * points it takes, along with the Type default that goes with them, and leaves the rest null. Type
 * can still be overridden, so nothing forces it to match which points are set. Anchors and
 * controls are XML child elements, and a null point writes no element.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwPositionSegment : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "segment";

      public bwPositionSegment()
      {
      }

      public bwPositionSegment(bwVarPoint ptAnchorA, bwVarPoint ptAnchorB, eSegmentType oType = eSegmentType.line )
      {
         m_ptAnchorA = ptAnchorA;
         m_ptAnchorB = ptAnchorB;
         m_oType = oType;
      }

      /// <summary>
      /// Parameters follow path order: start anchor, control point, end anchor.
      /// </summary>
      public bwPositionSegment(bwVarPoint ptAnchorA, bwVarPoint ptControlA, bwVarPoint ptAnchorB, eSegmentType oType = eSegmentType.quadratic )
      {
         m_ptAnchorA = ptAnchorA;
         m_ptAnchorB = ptAnchorB;
         m_ptControlA = ptControlA;
         m_oType = oType;
      }

      /// <summary>
      /// Parameters follow path order: start anchor, first control, second control, end anchor.
      /// </summary>
      public bwPositionSegment(bwVarPoint ptAnchorA, bwVarPoint ptControlA, bwVarPoint ptControlB, bwVarPoint ptAnchorB, eSegmentType oType = eSegmentType.cubic)
      {
         m_ptAnchorA = ptAnchorA;
         m_ptAnchorB = ptAnchorB;
         m_ptControlA = ptControlA;
         m_ptControlB = ptControlB;
         m_oType = oType;
      }

      /// <summary>
      /// Starts as line, which is also what XML without a type attribute yields.
      /// </summary>
      [XmlAttribute("type")]
      public eSegmentType Type
      {
         get
         {
            return m_oType;
         }
         set
         {
            m_oType = value;
         }
      }


      [XmlElement("anchora"),JsonProperty("anchora")]
      public bwVarPoint AnchorA
      {
         get
         {
            return m_ptAnchorA;
         }
         set
         {
            m_ptAnchorA = value;
         }
      }

      [XmlElement("controla"),JsonProperty("controla")]
      public bwVarPoint ControlA
      {
         get
         {
            return m_ptControlA;
         }
         set
         {
            m_ptControlA = value;
         }
      }

      [XmlElement("controlb"),JsonProperty("controlb")]
      public bwVarPoint ControlB
      {
         get
         {
            return m_ptControlB;
         }
         set
         {
            m_ptControlB = value;
         }
      }

      [XmlElement("anchorb"),JsonProperty("anchorb")]
      public bwVarPoint AnchorB
      {
         get
         {
            return m_ptAnchorB;
         }
         set
         {
            m_ptAnchorB = value;
         }
      }

      #region Member Variables
      bwVarPoint m_ptAnchorA;
      bwVarPoint m_ptAnchorB;
      bwVarPoint m_ptControlA;
      bwVarPoint m_ptControlB;
      eSegmentType m_oType = eSegmentType.line;
      #endregion
   }
}
