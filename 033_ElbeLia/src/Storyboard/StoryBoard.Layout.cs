/*
 * Lays out the storyboard's items and sets its zoom. The zoom-to-fit loops change Zoom in steps of
 * 10 until the measured item bounds fit the client area, and EndZoom then lays items out again and
 * refreshes the scrollbars. PositionItems is the layout entry point. It clears all lines and
 * per-item branch data, then either stacks slides in one column for a question bank scene, or
 * builds branch lines through InitItemsBranching and RecurseMyChildren, places scenes, arranges
 * them in tiers with PositionScenes and pushes overlapping scenes apart. Lists of used or placed
 * items let the recursions stop when jumps form cycles.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using System;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using Autofac;
using Serilog;
using Action = Zaldaren.Design.Triggers.Action;
using System.Collections.Generic;

namespace ElbeLia.Storyboard;

public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard
{
    /// <summary>
    /// Each step re-measures with ItemsRect(true) and inflates by DefaultTop on both top and
    /// bottom, so the height compared is the items' height plus 2*DefaultTop. The zoom-in loop
    /// stops at MaxZoomPercent and the zoom-out loop stops at 70.
    /// </summary>
    private void ZoomToFitHeight( Rectangle itemsrect )
    {
        //this will only zoom to fit height

        var vheight = ClientRectangle.Height;
        // When the control has no usable size yet, the grandparent's client height is used
        // instead. The pattern requires both Parent and Parent.Parent to be non-null before they
        // are read.
        if((ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0) && this.Parent is { Parent: not null })
        {
            vheight = this.Parent.Parent.ClientRectangle.Height;
        }
        //Zoom in while items are smaller than the visible area
        while(itemsrect.Height < vheight && Zoom < MaxZoomPercent)
        {
            // This clamps the last step rather than overshooting. For example, with MaxZoomPercent
            // at 200 and Zoom at 195, 205 would pass the limit, so Zoom becomes exactly 200 and
            // the loop ends without measuring again.
            if(Zoom + 10 > MaxZoomPercent)
            {
                Zoom = MaxZoomPercent;
                break;
            }
            Zoom += 10;
            itemsrect = ItemsRect(true);
            itemsrect.Inflate(0, DefaultTop );
        }
        //Zoom out while items are bigger than the visible area
        while(itemsrect.Height > vheight && Zoom > 70)
        {
            // This clamp compares against 70 and sets 70. Both the loop guard and the
            // clamp use these values as written.
            if(Zoom - 10 < 70)
            {
                Zoom = 70;
                break;
            }
            Zoom -= 10;
            itemsrect = ItemsRect(true);
            itemsrect.Inflate(0, DefaultTop );
        }
    }

    /// <summary>
    /// Measures the items itself and uses DefaultTop as horizontal padding only in SingleScene
    /// mode, otherwise 0.
    /// </summary>
    private void ZoomToFitWidth(){
        var itemsrect = ItemsRect(true);
        ZoomToFitWidth(itemsrect, SingleScene ? DefaultTop : 0 );
    }
    /// <summary>
    /// The target width is the client width minus padding minus the vertical scrollbar's width. The
    /// scrollbar width counts only while the items are at least as tall as the client area, and it
    /// is re-checked after every step because zoom changes the height too. For example, client
    /// width 800, padding 20 and a 17 pixel scrollbar give a target of 763. The inflate on each
    /// step widens the rectangle by padding on both sides.
    /// </summary>
    private void ZoomToFitWidth( Rectangle itemsrect, int padding = 0)
    {
        //this will only zoom to fit width
        var vwidth = itemsrect.Height >= ClientRectangle.Height ? vscroll.Width : 0;
        //Zoom in while items are narrower than the visible area
        while(itemsrect.Width < ClientRectangle.Width - padding - vwidth && Zoom < MaxZoomPercent)
        {
            if(Zoom + 10 > MaxZoomPercent)
            {
                Zoom = MaxZoomPercent;
                break;
            }
            Zoom += 10;
            itemsrect = ItemsRect(true);
            itemsrect.Inflate(padding, DefaultTopForScrollBars);
            vwidth = itemsrect.Height >= ClientRectangle.Height ? vscroll.Width : 0;
        }
        //Zoom out while items are wider than the visible area
        while(itemsrect.Width > ClientRectangle.Width - padding - vwidth && Zoom > minzoompercent)
        {
            if(Zoom - 10 < minzoompercent)
            {
                Zoom = minzoompercent;
                break;
            }
            Zoom -= 10;
            itemsrect = ItemsRect(true);
            itemsrect.Inflate(padding, DefaultTopForScrollBars);
            vwidth = itemsrect.Height >= ClientRectangle.Height ? vscroll.Width : 0;
        }
    }

    /// <summary>
    /// The steps run in a fixed order. Scrolling goes back to the origin first, layout runs again
    /// only when the zoom really changed, and visibility is set after UpdateScrollbars so it reads
    /// the Maximum values that call leaves. In zoom-to-fit mode visibility is left unchanged.
    /// </summary>
    private void EndZoom( bool zoomChange = true )
    {
        ScrollToOrigin();
        if(zoomChange)
        {
            PositionItems();
        }
        UpdateScrollbars();
        if(!zoomtofit)
        {
            UpdateScrollBarsVisibility();
        }
    }

    private void UpdateScrollBarsVisibility()
    {
        // A scrollbar is shown and enabled only while its Maximum is positive. A Maximum of 0
        // hides it.
        vscroll.Enabled = vscroll.Maximum > 0; 
        vscroll.Visible = vscroll.Maximum > 0;
        vscroll.Update();
        hscroll.Enabled = hscroll.Maximum > 0;
        hscroll.Visible = hscroll.Maximum > 0;
        hscroll.Update();
    }

    /// <summary>
    /// Looks up the scene model by the item's Guid and takes its Primary slide, or else its first
    /// slide, or else Guid.Empty. The storyboard item is then found by that guid. When no scene
    /// matches, the lookup is made with Guid.Empty.
    /// </summary>
    private IStoryBoardItem PrimarySlideForScene( IStoryBoardItem sceneitem )
    {
        if(sceneitem == null) return null;

        var guid = Guid.Empty;
        if(FindSceneByGuid(sceneitem.Guid) is { } scene)
        {
            var slides = scene.Slides?.AsReadOnly();
            guid = scene.Primary?.Guid ?? (slides is { Count: > 0 } ? slides[0].Guid : Guid.Empty);
        }

        return FindItemByGuid(guid);
    }


    /// <summary>
    /// Walks depth-first from an item along its triggers of the given link type. Each target
    /// reached for the first time becomes a child trigger and is added to useditems. Only those new
    /// targets are recursed into, so cycles end. Every trigger without a branch line gets one,
    /// numbered 0, 1, 2 by actionline, and numbranches carries the count of non-next-button
    /// triggers for the line offsets.
    /// </summary>
    private void RecurseMyChildren( IStoryBoardItem parentitem, List<IStoryBoardItem> useditems, StoryBoardLinkType linktype )
    {
        if(parentitem == null)
        {
            return;
        }
        var alltriggers = parentitem.GetTriggersOfEventType(linktype);

        // A slide with an interaction, no next button and feedback type None gets a synthetic
        // jump-to-next trigger with the fixed fakeTriggerGuid. It is added inside a BatchOperation
        // on project. It is also added to alltriggers so it gets a line in this pass. On later
        // passes the guid lookup finds it, so it is not added twice.
        if(!parentitem.IsScene && FindSlideByGuid(parentitem.Guid) is IStorylineSlideBase { HasInteraction: true } slide && !slide.HasNextButton)
        {
            var interactionshape = slide.GetInteraction();
            if(interactionshape is {FeedbackType: InteractionFeedbackType.None})
            {
                using(new BatchOperation("fakeTrigger",project))
                {
                    if(slide.Triggers.FindTriggerByGuid(TriggerCollection.fakeTriggerGuid)== null)
                    {
                        //create fake next button trigger
                        var trigger = TriggerBaseCreator.Create("fakeTrigger", TriggerType.Internal, TriggerCollection.fakeTriggerGuid, data => {
                            data.Action = Action.jumpToSlide;
                            data.ActionSubType = ActionSubType.JumpToNext;
                            data.OnStringEvent = "OnClick";
                        });
                        slide.Triggers.Add(trigger);
                        alltriggers.Add(trigger);
                    }
                }
            }
        }
        if(alltriggers != null && alltriggers.Count > 0)
        {
            var jumptoitems = GetJumpToItems(parentitem, alltriggers, false);
            if (jumptoitems != null)
            {
                var parentitems = new List<StoryBoardTriggerItem>();
                var actionline = 0;
                if(!parentitem.IsScene)
                {
                    FindItemByGuid(parentitem.ParentGuid);
                }
                var numbranches = CalcOtherBranchingCount(jumptoitems); //used for branchline offset

                foreach(var jitem in jumptoitems )
                {
                    var parentsceneitem = jitem.Item.IsScene ? jitem.Item : FindItemByGuid( jitem.Item.ParentGuid );
                    // A target already reached by another path is not attached or recursed again,
                    // but the check below still draws a branch line to it.
                    if(useditems.IndexOf(jitem.Item) == -1){
                        parentitem.AddChildTrigger(jitem);
                        useditems.Add(jitem.Item);
                        parentitems.Add(jitem);
                    }
                    // Lines are deduplicated by trigger guid, so a parent visited again does not
                    // get a second line for the same trigger.
                    if(!HasBranchline(parentitem, jitem.Trigger))
                    {
                        var sbline = new StoryBoardLine(this, parentitem, jitem.Item, StoryBoardActions.ActionOtherBranching, jitem.Trigger,
                            actionline, numbranches);
                        Lines.Add(sbline);
                        parentitem.BranchLines.Add(sbline);
                        actionline++;
                    }
                }
                foreach(var jitem in parentitems)
                {
                    RecurseMyChildren(jitem.Item, useditems, linktype);
                }
            }
            // GetJumpToItems leaves out triggers whose target item cannot be found, so a count
            // mismatch means some were left out. For a scene parent, each such trigger gets a
            // scene-branching line with a null target.
            if(alltriggers.Count != jumptoitems.Count)
            {
                //this will check dropped external triggers
                if(parentitem.IsScene)
                {
                    foreach(var trigger in alltriggers)
                    {
                        if(!TriggerInTriggerItems(trigger, jumptoitems ) && !HasBranchline(parentitem, trigger))
                        {
                            var sbline = new StoryBoardLine(this, parentitem, null, StoryBoardActions.ActionSceneBranching, trigger, 0, 0);
                            Lines.Add(sbline);
                            parentitem.BranchLines.Add(sbline);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// &amp;&amp; binds tighter than ||. This is true when the trigger's root slide has an
    /// interaction and is the last slide of its scene, or when the trigger is a shape on a feedback
    /// sub-slide, or is a feedback sub-slide itself.
    /// </summary>
    private bool OnFeedbackSubSlide( ITrigger itrigger ) => itrigger != null && (itrigger.RootSlide is IStorylineSlideBase slide && slide.GetInteraction() != null && slide.Index == slide.Scene.Slides.Count - 1 || itrigger is IShape { Slide: IFeedbackSubSlide } or IFeedbackSubSlide);

    private bool TriggerInTriggerItems( ITriggerBase trigger, List<StoryBoardTriggerItem> jumptoitems )
    {
        // Matches by trigger Guid, not by reference.
        return jumptoitems.Exists( item => item.Trigger.Guid == trigger.Guid );
    }

    private bool HasBranchline( IStoryBoardItem parent, ITriggerBase trigger )
    {
        // Matches an existing line by its trigger's Guid, so a recreated trigger object with the
        // same Guid counts as already drawn.
        return parent.BranchLines.Exists( line => line.Trigger.Guid == trigger.Guid );
    }

    /// <summary>
    /// Counts triggers whose OnStringEvent is not "OnNextButtonClick", ignoring case. For example,
    /// three triggers with one next-button trigger give 2. A null OnStringEvent compares unequal,
    /// so it is counted.
    /// </summary>
    private int CalcOtherBranchingCount( List<StoryBoardTriggerItem> jumptoitems)
    {
        var itemcount = 0;
        foreach(var item in jumptoitems)
        {
            if(string.Compare(item.Trigger.Data.OnStringEvent,"OnNextButtonClick", StringComparison.OrdinalIgnoreCase)!= 0){
                itemcount++;
            }
        }
        return itemcount;
    }

    /// <summary>
    /// Visiting order: the primary scene's primary slide, then the primary scene, then its other
    /// slides, then every other scene, each followed by its slides not yet used. All calls share
    /// slideuseditems, so an item reached earlier is not made a child again. sceneuseditems only
    /// stops a scene from being walked twice in the loop.
    /// </summary>
    private void InitItemsBranching( StoryBoardLinkType linktype )
    {
        var sceneuseditems = new List<IStoryBoardItem>();
        var slideuseditems = new List<IStoryBoardItem>();
        var sceneitem = PrimaryScene;
        if(sceneitem != null)
        {
            sceneitem.IsPrimary = true;
        }
        var slideitem = PrimarySlideForScene( sceneitem );
        // RecurseMyChildren returns at once when there is no primary scene or slide.
        RecurseMyChildren(slideitem, slideuseditems, linktype);
        if(sceneitem != null)
        {
            RecurseMyChildren(sceneitem, slideuseditems, linktype);
            sceneuseditems.Add(sceneitem);
            foreach(var item in SlideItemsInGroup(sceneitem.Guid))
            {
                if(slideuseditems.IndexOf(item) == -1)
                {
                    RecurseMyChildren(item, slideuseditems, linktype);
                }
            }
        }
        foreach(var item in SceneItems )
        {
            if(sceneuseditems.IndexOf(item) != -1) continue;

            sceneuseditems.Add(item);
            RecurseMyChildren(item, slideuseditems, linktype);
            if(item == null) continue;
            
            foreach(var slide in SlideItemsInGroup(item.Guid))
            {
                if(slideuseditems.IndexOf(slide) != -1) continue;
                RecurseMyChildren( slide, slideuseditems, linktype);
            }
        }
    }

    /// <summary>
    /// Returns the line count and summed width of the child-trigger subtree below parent. A leaf
    /// slide counts as one line of its own width, and a leaf scene counts as (0,0). An item already
    /// in parsedItems counts as one line of its own width instead of being walked again, and
    /// self-links are skipped. For example, two new leaf children 100 and 120 wide give (2,220). A
    /// parent whose only triggers point to itself gives (0,0).
    /// </summary>
    private (int,int) InternalMyChildrenExtent( IStoryBoardItem parent, HashSet<IStoryBoardItem> parsedItems, StoryBoardLinkType linkType )
    {
        var ilinecount = 0;
        var widths = 0;
        var alltriggers = parent.ChildTriggers(linkType);
        foreach(var item in alltriggers.Where(item => item.Item != parent))
        {
            if(parsedItems.Add(item.Item))
            {
                var (linecount,width) = InternalMyChildrenExtent(item.Item, parsedItems, linkType);
                ilinecount += linecount;
                widths += width;
            }
            else
            {
                ilinecount++;
                widths += item.Item.Location.Width;
            }
        }
        if(alltriggers.Count == 0)
        {
            return parent.IsScene ? (0,0) : (1, parent.Location.Width);
        }
        return (ilinecount,widths);
    }

    private void PositionItems()
    {
        // Every pass rebuilds lines, child triggers, used points and primary flags from scratch
        // before positions are reset.
        ClearLines();
        if(Items != null)
        {
            foreach(var item in Items)
            {
                item.ClearBranchLines();
                item.ClearChildTriggers();
                item.ClearUsedPoints();
                item.IsPrimary = false;
            }
        }
        ResetPositions();
        if(Project == null) return;
        // For a question bank in single-scene mode, non-scene items are stacked at x 10 from y 11
        // with a gap of 20. Heights of 60 and 80 give tops of 11 and 91. No branching is computed.
        if(SingleScene && ProjectProvider.CurrentScene != null && ProjectProvider.CurrentScene.Scenes is IQuestionBankScenes)
        {
            var ypos = 11;
            if(Items != null)
            {
                foreach(var item in Items.OfType<IStoryBoardItem>().Where(item => !item.IsScene))
                {
                    item.Top = ypos;
                    item.Left = 10;
                    ypos += item.Height + 20;
                }
                CenterItems();
            }

            InvalidateSB();
        } else
        {
            // Branching must come first, because RecurseScene and PositionScenes read the child
            // triggers and branch lines it fills.
            InitItemsBranching(StoryBoardLinkType.LinkTypeAll);
            var left = DefaultLeft;
            var top = DefaultTop ;

            var parsedItems = new HashSet<IStoryBoardItem>();

            //start item
            var activeitem = PrimaryScene;
            if(activeitem == null) return;
            RecurseScene(activeitem, left, top, parsedItems, StoryBoardLinkType.LinkTypeInternal);
            if(!parsedItems.Contains(activeitem)){
                parsedItems.Add(activeitem);
            }
            var scenecounter = 0;
            // Places each scene to the right of the previous one at its Right plus
            // 2*ZoomedSpacing. A scene after the first that has no slides moves one ZoomedSpacing
            // back left. A scene that is already placed is not moved again but still advances
            // left.
            foreach(var sceneitem in SceneItems){    //unconnected scenes
                if(scenecounter > 0 && SlideItemsInGroup(sceneitem.Guid).Count == 0)
                {
                    left -= ZoomedSpacing;
                }
                if(!parsedItems.Contains(sceneitem)){
                    RecurseScene(sceneitem, left, top, parsedItems, StoryBoardLinkType.LinkTypeInternal);
                }
                left = sceneitem.Location.Right + ZoomedSpacing * 2;
                top = DefaultTop;
                scenecounter++;
            }
            // Tiering runs before the overlap check and centering, so those two steps see the
            // final scene positions.
            PositionScenes(activeitem);
            CheckForOverlappingScenes();
            CenterItems();
            InvalidateSB();
        }
    }

    /// <summary>
    /// For each scene, keeps finding another scene that intersects it and moves that one away by
    /// the intersection width plus 2*ZoomedSpacing. Its slides move left if it sits at or left of
    /// this scene, and right otherwise. For example, a 30 pixel overlap with ZoomedSpacing 10 moves
    /// it 50. A scene with no slides has its Left moved right directly. The loop ends when no
    /// overlap is found.
    /// </summary>
    private void CheckForOverlappingScenes() {
        foreach(var sceneitem in SceneItems)
        {
            var overlappingscene = FindOverlappingScene(sceneitem);
            while(overlappingscene is not null)
            {
                var intersection = Rectangle.Intersect(overlappingscene.Location, sceneitem.Location);
                var overlappingslides = SlideItemsInGroup(overlappingscene.Guid);
                var overlwidth = intersection.Width + 2* ZoomedSpacing;
                foreach(var itm in overlappingslides)
                {
                    if(overlappingscene.Left <= sceneitem.Left)
                    {
                        itm.SetXy(itm.Left - overlwidth, itm.Top);
                    }
                    else
                    {
                        itm.SetXy(itm.Left + overlwidth, itm.Top);
                    }
                }
                if(overlappingslides.Count == 0)
                {
                    overlappingscene.Left += intersection.Width + 2 * ZoomedSpacing;
                }
                overlappingscene.UpdateSize();
                overlappingscene = FindOverlappingScene(sceneitem);
            }
        }
    }

    private IStoryBoardItem FindOverlappingScene(IStoryBoardItem sceneitem)
    {
        // Returns the first other scene whose rectangle intersects, or null when there is none.
        return SceneItems.Find(scitem => scitem != sceneitem && scitem.Location.IntersectsWith(sceneitem.Location));
    }

    /// <summary>
    /// Finds each trigger's target through CurrentActionGuid and skips targets that cannot be
    /// found. The link type is External only when the target's scene can be found and differs from
    /// the parent's scene, and Internal otherwise. A null parent or trigger list gives null.
    /// </summary>
    private List<StoryBoardTriggerItem> GetJumpToItems( IStoryBoardItem parent, List<ITriggerBase> jumptriggers, bool leftright) {
        if(parent == null || jumptriggers == null) return null;
        var items = new List<StoryBoardTriggerItem>();
        IStoryBoardItem item = null;
        IStoryBoardItem parentscene = null;
        IStoryBoardItem itemscene = null;
        foreach(var jumptrigger in jumptriggers){
            item = FindItemByGuid(CurrentActionGuid( parent, jumptrigger ));
            if(item != null){
                parentscene = parent.IsScene ? parent : FindItemByGuid( parent.ParentGuid );
                itemscene = item.IsScene ? item : FindItemByGuid( item.ParentGuid );
                var linktype = StoryBoardLinkType.LinkTypeInternal;
                if(itemscene != null)
                {
                    linktype = parentscene.Guid == itemscene.Guid ? StoryBoardLinkType.LinkTypeInternal : StoryBoardLinkType.LinkTypeExternal;
                }
                items.Add( new StoryBoardTriggerItem( item, jumptrigger, linktype));
            }
        }
        return items;
    }

    /// <summary>
    /// When both scenes have no children they are ordered by CollectionIndex ascending. Otherwise
    /// they are ordered by ChildrenCount descending, so counts of 3 and 5 put the 5 first.
    /// </summary>
    private int CompareSceneItemsByChildcount( IStoryBoardItem scene1, IStoryBoardItem scene2 ) {
        if(scene1.ChildrenCount == 0 && scene2.ChildrenCount == 0) {
            return scene1.CollectionIndex.CompareTo( scene2.CollectionIndex );
        }
        else {
            return scene2.ChildrenCount.CompareTo( scene1.ChildrenCount );
        }
    }

    /// <summary>
    /// Fills ChildrenCount for every unplaced scene, using a copy of placedscenes that the count
    /// recursion extends with the scenes it visits. The scenes added to the copy, walked backwards,
    /// are collected and then sorted by child count.
    /// </summary>
    private List<IStoryBoardItem> ScenesByImportance( List<IStoryBoardItem> placedscenes ) {
        var pscenes = new List<IStoryBoardItem>();
        pscenes.AddRange( placedscenes );                
        var result = new List<IStoryBoardItem>();
        foreach(var sceneitem in SceneItems){
            if(pscenes.IndexOf(sceneitem) == -1){
                sceneitem.ChildrenCount = RecurseSceneChildrenCount(sceneitem, pscenes, sceneitem );
            }
        }
        for(var index = pscenes.Count - 1; index > 0; index--){
            if(placedscenes.IndexOf( pscenes[index] ) == -1){
                result.Add( pscenes[index] );
            }
        }
        result.Sort( CompareSceneItemsByChildcount );
        return result;
    }

    /// <summary>
    /// The first tier grows from the center of the primary scene. RecursePositionScene returns the
    /// next free x. An unchanged value means nothing was placed, so x moves past half the scene's
    /// width plus 2*ZoomedSpacing. The remaining scenes are placed as tier two in order of
    /// importance. The try/finally makes sure EndInvalidate runs even if placement throws.
    /// </summary>
    private void PositionScenes( IStoryBoardItem sceneitem ) {
        if(!SingleScene){
            BeginInvalidate();
            try{
                var placedscenes = new List<IStoryBoardItem>();
                var left = sceneitem.Location.Center().X;
                var left2 = left;
                left = RecursePositionScene( sceneitem, placedscenes, left, false, sceneitem );
                if(left2 == left){
                    left += sceneitem.Location.Width / 2 + 2 * ZoomedSpacing;
                }
                var scenesbyimportance = ScenesByImportance( placedscenes );
                foreach(var scitem in scenesbyimportance){
                    if(placedscenes.IndexOf( scitem ) == -1){
                        var left3 = left;
                        left = RecursePositionScene( scitem, placedscenes, left, true, scitem );
                        if(left3 == left)
                        {
                            left += scitem.Location.Width / 2 + 2 * ZoomedSpacing;
                        }
                    }
                }
            }
            finally{
                EndInvalidate();
            }
        }
    }

    /// <summary>
    /// Returns the width needed below a scene for the scenes its slides jump to. As a side effect,
    /// it adds a scene-branching line wherever HasSceneBranchline reports none. Each unplaced
    /// target other than callingsceneitem adds the larger of its own width and its subtree width,
    /// plus 2*ZoomedSpacing between sections. For example, targets 100 and 150 wide with no
    /// children and a spacing of 10 give 270. It adds targets to placedscenes, which is why callers
    /// pass a copy.
    /// </summary>
    private int RecurseSceneChildrenWidth( IStoryBoardItem sceneitem, List<IStoryBoardItem> placedscenes, IStoryBoardItem callingsceneitem ) {
        if(placedscenes.IndexOf( sceneitem ) != -1){
            return 0;
        }
        var slideitems = SlideItemsInGroup(sceneitem.Guid);
        var exitems = new List<StoryBoardTriggerItem>();
        var triggerevents = TriggerEvents.Events.ToArray();
        IStoryBoardItem exitem = null;
        foreach(var item in slideitems ){
            var jumptriggers = item.GetTriggersOfEventType(StoryBoardLinkType.LinkTypeExternal, triggerevents);
            foreach(var trig in GetJumpToItems(item, jumptriggers, false)){
                exitem = trig.Item.IsScene ? trig.Item : FindItemByGuid( trig.Item.ParentGuid );
                if(!HasSceneBranchline(sceneitem, exitem)){
                    var sbline = new StoryBoardLine( this, sceneitem, exitem, StoryBoardActions.ActionSceneBranching, null, 0, 1 );
                    Lines.Add( sbline );
                    sceneitem.BranchLines.Add( sbline );
                }
            }
            var children = item.ChildTriggers(StoryBoardLinkType.LinkTypeExternal);
            foreach(var trig in children){
                if(!SceneInList( exitems, trig )){
                    exitems.Add( trig );
                }
            }
        }
        var result = 0;
        var sectiton = 0;
        var slist = new List<IStoryBoardItem>();
        if(exitems.Count > 0)
        {
            foreach(var trig in exitems){
                exitem = trig.Item.IsScene ? trig.Item : FindItemByGuid( trig.Item.ParentGuid );
                if(exitem != null && exitem != callingsceneitem && placedscenes.IndexOf( exitem ) == -1){
                    sectiton++;
                    slist.Clear();
                    slist.AddRange( placedscenes );
                    slist.Add( callingsceneitem );
                    // The nested call gets a copy holding the placed scenes plus the caller, so
                    // the walk below cannot climb back to it.
                    var w = RecurseSceneChildrenWidth( exitem, slist, exitem);
                    if(placedscenes.IndexOf( exitem ) == -1){
                        placedscenes.Add( exitem );
                    }
                    result += Math.Max( exitem.Location.Width, w );
                }
            }
            if(sectiton > 1){
                result += (sectiton - 1) * (2 * ZoomedSpacing);
            }
        }
        return result;
    }

    /// <summary>
    /// Counts the scenes reachable through external triggers. Each target other than
    /// callingsceneitem adds 1, plus its own count if it is not yet placed. A scene already placed
    /// returns its stored ChildrenCount. For example, with A jumping to B and B jumping to C, where
    /// C has no targets, count(A) = 1 + count(B) = 1 + 1 = 2. Targets and the scene itself are
    /// marked as placed.
    /// </summary>
    private int RecurseSceneChildrenCount( IStoryBoardItem sceneitem, List<IStoryBoardItem> placedscenes, IStoryBoardItem callingsceneitem ) {
        if(placedscenes.IndexOf( sceneitem ) != -1){
            return sceneitem.ChildrenCount;
        }
        var result = 0;
        var slideitems = SlideItemsInGroup(sceneitem.Guid);
        var exitems = new List<StoryBoardTriggerItem>();
        foreach(var item in slideitems){
            var children = item.ChildTriggers(StoryBoardLinkType.LinkTypeExternal);
            foreach(var trig in children){
                if(!SceneInList( exitems, trig )){
                    exitems.Add( trig );
                }
            }
        }
        var slist = new List<IStoryBoardItem>();
        foreach(var trig in exitems){
            var exitem = trig.Item.IsScene ? trig.Item : FindItemByGuid( trig.Item.ParentGuid );
            if(exitem != null && exitem != callingsceneitem){
                result++;
                if(placedscenes.IndexOf(exitem) == -1){
                    slist.Clear();
                    slist.AddRange( placedscenes );
                    slist.Add( sceneitem );
                    result += RecurseSceneChildrenCount( exitem, slist, sceneitem);
                }
                if(placedscenes.IndexOf( exitem ) == -1){
                    placedscenes.Add( exitem );
                }
            }
        }
        if(placedscenes.IndexOf(sceneitem) == -1){
            placedscenes.Add(sceneitem);
        }
        return result;
    }

    private int LocationCenterX(IStoryBoardItem sceneitem){
        // A collapsed item uses the center of Location. Otherwise the center is Location.Left plus
        // half of the item's Width.
        return sceneitem.Collapsed ? sceneitem.Location.Center().X : sceneitem.Location.Left + (sceneitem.Width /2);
    }

    /// <summary>
    /// Places a scene's target scenes in a row 3*ZoomedSpacing below it, centered on the scene
    /// across totalwidth. It returns the x after the last placement, which is never less than the
    /// scene's Right plus 2*ZoomedSpacing. An already placed scene returns Xpos unchanged, which
    /// PositionScenes reads as nothing placed.
    /// </summary>
    private int RecursePositionScene(IStoryBoardItem sceneitem, List<IStoryBoardItem> placedscenes, int Xpos, bool tiertwo, IStoryBoardItem callingsceneitem) {
        if(placedscenes.IndexOf( sceneitem) != -1){
            return Xpos;
        }
        var mylist = new List<IStoryBoardItem>();
        mylist.AddRange( placedscenes );
        var totalwidth = RecurseSceneChildrenWidth(sceneitem, mylist, callingsceneitem);
        var slideitems = SlideItemsInGroup(sceneitem.Guid);
        var exitems = new List<StoryBoardTriggerItem>();
        var triggerevents = TriggerEvents.Events.ToArray();
        IStoryBoardItem exitem = null;
        foreach(var item in slideitems){
            var jumptriggers = item.GetTriggersOfEventType(StoryBoardLinkType.LinkTypeExternal, triggerevents);
            foreach(var trig in GetJumpToItems(item, jumptriggers, false)){
                exitem = trig.Item.IsScene ? trig.Item : FindItemByGuid( trig.Item.ParentGuid );
                if(!HasSceneBranchline(sceneitem, exitem)){
                    var sbline = new StoryBoardLine(this, sceneitem, exitem, StoryBoardActions.ActionSceneBranching, null, 0, 1);
                    Lines.Add( sbline );
                    sceneitem.BranchLines.Add( sbline );
                }
            }
            var children = item.ChildTriggers(StoryBoardLinkType.LinkTypeExternal);
            foreach(var trig in children){
                if(!SceneInList( exitems, trig )){
                    exitems.Add( trig );
                }
            }
        }
        var pos = Xpos;
        // Tier two moves the scene's slides so the block starts at pos. For example, pos 500,
        // center 200, totalwidth 400 and width 100 give xdif = 500 - 200 + 200 = 500. With no
        // children the left edge simply lines up with pos. The scene itself moves to pos only when
        // its children fit within its width. pos then becomes the start of the children row under
        // the scene.
        if(tiertwo){
            var xdif = pos - LocationCenterX(sceneitem) + Math.Max(totalwidth / 2, sceneitem.Location.Width / 2);
            if(totalwidth == 0){
                xdif = pos - sceneitem.Location.Left;
            }
            foreach(var item in SlideItemsInGroup(sceneitem.Guid)){
                item.SetXy( item.Left + xdif, item.Top );
            }
            if(totalwidth <= sceneitem.Location.Width){
                sceneitem.SetXy( pos, sceneitem.Location.Top );
            }
            sceneitem.UpdateSize();
            pos = LocationCenterX(sceneitem) - (totalwidth / 2);
        }
        else{
            // Tier one leaves the scene in place and starts the children row at its center minus
            // half the total width. A center of 300 and a width of 400 start the row at 100.
            if(totalwidth > 0){
                pos = LocationCenterX(sceneitem) - (totalwidth / 2);
            }
        }
        //check exitems
        var top = sceneitem.Location.Bottom + 3 * ZoomedSpacing;
        // The scene is marked as placed before its children, so a jump back to it returns at once.
        if(placedscenes.IndexOf(sceneitem) == -1){
            placedscenes.Add(sceneitem);
        }
        var sectionct = 0;
        foreach(var trig in exitems){
            exitem = trig.Item.IsScene ? trig.Item : FindItemByGuid( trig.Item.ParentGuid );
            if(exitem != null && exitem != callingsceneitem && placedscenes.IndexOf(exitem) == -1){
                mylist.Clear();
                mylist.AddRange( placedscenes );

                var sectionwidth = RecurseSceneChildrenWidth( exitem, mylist, callingsceneitem);
                if(sectionwidth > 0){
                    // A target narrower than its subtree moves right by half the difference so it
                    // sits over its subtree. A subtree 300 wide under a target 100 wide moves it
                    // 100.
                    if(sectionwidth > exitem.Location.Width){
                        pos += (sectionwidth / 2) - (exitem.Location.Width / 2);
                    }
                }
                sectionct++;
                // Slides move by the same offset as their scene, so the scene keeps its slide
                // layout.
                var xdif = pos - exitem.Location.Left;
                var ydig = top - exitem.Location.Top;
                foreach(var item in SlideItemsInGroup(exitem.Guid)){
                    item.SetXy( item.Left + xdif, item.Top + ydig );
                }
                exitem.SetXy( pos, top );
                exitem.UpdateSize();

                // After a target with no subtree, the next target starts past its width plus
                // 2*ZoomedSpacing.
                if(sectionwidth == 0){
                    pos += exitem.Location.Width + (2 * ZoomedSpacing);
                }
                if(!HasSceneBranchline(sceneitem, exitem)){
                    var sbline = new StoryBoardLine( this, sceneitem, exitem, StoryBoardActions.ActionSceneBranching, null, 0, 1);
                    Lines.Add( sbline );
                    sceneitem.BranchLines.Add( sbline );
                }
                // The scene's center minus half the section width equals the pos at which the
                // section started. The nested call then places the subtree from there and returns
                // the x where the next section begins.
                if(sectionwidth > 0){
                    pos = LocationCenterX(exitem) - (sectionwidth / 2);
                }
                pos = RecursePositionScene(exitem, placedscenes, pos, false, callingsceneitem);
            }
        }
        return Math.Max(pos, sceneitem.Location.Right + (2 * ZoomedSpacing));
    }

    private bool SceneInList( List<StoryBoardTriggerItem> list, StoryBoardTriggerItem titem )
    {
        // Two trigger items match when they share a target item or a scene. A slide maps to its
        // parent scene and a scene maps to itself. So only the first trigger into each scene is
        // kept.
        var scitem = titem.Item.IsScene ? titem.Item : FindItemByGuid( titem.Item.ParentGuid );
        foreach(var item in list){
            if(item.Item == titem.Item){
                return true;
            }

            var citem = item.Item.IsScene ? item.Item : FindItemByGuid( item.Item.ParentGuid );
            if(scitem == citem){
                return true;
            }
        }
        return false;
    }
}
