/*
 * Scoring configuration for a course: tracking type, pass percentage, view threshold,
 * slides-viewed mode, pass and fail statuses, and a list of weighted score references. It is a
 * bwObject whose id defaults to scoremgr. AddScoreRef builds each reference from its parts and
 * appends it to the list.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
	public sealed class bwScoring : bwObject
	{
		public const string XML_NODE_NAME = "scoring";
		/// <summary>
		/// The pass percentage every new instance starts with until PassPercent is set.
		/// </summary>
		public const int DefaultPassPercent = 80;

		private eTrackType m_eTrackType;
		private int m_nPassPercent = DefaultPassPercent;
		private int m_nViewThreshold;
		private List<bwScoreRef> m_lScoreRefs;
		private ePassStatus m_ePassStatus;
		private eFailStatus m_eFailStatus;

		public bwScoring()
			: this(null)
		{
		}

		/// <summary>
		/// m_strId comes from bwObject; a null id, including the one passed by the parameterless
		/// constructor, gives scoremgr. The list is created here so AddScoreRef can append without
		/// checking for null.
		/// </summary>
		public bwScoring(string id)
		{
			m_strId = id ?? "scoremgr";
			m_lScoreRefs = new List<bwScoreRef>();
		}

		/// <summary>
		/// Appends without looking for an existing reference of the same type or ref, so duplicates
		/// are kept, and it relies on ScoreRefs not having been set to null.
		/// </summary>
		public void AddScoreRef(eScoreType eType, string strRef, int nWeight, int nMaxValue = 0)
		{
			bwScoreRef score = new bwScoreRef(eType, strRef, nWeight, nMaxValue);
			m_lScoreRefs.Add(score);
		}

		[System.Xml.Serialization.XmlAttribute("description")]
		public string Description { get; set; }

		[System.Xml.Serialization.XmlAttribute("lmstext")]
		[JsonProperty(PropertyName = "lmstext")]
		public string LmsText { get; set; }

		[System.Xml.Serialization.XmlAttribute("type")]
		[JsonProperty(PropertyName = "type")]
		public eTrackType TrackType
		{
			get { return m_eTrackType; }
			set { m_eTrackType = value; }
		}

		[System.Xml.Serialization.XmlAttribute("passpercent")]
		public int PassPercent
		{
			get { return m_nPassPercent; }
			set { m_nPassPercent = value; }
		}

		[System.Xml.Serialization.XmlAttribute("viewthreshold")]
		public int ViewThreshold
		{
			get { return m_nViewThreshold; }
			set { m_nViewThreshold = value; }
		}

		[System.Xml.Serialization.XmlAttribute("slidesviewedmode")]
		public SlidesViewedMode SlidesViewedMode { get; set; }

		[System.Xml.Serialization.XmlAttribute("passstatus")]
		public ePassStatus PassStatus
		{
			get { return m_ePassStatus; }
			set { m_ePassStatus = value; }
		}

		[System.Xml.Serialization.XmlAttribute("failstatus")]
		public eFailStatus FailStatus
		{
			get { return m_eFailStatus; }
			set { m_eFailStatus = value; }
		}

		[System.Xml.Serialization.XmlArray("scorerefs")]
		[System.Xml.Serialization.XmlArrayItem(typeof(bwScoreRef), ElementName = "scoreref")]
		public List<bwScoreRef> ScoreRefs
		{
			get { return m_lScoreRefs; }
			set { m_lScoreRefs = value; }
		}
	}
}
