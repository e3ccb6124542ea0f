/*
 * An empty segment transform that matrix segment lists write as an identity element.
 */
using System;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwIdentityTransform : bwSegmentTransform
   {
      public const String XML_NODE_NAME = "identity";

      public bwIdentityTransform()
      {

      }
   }
}
