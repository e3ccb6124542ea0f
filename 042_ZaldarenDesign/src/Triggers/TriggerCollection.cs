/*
 * Holds the triggers of one owner (a shape, slide or similar `ITrigger`) as an undo-aware list,
 * and tells that owner after every change unless `CanRaiseEvents` is off. Read-only queries answer
 * questions such as whether any trigger navigates, submits or takes user input. Reflection over
 * trigger data and conditions finds which triggers refer to a given guid; `GetReferenceList`
 * caches these results per thread until `ClearTriggerMap` is called. Copy and paste work in two
 * phases. `BeginDictionaryUpdate` takes a snapshot of the project, `UpdateGuids` and
 * `AddDictionaryItem` record old-to-new guid pairs in static fields, and the outermost
 * `EndDictionaryUpdate` runs `PasteComplete` on the pasted or changed parts. `Publish` hands the
 * triggers to `TriggerPublish` for the player.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using System;

using System.Collections;
using System.Collections.Generic;
using Zaldaren.ProjectVisitor;
using Zaldaren.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers;

[Serializable]
sealed public class TriggerCollection : HistoryCollectionBase<ITriggerBase>, IClipboardProjectDataProvider, IAssignData, ITriggerBranching, ITriggerList, ITriggerCollection, ITranslationNode, IProjectNode, IAssetUser, IAssetConsumer
{
		public static readonly System.Guid NavigationTriggerGuid = new System.Guid("{C5330BCC-54B1-4bcd-BE3A-68E870F786AE}");
		public static readonly System.Guid nextbuttonTriggerGuid = new System.Guid("{0EC0DB78-2E1D-4919-BDE6-6824587F77C4}");
		public static readonly System.Guid PrevButtonTriggerGuid = new System.Guid("{AE475CC5-601C-414E-82C1-DF8DC7D39471}");
		public static readonly System.Guid submitbuttonTriggerGuid = new System.Guid("{DED656E9-96D2-4BB0-825C-2290FA8C4A2B}");
		public static readonly System.Guid fakeTriggerGuid = new System.Guid("{DD82E339-5D55-4B50-990A-77DEF52C9473}");
		/// <summary>
		/// False while InternalAdd adds a trigger without marking the owning object changed.
		/// </summary>
		public bool CanRaiseEvents { get; set; } = true;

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
		public const string ShortAnswerInCorrectTrigger="ShortAnswerInCorrectTrigger";



		/// <summary>
		/// Stores the owner, which `Change`, `Project` and `Publish` depend on. `Publish` throws
		/// and `Project` dereferences null while it is unset.
		/// </summary>
		public TriggerCollection( ITrigger itrigger )
		{
		ITrigger = itrigger;
		}

		protected override bool IsUndoManagerAvailable
		{
		get { return true; }
		}


		/// <summary>
		/// Copies through the base only and does not set `ITrigger`, so the owner must be assigned
		/// afterwards before changes reach it.
		/// </summary>
		public TriggerCollection( TriggerCollection other, CopyOptions copyOptions )
		  : base( other, copyOptions )
		{
		}

		/// <summary>
		/// Loads from XML through the base. `ITrigger` is marked `XmlIgnore`, so the owner is not
		/// restored here and must be set by the caller.
		/// </summary>
		public TriggerCollection( XElement xelement, IXContext context )
		  : base( xelement, context )
		{
		}

		/// <summary>
		/// Each child element is turned into a trigger by the context's factory, which picks the
		/// concrete trigger type.
		/// </summary>
		protected override ITriggerBase CreateChildItem( XElement xelement, IXContext context )
		{
		return context.Create<ITriggerBase>( xelement );
		}

		[XmlIgnore]
		public ITrigger ITrigger { get; set; }

		/// <summary>
		/// Casts each trigger to `IAssetUser`, so every trigger in the list must implement it or
		/// the cast throws.
		/// </summary>
		public void ReplaceAsset( IReplacementAssetInfo replacementAssetInfo )
		{
		foreach ( ITriggerBase trigger in this.AsReadOnly() )
		{
		  ( ( IAssetUser ) trigger ).ReplaceAsset( replacementAssetInfo );
		}
		}

		public void AddAssetReference( IAssetUsageCalculator calculator )
		{
		foreach ( ITriggerBase trigger in this.AsReadOnly() )
		{
		  ( ( IAssetUser ) trigger ).AddAssetReference( calculator );
		}
		}

		#region IAssetConsumer Members

		/// <summary>
		/// The collection reports itself as an anonymous consumer: empty name and index path, no
		/// slide, and not contained in any scene or slide.
		/// </summary>
		string IAssetConsumer.ConsumerName
		{
		get { return string.Empty; }
		}

		IndexPath IAssetConsumer.IndexPath
		{
		get { return IndexPath.Empty; }
		}

		IAssetConsumerSlide IAssetConsumer.ConsumerSlide
		{
		get { return null; }
		}

		bool IAssetConsumer.IsContainedWithinScene( object scene )
		{
		return false;
		}

		bool IAssetConsumer.IsContainedWithinSlide( object slide )
		{
		return false;
		}

		void IAssetConsumer.Navigate()
		{
		throw new NotImplementedException();
		}
		 
	#endregion

		/// <summary>
		/// Clears only the calling thread's cache, because the field is thread-static. Call it
		/// after trigger data changes, since cached reference lists are never refreshed otherwise.
		/// </summary>
		public static void ClearTriggerMap()
		{
		_triggermap = null;
		}

		void ITriggerCollection.Remove( ITriggerBase trigger )
		{
		base.Remove( (ITriggerBase) trigger );
		}


		/// <summary>
		/// Searches, in order, the root slide's triggers, then each subslide's triggers and its
		/// shapes' triggers, then the root slide's shapes' triggers. The result holds each
		/// referring trigger once and is empty when there is no root slide.
		/// </summary>
		public static List<ITriggerBase> GetReferenceList( IShape shape )
		{
		// The thread-static field starts null on every thread, so it is created lazily here.
		if ( _triggermap == null )
		{
		_triggermap = new Dictionary<object, List<TriggerMap>>();
		}
		List<ITriggerBase> list = new List<ITriggerBase>();
		var slide = shape.Slide.RootSlide;
		if ( slide is null )
		{
		return list;
		}

		AddReferences( slide.Triggers, shape.Guid, list );
		foreach ( var subslide in slide.SubSlides )
		{
		AddReferences( subslide.Triggers, shape.Guid, list );
		foreach ( IShape childShape in subslide.Shapes )
		{
		AddReferences( childShape.Triggers, shape.Guid, list );
		}
		}
		foreach ( IShape childsShape in slide.Shapes )
		{
		AddReferences( childsShape.Triggers, shape.Guid, list );
		}

		return list;
		}

		/// <summary>
		/// Looks up the cached maps for this trigger collection and builds and stores them on a
		/// miss. For example, if trigger A's data has guid G in a `Guid` property, A's map contains
		/// G, and A is appended only if `list` does not already hold it.
		/// </summary>
		private static void AddReferences( IEnumerable<ITriggerBase> triggers, Guid g, ICollection<ITriggerBase> list )
		{
		List<TriggerMap> maps = null;
		if ( _triggermap.ContainsKey( triggers ) )
		{
		maps = _triggermap[ triggers ];
		}
		if ( maps == null )
		{
		maps = GetAllReferences( triggers );
		_triggermap[ triggers ] = maps;
		}
		List<TriggerMap> containingList = maps.FindAll( m => m.Contains( g ) );
		if ( containingList.Count > 0 )
		{
		foreach ( TriggerMap tm in containingList )
		{
		if ( list.Contains( tm.Trigger ) == false )
		{
		  list.Add( tm.Trigger );
		}
		}
		}
		}

		/// <summary>
		/// Builds one map per trigger, even for a trigger with no references. Each map holds the
		/// union of the distinct non-empty guids found in the trigger's data and in each of its
		/// conditions.
		/// </summary>
		static List<TriggerMap> GetAllReferences( IEnumerable<ITriggerBase> triggers )
		{
		List<TriggerMap> maps = new List<TriggerMap>();
		foreach ( ITriggerBase trigger in triggers )
		{
		TriggerMap map = new TriggerMap( trigger );
		var list = InternalReferenceGuids( trigger.Data );
		if ( list != null && list.Count > 0 )
		{
		foreach ( Guid refguid in list )
		{
		  map.Add( refguid );
		}
		}
		if ( trigger.Conditions.Count > 0 )
		{
		foreach ( var condition in trigger.Conditions )
		{
		  list = InternalReferenceGuids( condition );
		  if ( list != null && list.Count > 0 )
		  {
		    foreach ( Guid refguid in list )
		    {
		      map.Add( refguid );
		    }
		  }
		}
		}
		maps.Add( map );
		}
		return maps;
		}

		/// <summary>
		/// Both the action and the trigger's current action guid must match; the first such trigger
		/// wins.
		/// </summary>
		public ITriggerBase FindTriggerByAction( Action action, Guid guid )
		{
		return Find( ( trigger ) =>
		   {
		     return trigger.Data.Action == action && trigger.CurrentActionGuid == guid;
		   } );
		}

		public List<ITriggerBase> FindTriggersByActionType( Action action )
		{
		return FindAll( ( trigger ) =>
		   {
		     return trigger.Data.Action == action;
		   } );
		}

		/// <summary>
		/// Both comparisons are ordinal, so case must match exactly.
		/// </summary>
		public List<ITriggerBase> FindTriggersByEventTypeAndName( string eventtype, string name )
		{
		return FindAll( ( trigger ) =>
		 {
		   return string.CompareOrdinal( trigger.Data.OnStringEvent, eventtype ) == 0 && string.CompareOrdinal( trigger.Name, name ) == 0;
		 } );
		}


		public bool HasNavigationTrigger
		{
		get
		{
		return AsReadOnly().Any( ( trigger ) =>
		   {
		     return trigger.HasClickEvent && trigger.IsNavigation;
		   } );
		}
		}

		public bool HasJumpTrigger
		{
		get
		{
		return AsReadOnly().Any( ( trigger ) =>
		   {
		     return trigger.HasClickEvent && trigger.IsJump;
		   } );
		}
		}

		/// <summary>
		/// Uses no cache, so unlike `GetReferenceList` it always reflects current data. It checks
		/// each trigger's data, then its conditions, and stops at the first hit.
		/// </summary>
		public bool GuidReferenced( Guid Shapeguid )
		{
		foreach ( ITriggerBase trigger in AsReadOnly() )
		{
		if ( InternalReferenceGuid( Shapeguid, trigger.Data ) )
		{
		  return true;
		}
		foreach ( ITriggerConditionItem condition in trigger.Conditions )
		{
		  if ( InternalReferenceGuid( Shapeguid, condition ) )
		  {
		    return true;
		  }
		}
		}
		return false;
		}

		/// <summary>
		/// Inspects the public properties of the object's runtime type. Only properties typed
		/// exactly `Guid` or `List&lt;Guid&gt;` are examined, so other guid-holding shapes such as
		/// nullable guids or arrays are not found. A null object returns false.
		/// </summary>
		public static bool InternalReferenceGuid( Guid Shapeguid, object dataobject )
		{
		PropertyInfo[] myPropertyInfo = dataobject?.GetType().GetProperties();

		if ( myPropertyInfo == null )
		{
		return false;
		}

		foreach ( PropertyInfo prop in myPropertyInfo )
		{
		if ( prop.PropertyType == typeof( Guid ) )
		{
		  if ( (Guid) prop.GetValue( dataobject, null ) == Shapeguid )
		  {
		    return true;
		  }
		}
		if ( prop.PropertyType == typeof( List<Guid> ) )
		{
		  var list = (List<Guid>) prop.GetValue( dataobject, null );
		  if ( list != null )
		  {
		    foreach ( Guid c in list )
		    {
		      if ( c == Shapeguid )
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
		/// Same property scan as `InternalReferenceGuid`, but it collects every distinct non-empty
		/// guid in first-seen order. The argument is dereferenced, so it must not be null.
		/// </summary>
		public static List<Guid> InternalReferenceGuids( object obj )
		{
		PropertyInfo[] myPropertyInfo = obj.GetType().GetProperties();
		var list = new List<Guid>();
		foreach ( PropertyInfo prop in myPropertyInfo )
		{
		if ( prop.PropertyType == typeof( Guid ) )
		{
		  Guid key = (Guid) prop.GetValue( obj, null );
		  if ( key != Guid.Empty && list.Contains( key ) == false )
		  {
		    list.Add( key );
		  }
		}
		if ( prop.PropertyType == typeof( List<Guid> ) )
		{
		  var guidlist = (List<Guid>) prop.GetValue( obj, null );
		  if ( guidlist != null )
		  {
		    foreach ( Guid c in guidlist )
		    {
		      if ( c != Guid.Empty && list.Contains( c ) == false )
		      {
		        list.Add( c );
		      }
		    }
		  }
		}
		}
		return list;
		}

		/// <summary>
		/// `activetriggerguid` is a boxed `Guid`: null rewrites every trigger, otherwise only the
		/// trigger with that guid is rewritten. A boxed value of another type throws on unboxing.
		/// </summary>
		public void ReplaceGuid( Guid oldguid, Guid newguid, object activetriggerguid = null )
		{
		var currenttrigger = activetriggerguid == null ? Guid.Empty : (Guid) activetriggerguid;
		foreach ( ITriggerBase trigger in AsReadOnly() )
		{
		if ( currenttrigger == Guid.Empty || trigger.Guid == currenttrigger )
		{
		  trigger.Data.ReplaceGuidFast( oldguid, newguid );
		  if ( trigger.Conditions != null )
		  {
		    trigger.Conditions.ReplaceGuidFast( oldguid, newguid );
		  }
		}
		}
		}
		public void Paste()
		{
		Paste( null );
		}

		/// <summary>
		/// Excluded triggers are dropped from the work list and removed from the collection. Every
		/// other trigger gets a fresh guid, and the returned table maps old to new; for example, X
		/// becomes Y and `table[X] = Y`.
		/// </summary>
		public Hashtable Paste( List<ITriggerBase> excludeTriggers )
		{
		Hashtable table = new Hashtable();
		List<ITriggerBase> pastedTriggers = new List<ITriggerBase>( AsReadOnly() );
		if ( excludeTriggers != null )
		{
		foreach ( ITriggerBase trigger in excludeTriggers )
		{
		  pastedTriggers.Remove( trigger );
		  Remove( trigger );
		}
		}
		foreach ( ITriggerBase trigger in pastedTriggers )
		{
		Guid guid = trigger.Guid;
		// The new guid must be set before the call below, because `ReplaceGuid` limits its rewrite
		// to the trigger whose guid equals its third argument.
		trigger.Guid = Guid.NewGuid();
		if ( ITrigger != null && ITrigger.Triggers != null )
		{
		  // Rewrites references to the owner the trigger was copied from so they point at this
		  // owner, but only inside the just-renamed trigger.
		  ITrigger.Triggers.ReplaceGuid( trigger.CopiedITriggerGuid, ITrigger.Guid, trigger.Guid );
		}
		table.Add( guid, trigger.Guid );

		}
		if ( pastedTriggers.Count > 0 )
		{
		// Only one notification is sent per paste, carrying the first pasted trigger.
		ProjectFile.Current.NotifyTriggerAdded( pastedTriggers[ 0 ] );
		}
		return table;
		}

		public ITriggerBase FindTriggerByGuid( Guid guid )
		{
		return Find( ( trigger ) =>
		   {
		     return trigger.Guid == guid;
		   } );
		}

		public bool HasButtonEventTrigger
		{
		get
		{
		return AsReadOnly().Any( ( trigger ) =>
		   {
		     // Hyperlink triggers have click events but do not count as button events here.
		     return trigger.HasClickEvent && !( trigger is HyperLinkTrigger );
		   } );
		}
		}

		public bool HasDoubleClickEventTrigger
		{
		get
		{
		return AsReadOnly().Any( ( trigger ) =>
		  {
		    return trigger.Data.OnStringEvent == "OnDoubleClick";
		  } );
		}
		}

		public bool HasSubmitButtonTrigger
		{
		get
		{
		// Tests each trigger's data with the shared submit-button rule.
		return this.Any( ( trigger ) =>
		   {
		     return NavigationTriggerRules.IsSubmitButtonTrigger( trigger.Data );
		   } );
		}
		}

		public bool HasUserInputTrigger
		{
		get
		{
		return AsReadOnly().Any( ( trigger ) =>
		   {
		     return trigger.HasUserInput;
		   } );
		}
		}

		public ITriggerBase GetTrigger( Guid guid )
		{
		return GetItem( guid );
		}

		public bool HasShape( IShape shape )
		{
		return AsReadOnly().Any( ( trigger ) =>
		   {
		     return trigger.HasShape( shape );
		   } );
		}

		/// <summary>
		/// Skips triggers whose link target is `Guid.Empty`.
		/// </summary>
		public GuidCollection LinksToGuids()
		{
		GuidCollection col = new GuidCollection( false );
		foreach ( ITriggerBase trigger in this )
		{
		Guid guid = trigger.LinksToGuid();
		if ( guid != Guid.Empty )
		{
		col.Add( guid );
		}
		}
		return col;
		}

		/// <summary>
		/// First indexes, from each non-empty guid, the items holding it, then applies every
		/// old-to-new pair to those items. The index is built before any replacement, so pairs A→B
		/// and B→C move an item from A only to B, not on to C. Every trigger must be an
		/// `IIdentifierOwner`, or `Cast` throws.
		/// </summary>
		public void PasteComplete( Dictionary<Guid, Guid> oldguids )
		{
		if ( Count <= 0 )
		{
		return;
		}

		var dictionary = this.Cast<IIdentifierOwner>()
		   .SelectMany( trigger => trigger.Guids )
		   .Where( tuple => tuple.Item1 != Guid.Empty )
		   .GroupBy( tuple => tuple.Item1, tuple => tuple.Item2 )
		   .ToDictionary( grouping => grouping.Key, grouping => grouping.ToList() );

		foreach ( var entry in oldguids )
		{
		if ( dictionary.TryGetValue( entry.Key, out var items ) )
		{
		  foreach ( IIdentifierOwner item in items )
		  {
		    item.ReplaceGuidFast( entry.Key, entry.Value );
		  }
		}
		}
		}


		/// <summary>
		/// These four fields are process-wide and shared by all collections. Only the outermost
		/// `BeginDictionaryUpdate` and `EndDictionaryUpdate` pair resets and processes them; the
		/// counter tracks nesting.
		/// </summary>
		public static Dictionary<Guid, Guid> oldnewdictionary = new Dictionary<Guid, Guid>();
		public static Dictionary<Guid, int> currentslidebaseversion = new Dictionary<Guid, int>();
		public static List<IShape> currentshapes = new List<IShape>();
		public static int dictionaryupdatecount = 0;
		/// <summary>
		/// On the outermost call it clears the shared state, then takes a snapshot. Normally it
		/// records each slide and subslide version; when shapes are being pasted it records the
		/// shapes that already exist.
		/// </summary>
		public static void BeginDictionaryUpdate( bool pastingshapes = false )
		{

		if ( dictionaryupdatecount <= 0 )
		{
		oldnewdictionary.Clear();
		currentslidebaseversion.Clear();
		currentshapes.Clear();

		if ( pastingshapes == false )
		{
		  if ( ProjectProvider.Current != null )
		  {
		    foreach ( IScene scene in ProjectProvider.Current.GetAllScenes() )
		    {
		      foreach ( ISlide slide in scene.Slides )
		      {
		        // `Dictionary.Add` throws if two slides or subslides share a guid.
		        currentslidebaseversion.Add( slide.Guid, slide.Version );
		        foreach ( ISubSlide subslide in slide.SubSlides )
		        {
		          currentslidebaseversion.Add( subslide.Guid, subslide.Version );
		        }
		      }
		    }
		  }
		}
		else
		{
		  if ( ProjectProvider.Current != null )
		  {
		    foreach ( IScene scene in ProjectProvider.Current.GetAllScenes() )
		    {
		      foreach ( ISlide slide in scene.Slides )
		      {
		        foreach ( IShape shape in slide.Shapes )
		        {
		          currentshapes.Add( shape );
		        }
		        foreach ( ISubSlide subslide in slide.SubSlides )
		        {
		          foreach ( IShape shape in subslide.Shapes )
		          {
		            currentshapes.Add( shape );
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
		/// The first mapping recorded for an old guid wins; later ones for the same guid are
		/// ignored.
		/// </summary>
		public static void AddDictionaryItem( Guid oldguid, Guid newguid )
		{
		if ( oldnewdictionary.ContainsKey( oldguid ) == false )
		{
		oldnewdictionary.Add( oldguid, newguid );
		}
		}

		/// <summary>
		/// Only when the counter reaches zero is the recorded mapping applied and the shared state
		/// cleared. Nested calls just decrement.
		/// </summary>
		public static void EndDictionaryUpdate()
		{
		dictionaryupdatecount--;
		if ( dictionaryupdatecount <= 0 )
		{
		if ( ProjectProvider.Current != null )
		{
		  // A shapes snapshot means shapes were pasted. If that snapshot was empty (no shapes
		  // existed), this falls to the version branch with an empty version table, so every slide
		  // counts as changed.
		  if ( currentshapes.Count > 0 )
		  {
		    // Any shape missing from the snapshot is treated as pasted.
		    var pastedshapes = new List<IShape>();
		    foreach ( IScene scene in ProjectProvider.Current.GetAllScenes() )
		    {
		      foreach ( ISlide slide in scene.Slides )
		      {
		        foreach ( IShape shape in slide.Shapes )
		        {
		          if ( currentshapes.IndexOf( shape ) == -1 ) // shape wasnt orginally there
		          {
		            pastedshapes.Add( shape );
		          }
		        }
		        foreach ( ISubSlide subslide in slide.SubSlides )
		        {
		          foreach ( IShape shape in subslide.Shapes )
		          {
		            if ( currentshapes.IndexOf( shape ) == -1 ) // shape wasnt orginally there
		            {
		              pastedshapes.Add( shape );
		            }
		          }
		        }
		      }
		    }
		    // now scan just the paste shapes
		    foreach ( IScene scene in ProjectProvider.Current.GetAllScenes() )
		    {
		      foreach ( ISlide slide in scene.Slides )
		      {
		        foreach ( IShape shape in slide.Shapes )
		        {
		          if ( pastedshapes.IndexOf( shape ) != -1 )
		          {
		            shape.Triggers.PasteComplete( oldnewdictionary );
		          }
		        }
		        foreach ( ISubSlide subslide in slide.SubSlides )
		        {
		          foreach ( IShape shape in subslide.Shapes )
		          {
		            if ( pastedshapes.IndexOf( shape ) != -1 )
		            {
		              shape.Triggers.PasteComplete( oldnewdictionary );
		            }
		          }
		        }
		      }
		    }

		  }
		  else
		  {
		    foreach ( IScene scene in ProjectProvider.Current.GetAllScenes() )
		    {
		      foreach ( ISlide slide in scene.Slides )
		      {
		        bool slidechanged = false;
		        int version;
		        // A slide that is new (not in the snapshot) or whose version moved counts as
		        // changed. Its own triggers and all its shapes' triggers are then remapped.
		        if ( currentslidebaseversion.TryGetValue( slide.Guid, out version ) )
		        {
		          if ( slide.Version != version )
		          {
		            slidechanged = true;
		          }
		        }
		        else
		        {
		          slidechanged = true;
		        }
		        if ( slidechanged == true )
		        {
		          slide.Triggers.PasteComplete( oldnewdictionary ); // slide was changed so we need to check the refernces
		          foreach ( IShape shape in slide.Shapes )
		          {
		            shape.Triggers.PasteComplete( oldnewdictionary );
		          }
		        }

		        foreach ( ISubSlide subslide in slide.SubSlides )
		        {
		          slidechanged = false;
		          if ( currentslidebaseversion.TryGetValue( subslide.Guid, out version ) )
		          {
		            if ( subslide.Version != version )
		            {
		              slidechanged = true;
		            }
		          }
		          else
		          {
		            slidechanged = true;
		          }
		          if ( slidechanged == true )
		          {
		            subslide.Triggers.PasteComplete( oldnewdictionary ); // slide was changed so we need to check the refernces
		            foreach ( IShape shape in subslide.Shapes )
		            {
		              shape.Triggers.PasteComplete( oldnewdictionary );
		            }
		          }
		        }

		      }
		    }
		  }

		}
		oldnewdictionary.Clear();
		currentslidebaseversion.Clear();
		currentshapes.Clear();
		}
		}

		/// <summary>
		/// The source is passed to `History.History.Assign` as `IAssignData`; a source that does
		/// not implement it is passed as null.
		/// </summary>
		public void CopyFrom( ITriggerCollection source )
		{
		History.History.Assign( source as IAssignData, this );
		}

		/// <summary>
		/// The `break` adds each trigger at most once even if it matches several values, and
		/// collection order is kept.
		/// </summary>
		public List<ITriggerBase> GetTriggersByEventType( params string[] values )
		{
		var items = AsReadOnly();
		List<ITriggerBase> triggers = new List<ITriggerBase>();
		foreach ( ITriggerBase trigger in items )
		{
		foreach ( string value in values )
		{
		  if ( string.Compare( trigger.Data.OnStringEvent, value, StringComparison.Ordinal ) == 0 )
		  {
		    triggers.Add( trigger );
		    break;
		  }
		}
		}
		return triggers;
		}

		/// <summary>
		/// Walks from the last index down and detaches each trigger whose event matches any value
		/// ordinally.
		/// </summary>
		public void RemoveTriggersByEventType( string[] values )
		{
		var items = AsReadOnly();
		for ( int i = items.Count - 1; i >= 0; i-- )
		{
		foreach ( string value in values )
		{
		  if ( string.Compare( items[ i ].Data.OnStringEvent, value, StringComparison.Ordinal ) == 0 )
		  {
		    Detach( items[ i ] );
		    break;
		  }
		}
		}
		}

		/// <summary>
		/// An out-of-range `fromindex` is ignored silently; `toindex` is passed on unchecked.
		/// </summary>
		public void MoveToIndex( int fromindex, int toindex )
		{
		var items = AsReadOnly();
		if ( fromindex >= 0 && fromindex < items.Count )
		{
		this.MoveTo( items[ fromindex ], toindex );
		}
		}

		/// <summary>
		/// `finally` resets the flag to true, not to its earlier value, even if `Add` throws.
		/// </summary>
		public void InternalAdd( ITriggerBase item, bool canRaiseEvents )
		{
		this.CanRaiseEvents = canRaiseEvents;
		try
		{
		Add( item );
		}
		finally
		{
		this.CanRaiseEvents = true;
		}
		}

		/// <summary>
		/// Every completed change is forwarded to the owner as `Change(false)`, subject to
		/// `CanRaiseEvents`.
		/// </summary>
		protected override void OnChangeComplete( CollectionChangeReason reason, ITriggerBase value )
		{
		base.OnChangeComplete( reason, value );
		Change( false );
		}

		private void Change( bool value )
		{
		if ( CanRaiseEvents && ITrigger != null )
		{
		ITrigger.Change( value );
		}
		}

		[Obsolete( "This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true )]
		TriggerCollection( SerializationInfo info, StreamingContext context )
		  : base( info, context )
		{
		}

		#region IRestorable Members

		/// <summary>
		/// Restores the base state, then raises `OnRestored`, then notifies the owner. Listeners
		/// therefore see the restored items before the owner is told.
		/// </summary>
		[Obsolete( "This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true )]
		public override void Restore( IHistoryState state )
		{
		base.Restore( state );
		NotifyRestored();
		Change( false );
		}

		public event EventHandler OnRestored;

		private void NotifyRestored()
		{
		if ( OnRestored != null )
		{
		OnRestored( this, EventArgs.Empty );
		}
		}

		#endregion

		public override IHistoryState Save() 
		{
		return HistoryState.FromISerializable( this, true, false );
		}

		/// <summary>
		/// Throws when there is no owner, even if custom triggers are supplied. A non-null
		/// `customtriggers` replaces this collection's own triggers in the output.
		/// </summary>
		public void Publish( IPlayerService service, List<bwEvent> eventslist, bwObject obj, object context, List<ITriggerBase> customtriggers = null, object variablesStorageContext = null )
		{
		if ( eventslist == null )
		{
		throw new ArgumentNullException( "eventslist" );
		}

		if ( ITrigger == null )
		{
		throw new NotSupportedException( "This TriggerCollection is not assigned a shape." );
		}

		// Using custom collection prop to override this list
		// if custom collection prop is assigned, use this list of triggers
		if ( customtriggers == null )
		{
		TriggerPublish.PublishTriggers( service, eventslist, obj, this.AsReadOnly(), context, variablesStorageContext );
		}
		else
		{
		TriggerPublish.PublishTriggers( service, eventslist, obj, customtriggers, context, variablesStorageContext );
		}

		}



		/// <summary>
		/// Each thread has its own cache, keyed by trigger collection object and holding one map
		/// per trigger.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<object, List<TriggerMap>> _triggermap;

		/// <summary>
		/// Pairs a trigger with the distinct guids it refers to. `Add` ignores duplicates, and
		/// lookups are linear.
		/// </summary>
		private sealed class TriggerMap
		{
		public ITriggerBase Trigger { get; private set; }

		private List<Guid> ReferenceGuids { get; set; }

		public TriggerMap( ITriggerBase trigger )
		{
		Trigger = trigger;
		ReferenceGuids = new List<Guid>();
		}

		public void Add( Guid g )
		{
		if ( Contains( g ) == false )
		{
		ReferenceGuids.Add( g );
		}
		}

		public bool Contains( Guid g )
		{
		return ReferenceGuids.Contains( g );
		}

		}

		#region IProjectNodeData Members

		/// <summary>
		/// Dereferences `ITrigger` directly, so it throws when no owner is set.
		/// </summary>
		public IProject Project
		{
		get { return this.ITrigger.Project; }
		}

		public List<Guid> GetLayoutGuids( IProject project )
		{
		throw new NotImplementedException();
		}

		/// <summary>
		/// Rewrites the guid in every trigger. Unless the owner is an `IShapeState`, it also
		/// records a non-empty old guid so the outermost `EndDictionaryUpdate` can remap other
		/// parts.
		/// </summary>
		public void UpdateGuids( Zaldaren.Collections.GuidChangedEventArgs e )
		{
		this.ReplaceGuid( e.OldGuid, e.NewGuid );
		if ( this.ITrigger is IShapeState == false )
		{
		if ( e.OldGuid != Guid.Empty )
		{
		  AddDictionaryItem( e.OldGuid, e.NewGuid );
		}
		}
		}

		public List<Guid> GetAssetGuids()
		{
		throw new NotImplementedException();
		}

		public void UpdateAsset( Guid oldAssetGuid, IAsset newAsset )
		{
		throw new NotImplementedException();
		}

		/// <summary>
		/// The list may contain duplicates when several triggers use the same variable.
		/// </summary>
		public List<Guid> GetVariableGuids()
		{
		var guids = new List<Guid>();
		foreach ( var trigger in this )
		{
		var vars = trigger.GetVariablesUsed();
		foreach ( var c in vars )
		{
		  guids.Add( c.VariableGuid );
		}
		}
		return guids;
		}

		/// <summary>
		/// Does nothing when both variables have the same guid, and references made through the
		/// "JavaScript" property are left unchanged. On trigger data, a property name of
		/// "Variable1Guid" (compared ignoring case) sets `Variable1Guid`, and an empty or any other
		/// name sets `VariableGuid`. On a condition, "Variable2Guid" sets `Variable2Guid` in the
		/// same way.
		/// </summary>
		public void UpdateVariable( IVariable oldVariable, IVariable newVariable )
		{
		if ( oldVariable.Guid != newVariable.Guid )
		{
		foreach ( var trigger in this )
		{
		  var vars = trigger.GetVariablesUsed();
		  foreach ( var c in vars )
		  {
		    if ( c.VariableGuid == oldVariable.Guid && c.PropertyName != "JavaScript" )
		    {
		      var triggerbase = c.Object as ITriggerBase;
		      if ( triggerbase != null )
		      {
		        if ( string.IsNullOrEmpty( c.PropertyName ) || string.Compare( c.PropertyName, "VariableGuid", StringComparison.OrdinalIgnoreCase ) == 0 )
		        {
		          triggerbase.Data.VariableGuid = newVariable.Guid;
		        }
		        else if ( string.IsNullOrEmpty( c.PropertyName ) || string.Compare( c.PropertyName, "Variable1Guid", StringComparison.OrdinalIgnoreCase ) == 0 )
		        {
		          triggerbase.Data.Variable1Guid = newVariable.Guid;
		        }
		        else
		        {
		          triggerbase.Data.VariableGuid = newVariable.Guid;
		        }
		      }
		      var condition = c.Object as ITriggerConditionItem;
		      if ( condition != null )
		      {
		        if ( string.IsNullOrEmpty( c.PropertyName ) || string.Compare( c.PropertyName, "VariableGuid", StringComparison.OrdinalIgnoreCase ) == 0 )
		        {
		          condition.VariableGuid = newVariable.Guid;
		        }
		        else if ( string.IsNullOrEmpty( c.PropertyName ) || string.Compare( c.PropertyName, "Variable2Guid", StringComparison.OrdinalIgnoreCase ) == 0 )
		        {
		          condition.Variable2Guid = newVariable.Guid;
		        }
		        else
		        {
		          condition.VariableGuid = newVariable.Guid;
		        }
		      }
		    }
		  }
		}
		}
		}

		/// <summary>
		/// Only the old name is passed to each trigger; `newName` is not used here.
		/// </summary>
		public void RenameVariable( IVariable variable, string oldName, string newName )
		{
		foreach ( ITriggerBase trigger in this )
		{
		trigger.RenameVariable( variable, oldName );
		}
		}

		public IEnumerable<Guid> GetExtraDataGuids( IProject project )
		{
		throw new NotImplementedException();
		}

		public object GetExtraDataObject( Guid guid )
		{
		throw new NotImplementedException();
		}

		public void UpdateExtraData( object extraDataObject, Guid guid )
		{
		throw new NotImplementedException();
		}

		public bool UpgradeAutofit()
		{
		throw new NotImplementedException();
		}

		public void DowngradeAutofit()
		{
		throw new NotImplementedException();
		}

		public void ScaleText( float scale )
		{
		throw new NotImplementedException();
		}
		#endregion

		#region IAssignData Members

		public IHistoryState CopyData()
		{
		return Save();
		}

		/// <summary>
		/// Restores fields from the state, then runs the deserialization step, in that order.
		/// </summary>
		[Obsolete( "This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true )]
		public void AssignData( IHistoryState state )
		{
		var context = new StreamingContext( StreamingContextStates.Remoting, state );
		SetObjectData( state.Info, context );
		OnDeserialization( state );
		}

		#endregion

		protected override void DisposeManagedResources()
		{
		// Child triggers are disposed before the base releases its own resources.
		DisposeChildResources();
		base.DisposeManagedResources();
		}

		public IList<VariableReferenceItem> GetVariablesUsed()
		{
		List<VariableReferenceItem> vars = new List<VariableReferenceItem>();
		foreach ( ITriggerBase trigger in this )
		{
		vars.AddRange( trigger.GetVariablesUsed() );
		}
		return vars;
		}

		protected override void OnInsertComplete( ITriggerBase value )
		{
		base.OnInsertComplete( value );
		// The project is told only when both the owner and its project exist.
		if ( this.ITrigger != null && this.ITrigger.Project != null )
		{
		this.ITrigger.Project.NotifyTriggerAdded( value );
		}
		}

		protected override void OnRemoveComplete( ITriggerBase value )
		{
		base.OnRemoveComplete( value );
		this.ITrigger?.Project?.NotifyTriggerRemoved( value );
		}


		#region ITriggerBranching Members

		/// <summary>
		/// Only internal branching is supported; any other type throws.
		/// </summary>
		public bool HasBranching( TriggerBranchingType triggerBranchingType )
		{
		if ( triggerBranchingType == TriggerBranchingType.Internal )
		{
		return HasInternalTriggerBranching();
		}
		else
		{
		throw new NotImplementedException();
		}
		}

		/// <summary>
		/// Decided by the first trigger whose action navigates: true unless that trigger jumps to
		/// the next item. For example, if the first navigating trigger is JumpToNext and a later
		/// one jumps elsewhere, the result is false.
		/// </summary>
		private bool HasInternalTriggerBranching()
		{
		foreach ( ITriggerBase trigger in this )
		{
		TriggerAction ta = TriggerActions.FindByAction( trigger.Data.Action );
		if ( ta != null && ta.Navigates )
		{
		  return trigger.Data.ActionSubType != ActionSubType.JumpToNext;
		}
		}
		return false;
		}
		#endregion

		#region ITriggerList Members

		/// <summary>
		/// Null items are ignored silently rather than added.
		/// </summary>
		public override void Add( ITriggerBase item )
		{
		if ( item == null )
		{
		return;
		}
		base.Add( item );
		}

		void ITriggerList.Add( ITriggerBase trigger )
		{
		Add( trigger );
		}

		void ITriggerList.Remove( ITriggerBase trigger )
		{
		Remove( trigger );
		}

		ITriggerBase ITriggerList.Find( Guid triggerId )
		{
		return FindTriggerByGuid( triggerId );
		}

		#endregion

		/// <summary>
		/// Lazy filter: only triggers marked for translation are returned, evaluated when
		/// enumerated.
		/// </summary>
		public IEnumerable<IProjectNode> GetNodes()
		{
		return this.Where( trigger => trigger.ShouldTranslate);
		}

		public Guid TranslationNodeGuid => Guid.Empty;
}
