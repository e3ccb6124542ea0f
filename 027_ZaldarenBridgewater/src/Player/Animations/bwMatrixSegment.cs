/*
 * Holds the start and end lists of transforms for one matrix segment. Each list can mix position,
 * rotation, scale, skew and identity transforms. The XmlArrayItem attributes map each subtype to
 * its own element name, so XmlSerializer can write and read them inside start and end elements.
 * Both lists start null and are created by AddStartTransform or AddEndTransform on first use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwMatrixSegment : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "segment";

      public bwMatrixSegment()
      { }

      #region public methods
      /// <summary>
      /// Transforms keep the order in which they are added, which is also the order in which they
      /// are written.
      /// </summary>
      public void AddStartTransform( bwSegmentTransform oTransform )
      {
         if ( m_oStart == null )
         {
            m_oStart = new List<bwSegmentTransform>();
         }
         m_oStart.Add( oTransform );
      }

      public void AddEndTransform(bwSegmentTransform oTransform)
      {
         if ( m_oEnd == null )
         {
            m_oEnd = new List<bwSegmentTransform>();
         }
         m_oEnd.Add( oTransform );
      }
      #endregion public methods

      #region Properties


      /// <summary>
      /// Only these five subtypes are declared, and XmlSerializer throws when it meets a list item
      /// of any other bwSegmentTransform type.
      /// </summary>
      [XmlArray("start"), XmlArrayItem(typeof(bwPositionTransform), ElementName = bwPositionTransform.XML_NODE_NAME),
      XmlArrayItem(typeof(bwRotationTransform), ElementName = "rotation"), 
      XmlArrayItem(typeof(bwScaleTransform), ElementName = "scale"),
      XmlArrayItem(typeof(bwSkewTransform), ElementName = "skew"),
      XmlArrayItem(typeof(bwIdentityTransform), ElementName = bwIdentityTransform.XML_NODE_NAME)]
      public List<bwSegmentTransform> Start
      {
         get { return m_oStart; }
         set { m_oStart = value; }
      }

      /// <summary>
      /// Declares the same five subtypes as Start, so both ends are written and read alike.
      /// </summary>
      [XmlArray("end"), XmlArrayItem(typeof(bwPositionTransform), ElementName = bwPositionTransform.XML_NODE_NAME),
      XmlArrayItem(typeof(bwRotationTransform), ElementName = "rotation"), 
      XmlArrayItem(typeof(bwScaleTransform), ElementName = "scale"),
      XmlArrayItem(typeof(bwSkewTransform), ElementName = "skew"),
      XmlArrayItem(typeof(bwIdentityTransform), ElementName = bwIdentityTransform.XML_NODE_NAME)]
      public List<bwSegmentTransform> End
      {
         get { return m_oEnd; }
         set { m_oEnd = value; }
      }


      #endregion Properties

      #region Member Variables
      List<bwSegmentTransform> m_oStart;
      List<bwSegmentTransform> m_oEnd;
      #endregion Member Variables
   }
}
