/*
 * Holds the ordered triggers of one trigger host, the ITrigger given to the public constructor,
 * over a base model collection that turns each child model into a trigger object. It supports undo
 * through Save, Restore and AssignData, and forwards completed changes to that host. Much of the
 * work finds and rewrites Guid references: reflection scans trigger data and conditions for Guid
 * and List<Guid> properties, and a per-thread cache maps those references for reverse lookup from
 * a shape. After a paste, callers bracket the work with BeginDictionaryUpdate and
 * EndDictionaryUpdate and feed old-to-new pairs in between through AddDictionaryItem or
 * UpdateGuids; the outermost End applies those pairs to the triggers of changed slides or new
 * shapes. Other members answer queries by event, action or variable, publish triggers to the
 * player, and throw NotSupportedException for interface members the collection does not serve.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Design.Experiments;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Document;
using Zaldaren.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.History;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using System.Collections.Generic;
using Zaldaren.Doubles;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.DataModel.Triggers;

namespace Zaldaren.Design.DataModel.Triggers
{
    /// <summary>
    /// Sealed and serializable, so instances are rebuilt by the private serialization constructor
    /// as well as the public one; only the public one sets ITrigger, which Publish, Project and
    /// change notification depend on.
    /// </summary>
    [Serializable]
    public sealed class TriggerCollection : Zaldaren.DataModel.Collections.ModelCollectionBase<Zaldaren.DataModel.Triggers.TriggersModel, Zaldaren.DataModel.Triggers.TriggerModel, Zaldaren.Design.Triggers.ITriggerBase>, IClipboardProjectDataProvider, Zaldaren.Model.IAssignData, Zaldaren.Design.Triggers.ITriggerBranching, ITriggerList, Zaldaren.Design.Triggers.ITriggerCollection, Zaldaren.Collections.Generic.IThreadSafeList<Zaldaren.Design.Triggers.ITriggerBase>, Zaldaren.Collections.Generic.IThreadSafeList, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<Zaldaren.Design.Triggers.ITriggerBase>, Zaldaren.Model.IHistoryData, System.Runtime.Serialization.ISerializable, Zaldaren.Globalization.ITranslationNode, Zaldaren.Runtime.Serialization.IXElementCreator, IAssetUser, Zaldaren.Model.IAssetConsumer
    {
        static public readonly Guid NavigationTriggerGuid = new Guid("{C5330BCC-54B1-4bcd-BE3A-68E870F786AE}");
        static public readonly Guid nextbuttonTriggerGuid = new Guid("{0EC0DB78-2E1D-4919-BDE6-6824587F77C4}");
        static public readonly Guid PrevButtonTriggerGuid = new Guid("{AE475CC5-601C-414E-82C1-DF8DC7D39471}");
        static public readonly Guid submitbuttonTriggerGuid = new Guid("{DED656E9-96D2-4BB0-825C-2290FA8C4A2B}");
        static public readonly Guid fakeTriggerGuid = new Guid("{DD82E339-5D55-4B50-990A-77DEF52C9473}");
        /// <summary>
        /// Gathers the five fixed ids above into one array so callers can test membership in a
        /// single place; the array itself is shared and its elements can be overwritten.
        /// </summary>
        static public readonly Guid[] SpecialGuids = new Guid[] { NavigationTriggerGuid, nextbuttonTriggerGuid, PrevButtonTriggerGuid, submitbuttonTriggerGuid, fakeTriggerGuid };

        /// <summary>
        /// Public string constants for use by other code; nothing in this class reads them.
        /// </summary>
        public const string ResumeTimeLineVar = "ResumeTimeline";
        public const string NextSlideIdVar = "NextSlideId";

        public const string ActionGroupOnFirstButtonClick = "ActGrpOnFirstButtonClick";
        public const string ActionGroupOnLastButtonClick = "ActGrpOnLastButtonClick";
        public const string ActionGroupOnNextButtonClick = "ActGrpOnNextButtonClick";
        public const string ActionGroupOnNextGesture = "ActGrpOnNextGesture";
        public const string ActionGroupOnPrevButtonClick = "ActGrpOnPrevButtonClick";
        public const string ActionGroupOnPrevGesture = "ActGrpOnPrevGesture";
        public const string ActionGroupOnSubmitButtonClick = "ActGrpOnSubmitButtonClick";
        public const string ActionGroupOnSubmitAllButtonClick = "ActGrpOnSubmitAllButtonClick";
        public const string ActionGroupOnFinishButtonClick = "ActGrpOnFinishButtonClick";
        public const string ActionGroupOnAllTimelinesComplete = "ActGrpOnAllTimelinesComplete";
        public const string ActionGroupInteractionModeChange = "ActGrpInteractionModeChange";
        public const string ActGrpOnLockedNavigationClick = "ActGrpOnLockedNavigationClick";
        public const string ActGrpOnRestrictedNavigationClick = "ActGrpOnRestrictedNavigationClick";
        public const string ShortAnswerCorrectTrigger = "ShortAnswerCorrectTrigger";
        public const string ShortAnswerInCorrectTrigger = "ShortAnswerInCorrectTrigger";

        #region Fields

        /// <summary>
        /// Old-to-new Guid pairs collected between BeginDictionaryUpdate and EndDictionaryUpdate;
        /// static, so one map is shared by every collection in the process.
        /// </summary>
        public static Dictionary<Guid, Guid> oldnewdictionary = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Snapshot of slide and subslide Versions, keyed by slide Guid, taken by a non-pasting
        /// BeginDictionaryUpdate; EndDictionaryUpdate compares against it to find slides that
        /// changed.
        /// </summary>
        public static Dictionary<Guid, int> currentslidebaseversion = new Dictionary<Guid, int>();
        /// <summary>
        /// Snapshot of every shape that existed when a pasting BeginDictionaryUpdate started;
        /// shapes absent from it at End are treated as newly pasted.
        /// </summary>
        public static List<IShape> currentshapes = new List<IShape>();
        public static int dictionaryupdatecount = 0; // if this becomes > 0, BeginDictionaryUpdate has been called prior to ending it
        #region TriggerMap
        /// <summary>
        /// One cache per thread, created lazily by GetReferenceList and keyed by the trigger
        /// collection object scanned; entries are never refreshed until ClearTriggerMap runs on
        /// that thread, so later edits to triggers are not seen before then.
        /// </summary>
        [ThreadStatic()]
        static Dictionary<object, List<TriggerMap>> _triggermap;

        /// <summary>
        /// Pairs one trigger with the distinct Guids found in its data and conditions, so a reverse
        /// lookup from a shape Guid only has to test each trigger's list.
        /// </summary>
        private sealed class TriggerMap
        {
            public ITriggerBase Trigger { get; private set; }
            private List<Guid> ReferenceGuids { get; set; }

            public TriggerMap(ITriggerBase trigger)
            {
                Trigger = trigger;
                ReferenceGuids = new List<Guid>();
            }

            /// <summary>
            /// Adds a Guid only if it is not already present, keeping the list free of duplicates;
            /// the check is a linear scan.
            /// </summary>
            public void Add(Guid g)
            {
                if (!this.Contains(g))
                {
                    ReferenceGuids.Add(g);
                }
            }

            public bool Contains(Guid g)
            {
                return ReferenceGuids.Contains(g);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Always true, so the base collection routes changes through the undo manager.
        /// </summary>
        protected override bool IsUndoManagerAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Binds the collection to its owning trigger host; that host receives Change calls and
        /// supplies the Project for notifications and clipboard use.
        /// </summary>
        public TriggerCollection(Zaldaren.Design.Triggers.ITrigger itrigger, Zaldaren.DataModel.Triggers.TriggersModel model)
            : base(model)
        {
            this.ITrigger = itrigger;
        }

        /// <summary>
        /// Used when deserializing; ITrigger stays null here, so Publish throws and Change does
        /// nothing until a caller assigns it.
        /// </summary>
        private TriggerCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override Zaldaren.Design.Triggers.ITriggerBase CreateChildItem(Zaldaren.DataModel.Triggers.TriggerModel childModel)
        {
            // Called by the base collection for each child model, turning the stored model into a
            // live trigger through the class factory.
            return Instances.ClassFactory.CreateTrigger(childModel);
        }

        /// <summary>
        /// Creates the x element.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer, XName name)
        {
            // The base class produces the element; the returned value is always this element,
            // whether or not the experiment branch runs.
            XElement ret = base.CreateXElement(writer, name);

            // When the ScientistTriggers experiment is enabled for this writer, a second
            // collection of the other TriggerCollection type is read back from the same element
            // and compared by TriggersExperiment.Run against this one.
            if (writer.CanRunExperiment(Features.ScientistTriggers))
            {
                ITriggerCollection checkCollection = null;

                // The streaming context exists only while the check collection is being built and
                // is disposed before the experiment runs.
                using (var c = new EmptyStreamingContext(false))
                {
                    checkCollection = new Zaldaren.Design.Triggers.TriggerCollection(ret, c);
                }

                TriggersExperiment.Run(this, checkCollection, ret);
            }

            return ret;
        }

        [XmlIgnore]
        public Zaldaren.Design.Triggers.ITrigger ITrigger { get; set; }

        /// <summary>
        /// Passes the replacement to each trigger in turn over a read-only snapshot; every trigger
        /// must implement IAssetUser or the cast throws InvalidCastException.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            var readOnlyTriggers = ((IThreadSafeList<ITriggerBase>)this).AsReadOnly();
            readOnlyTriggers.ForEach((trigger) => {
                ((IAssetUser)trigger).ReplaceAsset(replacementAssetInfo);
            });
        }

        /// <summary>
        /// Unlike ReplaceAsset, triggers are visited concurrently with Parallel.ForEach, so the
        /// shared calculator receives AddAssetReference calls from several threads at once.
        /// </summary>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            var readOnlyTriggers = ((IThreadSafeList<ITriggerBase>)this).AsReadOnly();
            Parallel.ForEach(readOnlyTriggers, (trigger) => {
                ((IAssetUser)trigger).AddAssetReference(calculator);
            });
        }

        #region IAssetConsumer Members

        /// <summary>
        /// The collection is not a consumer in its own right, so these explicit members return
        /// neutral values and Navigate throws.
        /// </summary>
        string IAssetConsumer.ConsumerName
        {
            get
            {
                return string.Empty;
            }
        }

        IndexPath IAssetConsumer.IndexPath
        {
            get
            {
                return IndexPath.Empty;
            }
        }

        IAssetConsumerSlide IAssetConsumer.ConsumerSlide
        {
            get
            {
                return null;
            }
        }

        bool IAssetConsumer.IsContainedWithinScene(object scene)
        {
            return false;
        }

        bool IAssetConsumer.IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Drops the calling thread's reference cache so the next GetReferenceList rescans
        /// triggers; other threads keep their own caches.
        /// </summary>
        public static void ClearTriggerMap()
        {
            _triggermap = null;
        }

        /// <summary>
        /// Explicit ITriggerCollection member that goes straight to the base removal.
        /// </summary>
        void ITriggerCollection.Remove(ITriggerBase trigger)
        {
            base.Remove(trigger);
        }

        /// <summary>
        /// Returns every trigger on the shape's root slide that refers to the shape's Guid:
        /// triggers of the root slide, of each subslide, of each subslide's shapes and of the
        /// root's own shapes, each trigger listed once.
        /// </summary>
        public static List<ITriggerBase> GetReferenceList(IShape shape)
        {
            if (_triggermap == null)
            {
                // Created here because the field is thread-static and starts null on each thread;
                // AddReferences relies on it being set.
                _triggermap = new Dictionary<object, List<TriggerMap>>();
            }
            List<ITriggerBase> ReferenceList = new List<ITriggerBase>();
            var root = shape.Slide.RootSlide;
            if (root == null)
            {
                // A shape whose slide has no root slide yields an empty list rather than an error.
                return ReferenceList;
            }
            AddReferences(root.Triggers, shape.Guid, ReferenceList);

            foreach (var subslide in root.SubSlides)
            {
                var sldbase = (ISlideBase)subslide;
                AddReferences(sldbase.Triggers, shape.Guid, ReferenceList);
                foreach (var shp in sldbase.Shapes)
                {
                    AddReferences(shp.Triggers, shape.Guid, ReferenceList);
                }
            }
            foreach (var shp in root.Shapes)
            {
                AddReferences(shp.Triggers, shape.Guid, ReferenceList);
            }

            return ReferenceList;
        }

        /// <summary>
        /// Looks up or builds the cached map for one trigger collection, then appends each trigger
        /// whose references include g and is not already in the list, so a trigger seen through two
        /// paths appears once.
        /// </summary>
        private static void AddReferences(IEnumerable<ITriggerBase> triggers, Guid g, ICollection<ITriggerBase> list)
        {
            List<TriggerMap> triggerMap = null;
            if (_triggermap.ContainsKey(triggers))
            {
                triggerMap = _triggermap[triggers];
            }

            // A missing entry triggers a full scan of the collection; the result is cached under
            // the collection object and reused for later shapes on this thread.
            if (triggerMap == null)
            {
                triggerMap = GetAllReferences(triggers);
                _triggermap[triggers] = triggerMap;
            }

            var affectedTriggers = triggerMap.FindAll(m => m.Contains(g));
            if (affectedTriggers.Count > 0)
            {
                affectedTriggers.ForEach(t =>
                {
                    if (!list.Contains(t.Trigger))
                    {
                        list.Add(t.Trigger);
                    }
                });
            }
        }

        /// <summary>
        /// Builds one TriggerMap per trigger from the Guids in its data and in each of its
        /// conditions; a trigger with no references still gets a map with an empty list.
        /// </summary>
        private static List<TriggerMap> GetAllReferences(IEnumerable<ITriggerBase> triggers)
        {
            var triggerMaps = new List<TriggerMap>();
            foreach (var trigger in triggers)
            {
                var tem = new TriggerMap(trigger);
                var references = InternalReferenceGuids(trigger.Data);

                if (references != null && references.Count > 0)
                {
                    references.ForEach((g) => tem.Add(g));
                }

                if (trigger.Conditions.Count > 0)
                {
                    foreach (var c in trigger.Conditions)
                    {
                        references = InternalReferenceGuids(c);

                        if (references != null && references.Count > 0)
                        {
                            references.ForEach((g) => tem.Add(g));
                        }
                    }
                }

                triggerMaps.Add(tem);
            }

            return triggerMaps;
        }

        /// <summary>
        /// Linear search returning the first hyperlink whose TriggerGuid equals guid, or null when
        /// none does.
        /// </summary>
        private ITextHyperlink TriggerUsedByTextHyperLinks(IEnumerable<ITextHyperlink> links, Guid guid)
        {
            foreach (var l in links)
            {
                if (l.TriggerGuid == guid)
                {
                    return l;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first trigger, in collection order, whose action and current action Guid
        /// both match, or null if none does.
        /// </summary>
        public Zaldaren.Design.Triggers.ITriggerBase FindTriggerByAction(Zaldaren.Design.Triggers.Action action, Guid guid)
        {
            foreach (var t in (ITriggerCollection)this)
            {
                if (t.Data.Action == action && t.CurrentActionGuid == guid)
                {
                    return t;
                }
            }

            return null;
        }

        public List<Zaldaren.Design.Triggers.ITriggerBase> FindTriggersByActionType(Zaldaren.Design.Triggers.Action action)
        {
            var l = new List<Zaldaren.Design.Triggers.ITriggerBase>();

            foreach (var t in (ITriggerCollection)this)
            {
                if (t.Data.Action == action)
                {
                    l.Add(t);
                }
            }

            return l;
        }

        /// <summary>
        /// Both the event and the name are compared ordinally and case-sensitively; two null values
        /// compare equal, so a null eventtype matches triggers with no string event.
        /// </summary>
        public List<Zaldaren.Design.Triggers.ITriggerBase> FindTriggersByEventTypeAndName(string eventtype, string name)
        {
            var l = new List<Zaldaren.Design.Triggers.ITriggerBase>();

            foreach (var t in (ITriggerCollection)this)
            {
                if (string.CompareOrdinal(t.Data.OnStringEvent, eventtype) == 0 && string.CompareOrdinal(t.Name, name) == 0)
                {
                    l.Add(t);
                }
            }

            return l;
        }

        /// <summary>
        /// True only for a trigger that both has a click event and is a navigation trigger; a
        /// navigation trigger fired by anything else does not count.
        /// </summary>
        public bool HasNavigationTrigger
        {
            get
            {
                foreach (var t in AsReadOnly())
                {
                    if (t.HasClickEvent && t.IsNavigation)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasJumpTrigger
        {
            get
            {
                foreach (var t in AsReadOnly())
                {
                    if (t.HasClickEvent && t.IsJump)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Checks, through reflection, each trigger's data and then each of its conditions for the
        /// Guid, stopping at the first hit.
        /// </summary>
        public bool GuidReferenced(Guid Shapeguid)
        {
            foreach (var t in AsReadOnly())
            {
                if (InternalReferenceGuid(Shapeguid, t.Data))
                    return true;

                foreach (var c in t.Conditions)
                {
                    if (InternalReferenceGuid(Shapeguid, c))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches only properties typed exactly Guid or List&lt;Guid&gt;; nullable Guids and other
        /// collection types are not examined. A null data object returns false. Searching for
        /// Guid.Empty matches any unset Guid property.
        /// </summary>
        public static bool InternalReferenceGuid(Guid Shapeguid, object dataobject)
        {
            var properties = dataobject?.GetType().GetProperties();
            if (properties == null)
            {
                return false;
            }

            foreach (var pi in properties)
            {
                if (pi.PropertyType == typeof(Guid))
                {
                    Guid guid = (Guid)pi.GetValue(dataobject, null);
                    if (guid == Shapeguid)
                    {
                        return true;
                    }
                }
                else if (pi.PropertyType == typeof(List<Guid>))
                {
                    // A null list is skipped rather than treated as an error.
                    List<Guid> guids = (List<Guid>)pi.GetValue(dataobject, null);
                    if (guids != null)
                    {
                        foreach (var guid in guids)
                        {
                            if (guid == Shapeguid)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns all the internal guids that are property values.
        /// Note that Gui guids are ignored because they are not property values, they are internal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<Guid> InternalReferenceGuids(object obj)
        {
            // Unlike InternalReferenceGuid there is no null check, so obj must be non-null or
            // GetType throws NullReferenceException.
            var properties = obj.GetType().GetProperties();
            var g = new List<Guid>();

            foreach (var pi in properties)
            {
                if (pi.PropertyType == typeof(Guid))
                {
                    Guid guid = (Guid)pi.GetValue(obj, null);

                    // Empty Guids are dropped and duplicates are kept out, so the result lists
                    // distinct non-empty Guids in the order first seen; for example properties A =
                    // g1, B = Empty and C = [g1, g2] give [g1, g2].
                    if (guid != System.Guid.Empty && !g.Contains(guid))
                    {
                        g.Add(guid);
                    }
                }

                if (pi.PropertyType == typeof(List<Guid>))
                {
                    List<Guid> guids = (List<Guid>)pi.GetValue(obj, null);
                    if (guids != null)
                    {
                        foreach (var guid in guids)
                        {
                            if (guid != System.Guid.Empty && !g.Contains(guid))
                            {
                                g.Add(guid);
                            }
                        }
                    }
                }
            }

            return g;
        }

        /// <summary>
        /// Rewrites oldguid to newguid in every trigger's data and conditions, or, when
        /// activetriggerguid is given, only in the trigger with that Guid.
        /// </summary>
        public void ReplaceGuid(Guid oldguid, Guid newguid, object activetriggerguid = null)
        {
            // The optional argument is an object, so a non-null value must be a boxed Guid or the
            // cast throws InvalidCastException.
            var activeTriggerGuid = activetriggerguid == null ? Guid.Empty : (Guid)activetriggerguid;

            foreach (var t in AsReadOnly())
            {
                if (activeTriggerGuid != System.Guid.Empty && t.Guid != activeTriggerGuid)
                {
                    continue;
                }

                t.Data.ReplaceGuidFast(oldguid, newguid);

                if (t.Conditions != null)
                {
                    t.Conditions.ReplaceGuidFast(oldguid, newguid);
                }
            }
        }

        public void Paste()
        {
            Paste(null);
        }

        /// <summary>
        /// Gives each pasted trigger a fresh Guid and returns a table mapping each trigger's
        /// previous Guid to its new one.
        /// </summary>
        public Hashtable Paste(List<ITriggerBase> excludeTriggers)
        {
            Hashtable guids = new Hashtable();

            // Works on a copy so triggers can be removed from the collection while the remaining
            // ones are re-identified.
            List<ITriggerBase> copylist = new List<ITriggerBase>(((IThreadSafeList<ITriggerBase>)this).AsReadOnly());

            // remove the triggers that need to be excluded
            if (excludeTriggers != null)
            {
                foreach (var trigger in excludeTriggers)
                {
                    // Excluded triggers are removed from the collection itself as well, so they do
                    // not survive the paste, and they are left out of the returned table.
                    copylist.Remove(trigger);
                    ((IThreadSafeList<ITriggerBase>)this).Remove(trigger);
                }
            }

            foreach (var t in copylist)
            {
                Guid storeguid = t.Guid;

                // The old Guid is kept first so the table can map it to the new one; Hashtable.Add
                // throws ArgumentException if two triggers shared the same previous Guid.
                t.Guid = Guid.NewGuid();

                if (ITrigger != null && ITrigger.Triggers != null)
                {
                    // Within this one trigger only, references to the host the trigger was copied
                    // from are redirected to the current host's Guid.
                    ITrigger.Triggers.ReplaceGuid(t.CopiedITriggerGuid, ITrigger.Guid, t.Guid);
                }

                guids.Add(storeguid, t.Guid);
            }

            if (copylist.Count > 0)
            {
                // The project is notified once, with the first pasted trigger, however many
                // triggers were pasted.
                ProjectFile.Current.NotifyTriggerAdded(copylist[0]);
            }

            return guids;
        }

        public ITriggerBase FindTriggerByGuid(Guid guid)
        {
            foreach (var t in AsReadOnly())
            {
                if (t.Guid == guid)
                {
                    return t;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts any click-event trigger except a HyperLinkTrigger, so hyperlink clicks alone do
        /// not make this true.
        /// </summary>
        public bool HasButtonEventTrigger
        {
            get
            {
                return AsReadOnly().Any((trigger) => {
                    return trigger.HasClickEvent && !(trigger is HyperLinkTrigger);
                });
            }
        }

        public bool HasDoubleClickEventTrigger
        {
            get
            {
                foreach (var t in AsReadOnly())
                {
                    // Exact, case-sensitive comparison with the event name "OnDoubleClick".
                    if (t.Data.OnStringEvent == "OnDoubleClick")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasSubmitButtonTrigger
        {
            get
            {
                // Enumerates the collection directly instead of a read-only snapshot and defers
                // the test to NavigationTriggerRules.
                return this.Any((trigger) => {
                    return Zaldaren.Design.Triggers.NavigationTriggerRules.IsSubmitButtonTrigger(trigger.Data);
                });
            }
        }

        public bool HasUserInputTrigger
        {
            get
            {
                foreach (var t in AsReadOnly())
                {
                    if (t.HasUserInput)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public Zaldaren.Design.Triggers.ITriggerBase GetTrigger(Guid guid)
        {
            // Delegates the Guid lookup to the base collection.
            return GetItem(guid);
        }

        public bool HasShape(IShape shape)
        {
            foreach (var t in AsReadOnly())
            {
                if (t.HasShape(shape))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the non-empty Guid each trigger links to, in collection order; triggers that
        /// link nowhere return Guid.Empty and are skipped.
        /// </summary>
        public GuidCollection LinksToGuids()
        {
            GuidCollection retval = new GuidCollection(false);

            for (int i = 0; i < Count; i++)
            {
                Guid g = this[i].LinksToGuid();

                if (g != Guid.Empty)
                {
                    retval.Add(g);
                }
            }

            return retval;
        }

        /// <summary>
        /// Applies a batch of old-to-new Guid pairs to the identifiers owned by this collection's
        /// triggers.
        /// </summary>
        public void PasteComplete(Dictionary<Guid, Guid> oldguids)
        {

            // don't process empty trigger collections
            if (Count <= 0)
            {
                // An empty collection has nothing to rewrite, which also avoids building the
                // lookup below.
                return;
            }

            // pre-compute map of Guid -> List<IIdentifier>
            var guidResolver = this
                .Cast<IIdentifierOwner>()
                .SelectMany(trigger => trigger.Guids)
                .Where(tuple => tuple.Item1 != Guid.Empty)
                .GroupBy(tuple => tuple.Item1, tuple => tuple.Item2)
                .ToDictionary(grouping => grouping.Key, grouping => grouping.ToList());

            foreach (var item in oldguids)
            {
                List<Zaldaren.Design.Triggers.IIdentifierOwner> requiresReplacement;

                if( guidResolver.TryGetValue(item.Key, out requiresReplacement) )
                {
                    foreach( var owner in requiresReplacement )
                    {
                        // Each owner found under the old Guid replaces it with the new one; pairs
                        // whose old Guid no trigger holds are skipped.
                        owner.ReplaceGuidFast(item.Key, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same rewrite as ReplaceGuid with no trigger filter.
        /// </summary>
        private void ReplaceGuidFast(Guid oldguid, Guid newguid)
        {
            foreach (var t in AsReadOnly())
            {
                t.Data.ReplaceGuidFast(oldguid, newguid);

                if (t.Conditions != null)
                {
                    t.Conditions.ReplaceGuidFast(oldguid, newguid);
                }
            }
        }

        /// <summary>
        /// Opens a nested update; only the outermost call clears the shared map and takes a
        /// snapshot, and every call must be matched by one EndDictionaryUpdate for the pairs to be
        /// applied.
        /// </summary>
        public static void BeginDictionaryUpdate(bool pastingshapes = false)
        {
            if (dictionaryupdatecount <= 0) // only build up the map when this is called the firstime, simple workding counter approach
            {
                oldnewdictionary.Clear();
                currentslidebaseversion.Clear();
                currentshapes.Clear();

                // A non-pasting update records slide and subslide Versions so EndDictionaryUpdate
                // can find slides whose Version changed; Dictionary.Add throws if the same slide
                // Guid appears twice.
                if (pastingshapes == false)
                {
                    if (ProjectProvider.Current != null)
                    {
                        // build a dictionary of slide guid with bversion
                        foreach (var s in ProjectProvider.Current.GetAllScenes())
                        {
                            foreach (var sl in s.Slides)
                            {
                                currentslidebaseversion.Add(sl.Guid, sl.Version);

                                foreach (var ss in sl.SubSlides)
                                {
                                    currentslidebaseversion.Add(ss.Guid, ss.Version);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A pasting update records the existing shapes instead, so EndDictionaryUpdate
                    // can tell which shapes the paste added.
                    if (ProjectProvider.Current != null)
                    {
                        foreach (var s in ProjectProvider.Current.GetAllScenes())
                        {
                            foreach (var sl in s.Slides)
                            {
                                foreach (var shp in sl.Shapes)
                                {
                                    currentshapes.Add(shp);
                                }

                                foreach (var ss in sl.SubSlides)
                                {
                                    foreach (var shp in ss.Shapes)
                                    {
                                        currentshapes.Add(shp);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            dictionaryupdatecount++;
        }

        /// <summary>
        /// Keeps the first mapping recorded for an old Guid; later pairs with the same old Guid are
        /// ignored.
        /// </summary>
        public static void AddDictionaryItem(Guid oldguid, Guid newguid)
        {
            if (!oldnewdictionary.ContainsKey(oldguid))
            {
                oldnewdictionary.Add(oldguid, newguid);
            }
        }

        /// <summary>
        /// Closes a nested update; only when the count reaches zero are the collected pairs applied
        /// and the shared state cleared.
        /// </summary>
        public static void EndDictionaryUpdate()
        {
            dictionaryupdatecount--;

            if (dictionaryupdatecount <= 0)
            {
                if (ProjectProvider.Current != null)
                {
                    // The branch depends on whether the shape snapshot holds anything, not on the
                    // flag given to BeginDictionaryUpdate, so a pasting update begun in a project
                    // with no shapes takes the version-comparison path.
                    if (currentshapes.Count > 0)
                    {
                        List<IShape> changedshapes = new List<IShape>();

                        foreach (var s in ProjectProvider.Current.GetAllScenes())
                        {
                            foreach (var sl in s.Slides)
                            {
                                foreach (var shp in sl.Shapes)
                                {
                                    // Shapes missing from the snapshot are new; IndexOf makes each
                                    // test a linear scan of the snapshot.
                                    if (currentshapes.IndexOf(shp) == -1)
                                    {
                                        changedshapes.Add(shp);

                                    }
                                }

                                foreach (var ss in sl.SubSlides)
                                {
                                    foreach (var shp in ss.Shapes)
                                    {
                                        if (currentshapes.IndexOf(shp) == -1)
                                        {
                                            changedshapes.Add(shp);
                                        }
                                    }
                                }
                            }
                        }

                        // run paste complete on the items that have changed
                        foreach (var s in ProjectProvider.Current.GetAllScenes())
                        {
                            foreach (var sl in s.Slides)
                            {
                                foreach (var shp in sl.Shapes)
                                {
                                    if (changedshapes.IndexOf(shp) != -1)
                                    {
                                        // Only triggers on new shapes are rewritten; slide-level
                                        // triggers are left alone in this branch.
                                        shp.Triggers.PasteComplete(oldnewdictionary);
                                    }
                                }

                                foreach (var ss in sl.SubSlides)
                                {
                                    foreach (var shp in ss.Shapes)
                                    {
                                        if (changedshapes.IndexOf(shp) != -1)
                                        {
                                            shp.Triggers.PasteComplete(oldnewdictionary);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var s in ProjectProvider.Current.GetAllScenes())
                        {
                            foreach (var sl in s.Slides)
                            {
                                int currentversion;
                                bool haschanged = false;

                                // A slide counts as changed when its Version differs from the
                                // snapshot or when it was not in the snapshot at all, for example
                                // a slide that did not exist when the update began.
                                if (currentslidebaseversion.TryGetValue(sl.Guid, out currentversion))
                                {
                                    if (sl.Version != currentversion)
                                    {
                                        haschanged = true;
                                    }
                                }
                                else
                                {
                                    haschanged = true;
                                }

                                if (haschanged == true)
                                {
                                    // For a changed slide the slide's own triggers and those of
                                    // every shape on it are rewritten; subslides are judged
                                    // separately below.
                                    sl.Triggers.PasteComplete(oldnewdictionary);

                                    foreach (var shp in sl.Shapes)
                                    {
                                        shp.Triggers.PasteComplete(oldnewdictionary);
                                    }
                                }

                                foreach (var ss in sl.SubSlides)
                                {
                                    haschanged = false;

                                    if (currentslidebaseversion.TryGetValue(ss.Guid, out currentversion))
                                    {
                                        if (ss.Version != currentversion)
                                        {
                                            haschanged = true;
                                        }
                                    }
                                    else
                                    {
                                        haschanged = true;
                                    }

                                    if (haschanged == true)
                                    {
                                        ss.Triggers.PasteComplete(oldnewdictionary);

                                        foreach (var shp in ss.Shapes)
                                        {
                                            shp.Triggers.PasteComplete(oldnewdictionary);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Cleared at the end so the next outermost BeginDictionaryUpdate starts from an
                // empty state.
                oldnewdictionary.Clear();
                currentslidebaseversion.Clear();
                currentshapes.Clear();
            }
        }

        public void CopyFrom(ITriggerCollection source)
        {
            // The source is cast to IAssignData and copied through the history assign helper.
            History.History.Assign(source as IAssignData, this);
        }

        /// <summary>
        /// Returns each trigger whose string event equals any given value, ordinally; the break
        /// stops a trigger being added twice when values repeat.
        /// </summary>
        public List<ITriggerBase> GetTriggersByEventType(params string[] values)
        {
            var readtriggers = AsReadOnly();
            var triggers = new List<ITriggerBase>();

            foreach (var t in readtriggers)
            {

                foreach (var v in values)
                {
                    if (string.Compare(t.Data.OnStringEvent, v, System.StringComparison.Ordinal) == 0)
                    {
                        triggers.Add(t);
                        break;
                    }
                }
            }

            return triggers;
        }

        public void RemoveTriggersByEventType(string[] values)
        {
            // The write lock keeps the collection from changing between reading an index and
            // removing it.
            using (base.WriteLock)
            {
                var rtriggers = AsReadOnly();

                // Walks from the end so removing index i does not shift the positions still to be
                // visited; the break stops a second removal at the same index.
                for (int i = rtriggers.Count - 1; i >= 0; i--)
                {
                    foreach (var v in values)
                    {
                        if (string.Compare(rtriggers[i].Data.OnStringEvent, v, System.StringComparison.Ordinal) == 0)
                        {
                            this.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only fromindex is range-checked; toindex goes to Move unchanged, and an out-of-range
        /// fromindex does nothing.
        /// </summary>
        public void MoveToIndex(int fromindex, int toindex)
        {
            var readtriggers = AsReadOnly();

            if (fromindex >= 0 && fromindex < readtriggers.Count)
            {
                Move(toindex, this[fromindex]);
            }
        }

        /// <summary>
        /// Adds with event raising set as requested, then always resets it to true, not to its
        /// previous value, even if Add throws.
        /// </summary>
        public void InternalAdd(ITriggerBase item, bool canRaiseEvents)
        {
            CanRaiseEvents = canRaiseEvents;

            try
            {
                Add(item);
            }
            finally
            {
                CanRaiseEvents = true;
            }
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, Zaldaren.Design.Triggers.ITriggerBase value)
        {
            base.OnChangeComplete(reason, value);

            // Every completed collection change is forwarded to the owning host, subject to the
            // checks in Change.
            Change(false);
        }

        private void Change(bool value)
        {
            // Nothing is forwarded while events are suppressed by InternalAdd or when no host is
            // bound.
            if (CanRaiseEvents == true && ITrigger != null)
            {
                ITrigger.Change(value);
            }
        }

        public override void Restore(IHistoryState state)
        {
            // Listeners hear OnRestored only after the base has restored the state, and the host
            // is told of the change after that.
            base.Restore(state);
            NotifyRestored();
            Change(false);
        }

        public event EventHandler OnRestored;

        private void NotifyRestored()
        {
            if (this.OnRestored != null)
            {
                OnRestored(this, EventArgs.Empty);
            }
        }

        public override IHistoryState Save()
        {
            // Produces the snapshot that Restore and CopyData use for undo and history.
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <summary>
        /// Publishes triggers into eventslist for the player object; customtriggers, when given,
        /// replaces the collection's own triggers as the set published.
        /// </summary>
        public void Publish(IPlayerService service, List<bwEvent> eventslist, bwObject obj, object context, List<ITriggerBase> customtriggers = null, object variablesStorageContext = null)
        {
            if (eventslist == null)
            {
                throw new ArgumentNullException("eventslist");
            }

            // this collection isn't assigned to a shape but a scene
            if (ITrigger == null)
            {
                // Requires a bound host, so collections built by the serialization constructor
                // cannot publish until ITrigger is set.
                throw new NotSupportedException("This TriggerCollection is not assigned a shape.");
            }

            if (customtriggers == null)
            {
                //will always publish slide and scene level triggers
                TriggerPublish.PublishTriggers(service, eventslist, obj, AsReadOnly(), context, variablesStorageContext);
            }
            else
            {
                TriggerPublish.PublishTriggers(service, eventslist, obj, customtriggers, context, variablesStorageContext);
            }
        }

        #region IClipboardProjectDataProvider Members

        public IProject Project
        {
            get
            {
                // Reads through the host, so it throws NullReferenceException while ITrigger is
                // null.
                return ITrigger.Project;
            }
        }

        /// <summary>
        /// Clipboard, asset, extra-data, autofit and text-scale members below that throw
        /// NotSupportedException are interface members the collection does not serve.
        /// </summary>
        public List<Guid> GetLayoutGuids(IProject project)
        {
            throw new NotSupportedException();
        }
               
        /// <summary>
        /// Rewrites the Guid in every trigger at once and, unless the host is a shape state, also
        /// records the pair so the outermost EndDictionaryUpdate applies it to triggers elsewhere
        /// in the project.
        /// </summary>
        public void UpdateGuids(GuidChangedEventArgs e)
        {
            ReplaceGuid(e.OldGuid, e.NewGuid);

            if (ITrigger is IShapeState == false)
            {
                if (e.OldGuid != Guid.Empty)
                {
                    AddDictionaryItem(e.OldGuid, e.NewGuid);
                }
            }
        }
        #endregion

        #region IProjectAssetProvider Members

        public List<Guid> GetAssetGuids()
        {
            throw new NotSupportedException();
        }

        public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IProjectVariableProvider Members

        /// <summary>
        /// One entry per variable reference, so a variable used by several triggers or conditions
        /// appears more than once.
        /// </summary>
        public List<Guid> GetVariableGuids()
        {
            List<Guid> variableGuids = new List<Guid>();

            foreach (var trigger in this)
            {
                foreach (var variableInfo in trigger.GetVariablesUsed())
                {
                    variableGuids.Add(variableInfo.VariableGuid);
                }
            }

            return variableGuids;                   
        }

        /// <summary>
        /// Points every reference to oldVariable at newVariable; nothing is done when both have the
        /// same Guid.
        /// </summary>
        public void UpdateVariable(Zaldaren.Design.Triggers.IVariable oldVariable, Zaldaren.Design.Triggers.IVariable newVariable)
        {
            if (oldVariable.Guid == newVariable.Guid)
            {
                return;
            }

            foreach (var trigger in this)
            {
                foreach(var referenceInfo in trigger.GetVariablesUsed())
                {
                    if (referenceInfo.VariableGuid == oldVariable.Guid)
                    {
                        var triggerDataModel = referenceInfo.Object as Zaldaren.Design.Triggers.ITriggerBase;

                        if( triggerDataModel != null )
                        {
                            // The property name picks the field: empty or "VariableGuid" sets
                            // VariableGuid, "Variable1Guid" sets Variable1Guid, and any other name
                            // also sets VariableGuid; names compare case-insensitively, so
                            // "variable1guid" selects Variable1Guid.
                            if( string.IsNullOrEmpty(referenceInfo.PropertyName)
                                || string.Compare(referenceInfo.PropertyName, "VariableGuid", System.StringComparison.OrdinalIgnoreCase) == 0 )
                            {
                                triggerDataModel.Data.VariableGuid = newVariable.Guid;
                            }
                            else if (string.IsNullOrEmpty(referenceInfo.PropertyName) 
                                || string.Compare(referenceInfo.PropertyName, "Variable1Guid", System.StringComparison.OrdinalIgnoreCase) == 0 )
                            {
                                triggerDataModel.Data.Variable1Guid = newVariable.Guid;
                            }
                            else
                            {
                                triggerDataModel.Data.VariableGuid = newVariable.Guid;
                            }
                        }

                        // A condition reference follows the same choice, with "Variable2Guid" as
                        // the second field instead of "Variable1Guid".
                        var conditionDataModel = referenceInfo.Object as ITriggerConditionItem;

                        if( conditionDataModel != null )
                        {
                            if (string.IsNullOrEmpty(referenceInfo.PropertyName)
                               || string.Compare(referenceInfo.PropertyName, "VariableGuid", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                conditionDataModel.VariableGuid = newVariable.Guid;
                            }
                            else if (string.IsNullOrEmpty(referenceInfo.PropertyName)
                                || string.Compare(referenceInfo.PropertyName, "Variable2Guid", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                conditionDataModel.Variable2Guid = newVariable.Guid;
                            }
                            else
                            {
                                conditionDataModel.VariableGuid = newVariable.Guid;
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Each trigger receives the variable and its old name and does the rename itself.
        /// </summary>
        public void RenameVariable(Zaldaren.Design.Triggers.IVariable variable, string oldName, string newName)
        {
            foreach (var trigger in this)
            {
                trigger.RenameVariable(variable, oldName);
            }
        }

        #endregion

        #region IExtraDataProvider Members

        public IEnumerable<Guid> GetExtraDataGuids(IProject project)
        {
            throw new NotSupportedException();
        }

        public object GetExtraDataObject(Guid guid)
        {
            throw new NotSupportedException();
        }

        public void UpdateExtraData(object extraDataObject, Guid guid)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IAutofitUser Members

        public bool UpgradeAutofit()
        {
            throw new NotSupportedException();
        }

        public void DowngradeAutofit()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ITextScaleProvider Members

        public void ScaleText(float scale)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IHistoryData Members

        /// <summary>
        /// History copy and save share one snapshot format.
        /// </summary>
        public IHistoryState CopyData()
        {
            return Save();
        }

        public void AssignData(IHistoryState state)
        {
            // The history state travels as the streaming context's additional data, so
            // SetObjectData and OnDeserialization both see it.
            StreamingContext context = new StreamingContext(StreamingContextStates.Remoting, state);

            SetObjectData(state.Info, context);

            this.OnDeserialization(state);
        }

        #endregion

        #region ITriggerAssetProvider Members

        /// <summary>
        /// Flattens every trigger's variable references into one list, in collection order.
        /// </summary>
        public IList<VariableReferenceItem> GetVariablesUsed()
        {
            var retval = new List<VariableReferenceItem>();

            foreach (var trigger in this)
            {
                retval.AddRange(trigger.GetVariablesUsed());
            }

            return retval;
        }

        #endregion

        protected override void OnInsertComplete(int index, Zaldaren.Design.Triggers.ITriggerBase value)
        {
            base.OnInsertComplete(index, value);
            
            // A trigger added to a collection with no host or no project is inserted without
            // notifying anyone.
            if( ITrigger != null && ITrigger.Project != null )
            {
                ITrigger.Project.NotifyTriggerAdded(value);              
            }
        }

        /// <summary>
        /// Only internal branching is supported; any other branching type throws
        /// NotSupportedException.
        /// </summary>
        public bool HasBranching(TriggerBranchingType triggerBranchingType)
        {
            if( triggerBranchingType == TriggerBranchingType.Internal )
            {
                return this.HasInternalTriggerBranching();
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The first trigger whose action navigates decides the answer: true unless that trigger's
        /// subtype is RelativeSlide, and later triggers are not examined. For example a
        /// relative-slide navigation followed by an absolute one gives false.
        /// </summary>
        private bool HasInternalTriggerBranching()
        {
            foreach(var trigger in this)
            {
                var triggerAction = TriggerActions.FindByAction(trigger.Data.Action);

                if( triggerAction != null && triggerAction.Navigates == true )
                {
                    var result = (trigger.Data.ActionSubType != ActionSubType.RelativeSlide);

                    return result;
                }
            }

            return false;
        }

        public override void Add(ITriggerBase item)
        {
            // Null items are ignored silently, so every path that adds through this override,
            // including ITriggerList.Add, drops nulls.
            if (item == null) return;
            base.Add(item);
        }

        void ITriggerList.Add(Zaldaren.Design.Triggers.ITriggerBase trigger)
        {
            Add(trigger);
        }

        void ITriggerList.Remove(Zaldaren.Design.Triggers.ITriggerBase trigger)
        {
            this.Remove(trigger);
        }

        Zaldaren.Design.Triggers.ITriggerBase ITriggerList.Find(Guid triggerId)
        {
            // Finds by a linear Guid search over a read-only snapshot.
            return this.FindTriggerByGuid(triggerId);
        }

        public IEnumerable<Zaldaren.Globalization.ITranslationNode> GetNodes()
        {
            // Returns a lazy filter, so ShouldTranslate is read each time the result is
            // enumerated, not when GetNodes is called.
            return this.Where((trigger) => {
                return trigger.ShouldTranslate;
            });
        }

        public Guid TranslationNodeGuid
        {
            get
            {
                // The collection has no translation identity of its own; only its child nodes do.
                return Guid.Empty;
            }
        }

    }
}
