/*
 * Holds one object's animation settings and its ordered list of tweens, in a form that
 * XmlSerializer and Json.NET can both read and write through the attributed properties. The
 * ShouldSerialize methods keep unset or unused settings out of the output, so several flags are
 * written only when they hold a meaningful value. Tweens arrive through AddTween, the constructors
 * or the Tweens property. RemoveConflictingTweens then removes earlier tweens whose time span
 * overlaps a later tween that animates the same property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
   public sealed class bwAnimation : bwInfiniteLifetimeMarshalByRefObject
   {
      public const string XML_NODE_NAME = "animation";

      /// <summary>
      /// Starts with an empty tween list, and the other constructors chain here, so Tweens is
      /// non-null after any constructor.
      /// </summary>
      public bwAnimation()
      {
         m_lTweens = new List<bwAnimationTween>();
      }

      /// <summary>
      /// Converts the TimeSpan to milliseconds and truncates the fraction, so 250.7 ms becomes a
      /// Duration of 250.
      /// </summary>
      public bwAnimation(string strId, TimeSpan timeSpan, eAnimateByType animateBy = eAnimateByType.none, int percentDelay = 10) : this(strId, (int)timeSpan.TotalMilliseconds, animateBy, percentDelay)
      {
      }

      /// <summary>
      /// Duration is in milliseconds; percentDelay defaults to 10, the same value the field holds
      /// when the parameterless constructor is used.
      /// </summary>
      public bwAnimation(string strId, int nDuration, eAnimateByType animateBy = eAnimateByType.none, int percentDelay = 10) : this()
      {
         m_strId = strId;
         m_nDuration = nDuration;
         m_strAnimateBy = animateBy;
         m_nPercentDelay = percentDelay;
      }

      [XmlAttribute("id")]
      public string Id
      {
         get { return m_strId; }
         set { m_strId = value; }
      }

      [XmlAttribute("duration")]
      public int Duration
      {
         get { return m_nDuration; }
         set { m_nDuration = value; }
      }

      [XmlAttribute("animateby"), JsonProperty("animateby")]
      public eAnimateByType AnimateBy
      {
         get
         {
            return m_strAnimateBy;
         }
         set
         {
            m_strAnimateBy = value;
         }
      }

      /// <summary>
      /// The serializers find this method by naming convention. AnimateBy is left out while it is
      /// none, and PercentDelay below uses the same test, so a delay is written only alongside a
      /// non-none AnimateBy.
      /// </summary>
      public Boolean ShouldSerializeAnimateBy()
      {
         return (m_strAnimateBy != eAnimateByType.none);
      }

      [XmlAttribute("percentdelay"), JsonProperty("percentdelay")]
      public int PercentDelay
      {
         get
         {
            return m_nPercentDelay;
         }
         set
         {
            m_nPercentDelay = value;
         }
      }

      public Boolean ShouldSerializePercentDelay()
      {
         return (m_strAnimateBy != eAnimateByType.none);
      }

      [XmlAttribute("hidetextatstart"), JsonProperty("hidetextatstart")]
      public bool HideTextAtStart
      {
         get
         {
            return m_bHideTextAtStart;
         }
         set
         {
            m_bHideTextAtStart = value;
         }
      }

      public Boolean ShouldSerializeHideTextAtStart()
      {
         return (m_bHideTextAtStart);
      }

      [XmlAttribute("hidetextatend"), JsonProperty("hidetextatend")]
      public bool HideTextAtEnd { get { return m_bHideTextAtEnd;} set { m_bHideTextAtEnd = value; } }

      public Boolean ShouldSerializeHideTextAtEnd()
      {
         return (m_bHideTextAtEnd);
      }

      [XmlAttribute("returntextatend"), JsonProperty("returntextatend")]
      public Boolean ReturnTextAtEnd
      {
         get { return m_bReturnTextAtEnd; }
         set { m_bReturnTextAtEnd = value; }
      }

      /// <summary>
      /// The test is inverted because ReturnTextAtEnd starts true: only a false value is written,
      /// and a reader that finds no attribute keeps true.
      /// </summary>
      public Boolean ShouldSerializeReturnTextAtEnd()
      {
         return (!m_bReturnTextAtEnd);
      }

      [XmlAttribute("keeptextwithshape"), JsonProperty("keeptextwithshape")]
      public bool KeepTextWithShape
      {
         get
         {
            return m_bKeepTextWithShape;
         }
         set
         {
            m_bKeepTextWithShape = value;
         }
      }

      public Boolean ShouldSerializeKeepTextWithShape()
      {
         return (m_bKeepTextWithShape);
      }

      /// <summary>
      /// Has no ShouldSerialize partner, so this flag is always written, including its default of
      /// true.
      /// </summary>
      [XmlAttribute("animateshapewithtext"), JsonProperty("animateshapewithtext")]
      public bool AnimateShapeWithText
      {
         get
         {
            return m_bAnimateShapeWithText;
         }
         set
         {
            m_bAnimateShapeWithText = value;
         }
      }

      /// <summary>
      /// The XML attribute is lowercase wipetrans while the JSON name is wipeTrans, so each format
      /// needs its own spelling.
      /// </summary>
      [XmlAttribute("wipetrans"), JsonProperty("wipeTrans")]
      public bool WipeTrans { get { return m_bWipeTrans; } set { m_bWipeTrans = value; } }

      public Boolean ShouldSerializeWipeTrans()
      {
         return (m_bWipeTrans);
      }

      [XmlAttribute("pushdirection"), JsonProperty("pushdirection")]
      public ePushTransitionDirection PushDirection
      {
         get
         {
            return m_strPushDirection;
         }
         set
         {
            m_strPushDirection = value;
         }
      }

      public Boolean ShouldSerializePushDirection()
      {
         return (m_strPushDirection != ePushTransitionDirection.none);
      }
      
      /// <summary>
      /// Written as a tweens element that wraps one tween element per entry.
      /// </summary>
      [XmlArray("tweens"), XmlArrayItem(typeof(bwAnimationTween), ElementName="tween")]
      public List<bwAnimationTween> Tweens
      {
         get { return m_lTweens;}
         set { m_lTweens = value;}
      }

      /// <summary>
      /// Creates the list on demand because the Tweens setter may have left it null.
      /// </summary>
      public void AddTween( bwAnimationTween oTween )
      {
         if ( m_lTweens == null )
         {
            m_lTweens = new List<bwAnimationTween>();
         }
         m_lTweens.Add( oTween );
      }

      /// <summary>
      /// Runs one pass per animated property, and a tween that carries several properties takes
      /// part in every matching pass. Once it is removed for one property, it is gone along with
      /// all its other properties. Tweens must be non-null here. Earlier and later mean position in
      /// the list, not Time.
      /// </summary>
      public void RemoveConflictingTweens()
      {
         foreach ( Func<bwAnimationTween, Boolean> fFunc in new List<Func<bwAnimationTween, Boolean>>()
            { ( t ) => t.TweenAlpha != null,
                    ( t ) => t.TweenColor != null,
                    ( t ) => t.TweenColors != null,
                    ( t ) => t.TweenMask != null,
                    ( t ) => t.TweenMatrix != null,
                    ( t ) => t.TweenMorph!= null,
                    ( t ) => t.TweenPosition != null,
                    ( t ) => t.TweenRotation != null,
                    ( t ) => t.TweenScale != null,
                    ( t ) => t.TweenSkew != null } ) 
         {
            // Rebuilt from m_lTweens on every pass, so tweens removed in an earlier pass no longer
            // take part; Where keeps list order.
            List<bwAnimationTween> lTweens = m_lTweens.Where(fFunc).ToList();
            List<bwAnimationTween> lToRemove = new List<bwAnimationTween>();

            // Walks from the last tween down to the second one, comparing each with every tween
            // before it; index 0 has nothing before it, so it is never the later side.
            for ( int nCurr = lTweens.Count - 1; nCurr > 0; nCurr-- )
            {
               // A tween already marked for removal does not knock out others. Example: A(0,300),
               // B(200,300), C(400,300). C overlaps B because 400 < 500, so B is marked. C misses
               // A because 400 < 300 fails. B is then skipped, so A survives even though it
               // overlaps B.
               if ( lToRemove.Contains( lTweens[ nCurr ] ) == false )
               {
                  for ( int nInner = nCurr - 1; nInner >= 0; nInner-- )
                  {
                     bwAnimationTween oLater = lTweens[ nCurr ];
                     bwAnimationTween oEarlier = lTweens[ nInner ];

                     // Intersects the two spans [Time, Time+Duration). Example: a later tween at
                     // 300 for 500 and an earlier one at 0 for 500 give a latest start of 300 and
                     // an earliest end of 500.
                     int nMinTime =  Math.Max(oLater.Time, oEarlier.Time);
                     int nMaxTime =  Math.Min(oLater.Time + oLater.Duration, oEarlier.Time + oEarlier.Duration);

                     // The strict test means spans that only touch, such as 0-100 and 100-200, do
                     // not conflict, and a tween with zero or negative duration never overlaps
                     // anything.
                     if ( nMinTime < nMaxTime )
                     {
                        // The earlier tween loses. The same tween can be added several times, and
                        // later Remove calls for it then find nothing.
                        lToRemove.Add( oEarlier );
                     }
                  }
               }
            }

            // Applies this pass's removals before the next predicate rebuilds its filtered list.
            foreach ( bwAnimationTween oRemove in lToRemove )
            {
               m_lTweens.Remove( oRemove );
            }
         }
      }

      #region Member Variables
      private string m_strId = "";
      private int m_nDuration;
      private int m_nPercentDelay = 10;//default to 10%
      private eAnimateByType m_strAnimateBy;
      private bool m_bReturnTextAtEnd = true;//default this to true for standard animations
      private bool m_bHideTextAtStart = false;
      private bool m_bHideTextAtEnd = false;
      private bool m_bKeepTextWithShape;
      private bool m_bAnimateShapeWithText = true;//defaults to true
      private bool m_bWipeTrans;
      private ePushTransitionDirection m_strPushDirection;
      private List<bwAnimationTween> m_lTweens;
      #endregion
   }
}
