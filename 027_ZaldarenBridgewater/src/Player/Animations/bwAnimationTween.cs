/*
 * Describes one timed step of an animation: a start offset and a length in milliseconds, plus
 * optional tween objects for each property, each left null when that property is not animated. The
 * null test on each property is what bwAnimation.RemoveConflictingTweens uses to group tweens that
 * animate the same thing. Colors are kept as a list filled through AddColorTween, while the older
 * single color element is read and then discarded.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwAnimationTween : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "tween";

      public bwAnimationTween()
      {
      }

      /// <summary>
      /// Both values are truncated to whole milliseconds by the int casts.
      /// </summary>
      public bwAnimationTween( TimeSpan time, TimeSpan duration ) : this((int)time.TotalMilliseconds, (int)duration.TotalMilliseconds)
      {
      }

      /// <summary>
      /// Does not chain to the parameterless constructor; every tween property starts null.
      /// </summary>
      public bwAnimationTween( int time, int duration )
      {
         m_nTime = time;
         m_nDuration = duration;
      }

      // Time in milliseconds since animation started
      [XmlAttribute( "time" )]
      public int Time
      {
         get { return m_nTime; }
         set { m_nTime = value; }
      }

      // Milliseconds that this tween lasts
      [XmlAttribute("duration")]
      public int Duration
      {
         get { return m_nDuration; }
         set { m_nDuration = value; }
      }

      [XmlElement("alpha"), JsonProperty("alpha")]
      public bwTweenAlpha TweenAlpha
      {
         get { return m_tweenAlpha; }
         set { m_tweenAlpha = value; }
      }

      [XmlElement("position"), JsonProperty("position")]
      public bwTweenPosition TweenPosition
      {
         get { return m_tweenPosition; }
         set { m_tweenPosition = value; }
      }

      [XmlElement("rotation"), JsonProperty("rotation")]
      public bwTweenRotation TweenRotation
      {
         get { return m_tweenRotation; }
         set { m_tweenRotation = value;}
      }

      [XmlElement("scale"), JsonProperty("scale")]
      public bwTweenScale TweenScale
      {
         get { return m_tweenScale; }
         set { m_tweenScale = value;}
      }

      [XmlElement("mask"), JsonProperty("mask")]
      public bwTweenMask TweenMask
      {
         get { return m_tweenMask;}
         set { m_tweenMask = value;}
      }

      /// <summary>
      /// The getter always returns null and the setter throws the value away, so an old color
      /// element parses without error but leaves nothing behind. For the same reason, the
      /// TweenColor check in RemoveConflictingTweens never matches.
      /// </summary>
      [XmlElement("color")]
      public bwTweenColor TweenColor //Old format. Not used but will still be read in
      {
         get { return null;}
         set { }
      }

      /// <summary>
      /// Leaves out the colors element when the list is null or empty.
      /// </summary>
      public Boolean ShouldSerializeTweenColors()
      {
         return (m_lTweenColors != null && m_lTweenColors.Count > 0);
      }

      [XmlArray("colors"),XmlArrayItem(typeof(bwTweenColor), ElementName="color"), JsonProperty("colors")]
      public List<bwTweenColor> TweenColors
      {
         get { return m_lTweenColors;}
         set { m_lTweenColors = value;}
      }

      [XmlElement("skew")]
      public bwTweenSkew TweenSkew
      {
         get { return m_tweenSkew;}
         set { m_tweenSkew = value;}
      }

      [XmlElement("matrix")]
      public bwTweenMatrix TweenMatrix
      {
         get { return m_tweenMatrix;} 
         set { m_tweenMatrix = value;}
      }

      [XmlElement("morph"), JsonProperty("morph")]
      public bwTweenMorph TweenMorph
      {
         get { return m_tweenMorph; }
         set { m_tweenMorph = value; }
      }

      /// <summary>
      /// Creates the list on first use, so a tween with no colors keeps a null list and is written
      /// without a colors element.
      /// </summary>
      public void AddColorTween( bwTweenColor oTweenColor )
      {
         if ( m_lTweenColors == null )
         {
            m_lTweenColors = new List<bwTweenColor>();
         }
         m_lTweenColors.Add( oTweenColor );
      }
    
      #region Member Variables
      int m_nTime;
      int m_nDuration;
      bwTweenAlpha m_tweenAlpha;
      bwTweenPosition m_tweenPosition;
      bwTweenRotation m_tweenRotation;
      bwTweenScale m_tweenScale;
      bwTweenMask m_tweenMask;
      List< bwTweenColor> m_lTweenColors;
      bwTweenSkew m_tweenSkew;
      bwTweenMatrix m_tweenMatrix;
      bwTweenMorph m_tweenMorph;
      #endregion
   }
}
