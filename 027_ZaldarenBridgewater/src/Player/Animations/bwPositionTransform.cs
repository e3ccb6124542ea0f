/*
 * A position transform that adds only its XML element name and passes every value through to
 * bwSegmentTransform. In both constructors dx and dy default to 0 and mdx and mdy default to 1;
 * the string form gives the 1 as the text "1" typed str.
 */
using System;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwPositionTransform : bwSegmentTransform
   {
      public const String XML_NODE_NAME = "position";

      public bwPositionTransform()
      {

      }

      public bwPositionTransform(float x, float y, float dx = 0, float dy = 0, float mdx = 1, float mdy = 1) : base(x, y, dx, dy, mdx, mdy)
      {
      }
      public bwPositionTransform(string strXPos, Zaldaren.Bridgewater.Player.Objects.eValueType typeX, string strYPos, Zaldaren.Bridgewater.Player.Objects.eValueType typeY, string strDX, Zaldaren.Bridgewater.Player.Objects.eValueType typeDX, string strDY, Zaldaren.Bridgewater.Player.Objects.eValueType typeDY, string strMDX = "1", Objects.eValueType typeMDX = Objects.eValueType.str, string strMDY = "1", Objects.eValueType typeMDY = Objects.eValueType.str) : base(strXPos, typeX, strYPos, typeY, strDX, typeDX, strDY, typeDY, strMDX, typeMDX, strMDY, typeMDY)
      {
      }
   }
}
