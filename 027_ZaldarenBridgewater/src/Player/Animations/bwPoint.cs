/*
 * An integer x,y pair with value equality: Equals, GetHashCode and the == and != operators all
 * compare coordinates rather than references. The coordinates can be changed, so a point's hash
 * changes if x or y is set while it sits in a hash-based collection.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwPoint : bwInfiniteLifetimeMarshalByRefObject
   {
      public bwPoint()
      {
      }

      public bwPoint( int x, int y )
      {
         m_nXPos = x;
         m_nYPos = y;
      }

      public bwPoint( System.Drawing.Point pt)
      {
         m_nXPos = pt.X;
         m_nYPos = pt.Y;
      }

      [XmlAttribute("x")]
      public int x
      {
         get
         {
            return m_nXPos;
         }
         set
         {
            m_nXPos = value;
         }
      }

      [XmlAttribute("y")]
      public int y
      {
         get
         {
            return m_nYPos;
         }
         set
         {
            m_nYPos = value;
         }
      }

      public override bool Equals(object obj)
      {
          // Returns false for null and for any object that is not a bwPoint.
          return (obj is bwPoint o)
              && x == o.x
              && y == o.y;
      }

      /// <summary>
      /// XORs the two coordinates, so (1,2) and (2,1) both hash to 3 while still comparing unequal.
      /// </summary>
      public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();

      public static bool operator ==(bwPoint left, bwPoint right)
      {
          // If exactly one side is null the result is false. Two nulls give true through the
          // ReferenceEquals check below; otherwise Equals compares coordinates.
          if (ReferenceEquals(left, null ) != ReferenceEquals( right, null ) )
          {
              return false;
          }
          
          return ReferenceEquals( left, null ) || left.Equals(right);
      }

      public static bool operator !=(bwPoint left, bwPoint right)
      {
          return !(left == right);
      }

      #region Member Variables
      int m_nXPos;
      int m_nYPos;
      #endregion
   }
}
