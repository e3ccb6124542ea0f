/*
 * Holds the stage objects of one container as a list that is also the XML and JSON shape of its
 * nested children. FindObject and FindEvent search this list and then descend into children that
 * implement bwIObjectList, while GetChild looks only at direct children. Flatten reorders the
 * children, renumbers their depths from a parent display object, and only then asks each child to
 * flatten itself. Slide map links and assets are passed down to every child, with each link path
 * extended by the child's Id. The Objects setter can replace the backing list, even with null,
 * which several members check for.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	/// <summary>
	/// The converter is paired with the INestedItemParent members at the end of the class, which
	/// give it the Objects list and the property name "Objects".
	/// </summary>
	[JsonConverter(typeof(NestedItemJsonConverter))]
	public sealed class bwStageObjectList : bwInfiniteLifetimeMarshalByRefObject, INestedItemParent
	{
		/// <summary>
		/// Starts empty from the constructor but can be swapped or set to null through the Objects
		/// setter.
		/// </summary>
		private List<bwStageObject> m_lObjects;

		public bwStageObjectList()
		{
			m_lObjects = new List<bwStageObject>();
		}

		public void Add(bwStageObject obj)
		{
			m_lObjects.Add(obj);
		}

		/// <summary>
		/// Get a reference to an object with the passed name.
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public bwStageObject FindObject(string strId)
		{
			// first try unnested and then nested objects
			bwStageObject oFound = m_lObjects.Find(
				obj => obj.Id == strId);
			// Direct children are searched before any nested list, so a top-level object with the
			// Id wins over a nested one with the same Id. Nested lists are then tried in list
			// order, each searched recursively.
			if (oFound == null)
			{
				foreach (bwStageObject oCur in m_lObjects)
				{
					// Only children that implement bwIObjectList and have a non-null list are
					// searched; other children are skipped.
					if (oCur is bwIObjectList oList && oList.Objects != null)
					{
						oFound = oList.Objects.FindObject(strId);
						if (oFound != null)
							break;
					}
				}
			}

			return oFound;
		}

        /// <summary>
        /// For each child in order, the child's own events are checked before its nested objects,
        /// and the first match is returned. A match inside child 1's nested objects therefore beats
        /// an event on child 2 itself. Returns null when nothing matches or the list is null.
        /// </summary>
        public T FindEvent<T>() where T : bwEvent
        {
            if (m_lObjects != null)
            {
                foreach (bwStageObject item in m_lObjects)
                {
                    T oItem = item.FindEvent<T>();
                    if (oItem != null)
                        return oItem;

                    if (item is bwIObjectList oList && oList.Objects != null)
                    {
                        oItem = oList.Objects.FindEvent<T>();
                        if (oItem != null)
                            return oItem;
                    }
                }
            }

            return null;
        }

        internal void Flatten(bwDisplayObject parentObject)
		{
			// scrolling objects come after the others, each set ordered by depth
			m_lObjects.Sort(
				delegate(bwStageObject item1, bwStageObject item2)
				{
					// Non-scrolling objects sort before scrolling ones, and ties are broken by
					// Depth. For example, (scrolling false, depth 5), (true, 1) and (false, 2) end
					// up as depth 2, depth 5, then the scrolling depth 1. List.Sort is not stable,
					// so equal keys may come out in either order.
					if (item1.Scrolling == item2.Scrolling)
						return item1.Depth.CompareTo(item2.Depth);
					else if (item1.Scrolling)
						return 1;
					else
						return -1;
				});

			// Depths are handed out consecutively, starting at the parent's StartingChildDepth and
			// stepping by each child's DepthIncrement. With a start of 10 and increments of 1 and
			// 3, the children get depths 10 and 11, and the next depth would be 14.
			int nPreviousDepth = parentObject.StartingChildDepth;
			foreach (bwStageObject item in m_lObjects)
			{
				// set each object's depth
				item.Depth = nPreviousDepth;
				nPreviousDepth += item.DepthIncrement;
			}

			// Children are flattened only after every depth is assigned, so each child sees its
			// final depth.
			foreach (bwStageObject stageObject in m_lObjects)
			{
				stageObject.Flatten();
			}
		}

		/// <summary>
		/// Return the child bwShuffleGroup with the *specified* tag or null if there
		/// isn't one.
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		public bwShuffleGroup GetGroupObject(object tag)
		{
			// The as-cast gives null both when no child has the tag and when the match is not a
			// bwShuffleGroup.
			bwShuffleGroup grp = GetChild(tag) as bwShuffleGroup;

			// return whatever we got (could be null)
			return grp;
		}

		public bwStageObject GetChild(object tag)
		{
			if (Objects != null)
			{
				// With tag typed as object, == here is reference equality, so an equal but
				// distinct string or boxed value does not match. The first match is returned.
				bwStageObject obj = m_lObjects.Find(
					delegate(bwStageObject item) { return item.Tag == tag; });
				return obj;
			}

			return null;
		}

		/// <summary>
		/// Each attribute maps an element name to a concrete subclass, so XmlSerializer reads and
		/// writes the children as a flat run of typed elements with no wrapper. A subclass not
		/// listed here cannot be written through this property.
		/// </summary>
		[XmlElement(typeof(bwObjText), ElementName = "textfield")]
		[XmlElement(typeof(bwObjVideo), ElementName = "video")]
		[XmlElement(typeof(bwObjRadio), ElementName = "radio")]
		[XmlElement(typeof(bwObjCheckbox), ElementName = "checkbox")]
		[XmlElement(typeof(bwShuffleGroup), ElementName = "shufflegroup")]
		[XmlElement(typeof(bwObjDropArea), ElementName = "droparea")]
		[XmlElement(typeof(bwObjDragItem), ElementName = "dragitem")]
		[XmlElement(typeof(bwWebObject), ElementName = "webobject")]
		[XmlElement(typeof(bwObjScrollArea), ElementName = "scrollarea")]
		[XmlElement(typeof(bwObjDroplist), ElementName = "droplist")]
		[XmlElement(typeof(bwObjSequenceControl), ElementName = "sequencectrl")]
		[XmlElement(typeof(bwObjTextInput), ElementName = "textinput")]
		[XmlElement(typeof(bwObjImageHotspot), ElementName = "imagehotspot")]
		[XmlElement(typeof(bwObjImage), ElementName = "image")]
		[XmlElement(typeof(bwObjSwf), ElementName = "swf")]
		[XmlElement(typeof(bwObjGroup), ElementName = "objgroup")]
		[XmlElement(typeof(bwObjButton), ElementName = "button")]
		[XmlElement(typeof(bwObjExpandingLabel), ElementName = "expandinglabel")]
		[XmlElement(typeof(bwVectorShape), ElementName = "vectorshape")]
		[XmlElement(typeof(bwObjSlideFrame), ElementName = "slideframe")]
		[XmlElement(typeof(bwStateGroup), ElementName = bwStateGroup.XML_NODE_NAME)]
		[XmlElement(typeof(bwAnnotation), ElementName = "annotation")]
		[XmlElement(typeof(bwDrawingPath), ElementName = "drawingpath")]
		[XmlElement(typeof(bwThreeSixtyImage), ElementName = bwThreeSixtyImage.XML_NODE_NAME)]
		[XmlElement(typeof(bwSvgImage), ElementName = bwSvgImage.XML_NODE_NAME)]
		[XmlElement(typeof(bwTableObject), ElementName = bwTableObject.XML_NODE_NAME)]
		public List<bwStageObject> Objects
		{
			get
			{
				return m_lObjects;
			}
			set
			{
				m_lObjects = value;
			}
		}

		public void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
		{
			if (this.Objects != null)
			{
				foreach (bwStageObject stageObject in this.Objects)
				{
					// A parent path "slide1" and a child Id "btn" give "slide1.btn"; nested groups
					// extend it further in the same way.
					string newAbsolutePath = absolutePath + "." + stageObject.Id;
					stageObject.AddSlideMapLink(slideRef, newAbsolutePath);
				}
			}
		}

		public void AddSlideMapAsset(bwSlideMapRef slideRef)
		{
			if (this.Objects != null)
			{
				foreach (bwStageObject stageObject in this.Objects)
					stageObject.AddSlideMapAsset(slideRef);
			}
		}

		#region INestedItemParent Members

		[XmlIgnore]
		object INestedItemParent.NestedItem
		{
			get { return this.Objects; }
		}

		[XmlIgnore]
		string INestedItemParent.NestedItemPropertyName
		{
			// Must match the name of the Objects property above.
			get { return "Objects"; }
		}

		#endregion
	}
}
