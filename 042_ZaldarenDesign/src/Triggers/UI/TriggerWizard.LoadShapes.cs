using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Model.Player;
using Zaldaren.Text;

namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : Zaldaren.Windows.Forms.BaseDialogForm
    {
        private static IEnumerable<TriggerWizardComboItem> GetCreateNavigationEventObjectItems(INavigationConfiguration navigationConfiguration)
        {
            // This is true only when neither a previous gesture nor a previous button is
            // configured. The next line evaluates to the same value.
            var hasPreviousButton = !navigationConfiguration.HasPreviousGesture && !navigationConfiguration.HasPreviousButton;
            var hasPreviousGesture = !navigationConfiguration.HasPreviousButton && !navigationConfiguration.HasPreviousGesture;
            // This is true unless both a previous gesture and a previous button are already
            // configured.
            var hasPreviousBotton = !navigationConfiguration.HasPreviousGesture || !navigationConfiguration.HasPreviousButton;

            // The Next flags follow the same rules as the Previous flags above.
            var hasNextButton = !navigationConfiguration.HasNextGesture && !navigationConfiguration.HasNextButton;
            var hasNextGesture = !navigationConfiguration.HasNextButton && !navigationConfiguration.HasNextGesture;
            var hasNextBotton = !navigationConfiguration.HasNextGesture || !navigationConfiguration.HasNextButton;

            var result = new List<TriggerWizardComboItem>();

            var createItems = new List<TriggerWizardComboItem>();

            if (hasPreviousButton)
                createItems.Add(new TriggerWizardComboItem(CreatePreviousButtonNavTriggerGuid, CreatePreviousButtonNavTriggerGuid, Properties.Resources.PreviousButton));

            if (hasPreviousGesture)
                createItems.Add(new TriggerWizardComboItem(CreatePreviousSwipeNavTriggerGuid, CreatePreviousSwipeNavTriggerGuid, Properties.Resources.SwipePrevious));

            if (hasPreviousBotton)
                createItems.Add(new TriggerWizardComboItem(CreatePreviousButtonSwipeNavTriggerGuid, CreatePreviousButtonSwipeNavTriggerGuid, Properties.Resources.PreviousButtonOrSwipePrevious));

            if (hasNextButton)
                createItems.Add(new TriggerWizardComboItem(CreateNextButtonNavTriggerGuid, CreateNextButtonNavTriggerGuid, Properties.Resources.NextButton));

            if (hasNextGesture)
                createItems.Add(new TriggerWizardComboItem(CreateNextSwipeNavTriggerGuid, CreateNextSwipeNavTriggerGuid, Properties.Resources.SwipeNext));

            if (hasNextBotton)
                createItems.Add(new TriggerWizardComboItem(CreateNextButtonSwipeNavTriggerGuid, CreateNextButtonSwipeNavTriggerGuid, Properties.Resources.NextButtonOrSwipeNext));

            // The "create navigation" heading is added only when at least one create item exists,
            // so an empty result adds nothing to the list.
            if (createItems.Any())
            {
                // Headings use Guid.Empty and a null object, which keeps them apart from
                // selectable entries.
                result.Add(new TriggerWizardComboItem(
                    Guid.Empty,
                    null,
                    Properties.Resources.CreateNavigation,
                    isHeader: true,
                    isEnabled: true));
                result.AddRange(createItems);
            }

            return result;
        }

        private bool HasShapesThatCanHaveStates(ISlideBase slidebase)
        {
            return slidebase != null && slidebase.Shapes.Any(shape => shape.SupportsStates);
        }

        private bool HasShapesThatSupportMotionPaths(ISlideBase slidebase)
        {
            return slidebase != null && slidebase.Shapes.Any(shape => shape.SupportsMotionPathAnimation);
        }

        /// <summary>
        /// With an empty or null event name, any shape that can have triggers qualifies. Otherwise
        /// the shape must also support that event. The loop stops at the first match.
        /// </summary>
        private bool HasShapesThatCanHaveTriggers(IEnumerable<IShape> shapes, string triggerevent)
        {
            if (shapes != null)
            {
                // check if the triggerevent exists for at least one shape
                foreach (ITriggerProvider shape in shapes)
                {
                    // if an event was specified
                    if (!string.IsNullOrEmpty(triggerevent))
                    {
                        // then it must have an event that matches
                        if (shape.CanHaveTriggers && shape.SupportsEvent(triggerevent))
                            return true;
                    }
                    else // otherwise just check if the shape has any event
                    {
                        if (shape.CanHaveTriggers)
                            return true;
                    }
                }
            }

            return false;
        }

        private bool HasShapesThatCanHaveTriggers(ISlideBase slidebase, string triggerevent)
        {
            return slidebase != null && HasShapesThatCanHaveTriggers(slidebase.Shapes, triggerevent);
        }

        private void LoadVisibleShapes(ComboBox combo)
        {
            // Begin/EndUpdate in try/finally keeps the combo from staying frozen if building the
            // list throws.
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                // The blank first entry is the placeholder "choose" item, so the real entries
                // start at index 1.
                combo.Items.Add(new TriggerWizardComboItem());

                // On a sub-slide, the parent slide's shapes are listed first, then the sub-slide's
                // own shapes. On a main slide, its shapes come first, followed by each sub-slide
                // that has shapes with states.
                if (ProjectProvider.CurrentSlideBase is ISubSlide)
                {
                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlide))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlide.Shapes);
                    }

                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlideBase))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlideBase.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlideBase.Shapes);
                    }
                }
                else
                {
                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlide))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlide.Shapes);
                    }

                    if (ProjectProvider.CurrentSlide?.SubSlides != null)
                    {
                        foreach (var subslide in ProjectProvider.CurrentSlide.SubSlides)
                        {
                            if (HasShapesThatCanHaveStates(subslide))
                            {
                                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, subslide.DisplayName), true, true));
                                AddShapes(combo, subslide.Shapes);
                            }
                        }
                    }
                }

                // Player buttons are appended only when the slide has at least one navigation
                // button. They are tagged "PlayerControlButton", which LoadStatesForShape uses to
                // offer player states.
                if (ProjectProvider.CurrentSlide?.HasAtLeastOneNavigationButton() == true)
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, Properties.Resources.ButtonsOnThePlayerGroup, isHeader: true, isEnabled: true));

                    foreach (var control in TriggerPlayerControls.GetPlayerControlsEnabledForSlide(ProjectProvider.CurrentSlide))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(control.Key, control.Key, control.Value, typename: "PlayerControlButton", name: control.Value));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// This mirrors LoadVisibleShapes but filters on motion path support, and it adds no player
        /// buttons.
        /// </summary>
        private void LoadShapesThatSupportMotionPaths(ComboBox combo)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());

                if (ProjectProvider.CurrentSlideBase is ISubSlide)
                {
                    if (HasShapesThatSupportMotionPaths(ProjectProvider.CurrentSlide))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlide.Shapes);
                    }

                    if (HasShapesThatSupportMotionPaths(ProjectProvider.CurrentSlideBase))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlideBase.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlideBase.Shapes);
                    }
                }
                else
                {
                    if (HasShapesThatSupportMotionPaths(ProjectProvider.CurrentSlide))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(combo, ProjectProvider.CurrentSlide.Shapes);
                    }

                    if (ProjectProvider.CurrentSlide?.SubSlides != null)
                    {
                        foreach (var subslide in ProjectProvider.CurrentSlide.SubSlides)
                        {
                            if (HasShapesThatSupportMotionPaths(subslide))
                            {
                                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.ObjectsOnX, subslide.DisplayName), true, true));
                                AddShapes(combo, subslide.Shapes);
                            }
                        }
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        // Natural Sort, not numeric
        public static int CompareStrings(string x, string y)
        {
            // Two nulls return 0 here. A single null reaches Replace below and throws, so callers
            // must pass non-null names.
            if (x == y)
                return 0;

            // Spaces are removed first, so "Slide 2" and "Slide2" compare as equal text. The
            // capture group keeps each digit run as its own element. For example, "Shape10" splits
            // to ["Shape","10",""] and "Shape2" to ["Shape","2",""]; the middle parts then compare
            // as 10 > 2, so the result is 1 and "Shape10" sorts after "Shape2".
            string[] x1 = System.Text.RegularExpressions.Regex.Split(x.Replace(" ", ""), "([0-9]+)");
            string[] y1 = System.Text.RegularExpressions.Regex.Split(y.Replace(" ", ""), "([0-9]+)");

            // Only the first differing part decides the order. Equal parts are skipped without
            // being parsed.
            for (var i = 0; i < x1.Length && i < y1.Length; i++)
            {
                if (x1[i] != y1[i])
                    return PartCompare(x1[i], y1[i]);
            }
            // When every shared part matches, the string with more parts sorts first: more parts
            // in y returns 1, placing x after y.
            if (y1.Length > x1.Length)
                return 1;
            if (x1.Length > y1.Length)
                return -1;
            return 0;
        }



        /// <summary>
        /// Parts compare numerically only when both parse as int. A digit run too long for int
        /// fails TryParse and falls back to ordinal comparison, as does any text part.
        /// </summary>
        private static int PartCompare(string left, string right)
        {
            int x, y;
            if (!int.TryParse(left, out x))
                return String.Compare(left, right, StringComparison.Ordinal);

            if (!int.TryParse(right, out y))
                return String.Compare(left, right, StringComparison.Ordinal);

            // Numeric comparison ignores leading zeros, so "007" and "7" return 0 here.
            return x.CompareTo(y);
        }

        /// <summary>
        /// Shapes are sorted by group name and then display name, both naturally. The filter below
        /// then depends on the current action.
        /// </summary>
        private void AddShapes(ComboBox combo, IEnumerable<IShape> shapes)
        {
            if (shapes != null)
            {
                var list = new List<IShape>(shapes);
                list.Sort((shape1, shape2) =>
                {
                    // group names sort normally
                    var value = CompareStrings(shape1.ShapeGroup.ToString(), shape2.ShapeGroup.ToString());

                    // same groups, then compare display names
                    if (value == 0)
                        value = CompareStrings(shape1.DisplayName, shape2.DisplayName);

                    return value;
                });

                foreach (var shape in list)
                {
                    // for change state we need shape that support states
                    if (Data.Action == Action.changeShapeState)
                    {
                        // For a state change, shapes without states are dropped from every list
                        // except the event object list.
                        if (false == shape.SupportsStates)
                        {
                            // the event object list also takes shapes without states
                            if (combo != comboBoxEventObject)
                                continue;
                        }
                    }
                    // for metions paths we need shapes that have motion paths
                    else if (Data.Action == Action.Move)
                    {
                        if (false == shape.SupportsMotionPathAnimation)
                        {
                            continue;
                        }
                    }
                    // for normal triggers we need trigger providers
                    else if (shape is ITriggerProvider triggerprovider)
                    {
                        if (!triggerprovider.CanHaveTriggers)
                            continue;
                    }

                    // Motion paths are skipped even when they passed the action filter above.
                    if (shape is IMotionPath)
                        continue; // skip all motion paths



                    // must have a non-motion-path dial type
                    if (shape.DialData.DialType == Zaldaren.Enums.DialType.None || (new DialConversionRules().CanCreateTriggerForEvent(shape.DialData, Data.OnStringEvent)))
                    {
                        // check if it already exists (either by child or by parent)
                        if (FindIndexOfGuid(combo, shape.Guid) == -1)
                        {
                            var triggerwizardcomboitem = comboBoxEvent.SelectedItem as TriggerWizardComboItem;
                            var triggerEvent = triggerwizardcomboitem?.Object as TriggerEvent;

                            // The event object list takes a shape only if an event is selected and
                            // the shape supports it. With no event selected, this list gets no
                            // shapes.
                            if (combo == comboBoxEventObject && triggerEvent != null && shape.SupportsEvent(triggerEvent.Id))
                                combo.Items.Add(new TriggerWizardComboItem(
                                    shape.Guid,
                                    shape,
                                    shape.DisplayName,
                                    shape.TypeName,
                                    shape.Name));
                            else if (combo != comboBoxEventObject)
                                combo.Items.Add(new TriggerWizardComboItem(
                                    shape.Guid,
                                    shape,
                                    shape.DisplayName,
                                    shape.TypeName,
                                    shape.Name));
                        }
                    }
                }
            }
        }

        private void LoadStatesForShape(MetroComboBox combo, TriggerWizardComboItem item)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();

                // A null shape with a type other than "PlayerControlButton" leaves the list empty.
                var shape = item.Object as IShape;
                if (shape != null)
                {
                    AddAllTargetStates(combo, shape);
                }
                else if (item.TypeName == "PlayerControlButton")
                {
                    foreach (var control in TriggerPlayerControls.StatesForPlayerControls)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, control.Key, control.Value));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }

            // select a matching item that is currently set
            // in the trigger
            combo.SelectedIndex = FindIndexOfDisplayName(combo, new ShapeStateName(Data.SetShapeStateName).LocalName);

            // select the first item
            if (combo.SelectedIndex == -1 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        private bool CanAddToShapesList(Guid guid)
        {
            if (Data.Action == Action.changeShapeState)
            {
                // The shape whose state is being set is excluded from the list of state-condition
                // objects.
                if (Data.SetShapeStateGuid == guid)
                    return false; // cannot add
            }

            return true;
        }

        private static Image GetMotionPathIcon(IMotionPath motionPath)
        {
            var motionPathTime = motionPath as ITime;
            return motionPathTime?.TimeLayerImage;
        }

        private void LoadMotionPathsForShape(ComboBox combo, TriggerWizardComboItem item)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem());

                // This cast throws if the item carries a non-shape object. The placeholder item's
                // null object passes through as a null shape.
                var shape = (IShape)item.Object;
                if (shape != null)
                {
                    var shapeMotionPaths = shape.Animations.MotionPaths;
                    if (shapeMotionPaths.Count > 0)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.MotionPathsOnX, shape.DisplayName), true, true));
                        foreach (var shapeAnimation in shapeMotionPaths)
                        {
                            var wizardComboItem = new TriggerWizardComboItem(shapeAnimation.Guid, null, shapeAnimation.Name)
                            {
                                Image = GetMotionPathIcon(shapeAnimation)
                            };
                            combo.Items.Add(wizardComboItem);
                        }
                    }

                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, Properties.Resources.NewMotionPath, true, true));
                    // Preset paths carry Guid.Empty and the enum value as their object, so
                    // existing paths can be told apart by Guid alone. The custom path and values
                    // without an animation attribute are left out.
                    foreach (ShapeMotionAnimation animationmotionpath in Enum.GetValues(typeof(ShapeMotionAnimation)))
                    {
                        if (animationmotionpath == ShapeMotionAnimation.Default)
                            continue;

                        var attribute = ShapeAnimationAttribute.GetShapeMotionAnimation(animationmotionpath);
                        if (attribute != null)
                        {
                            var wizardComboItem = new TriggerWizardComboItem(Guid.Empty, animationmotionpath, ShapeMotionAnimationInfo.GetName(animationmotionpath))
                            {
                                Image = StockResources.GetImage(attribute.SmallStockImage)
                            };
                            combo.Items.Add(wizardComboItem);
                        }
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }

            // select the first item
            combo.SelectedIndex = FindIndexOfGuid(combo, Data.MotionPathGuid);
            if (combo.SelectedIndex == -1 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        private void LoadAnimationForShape(ComboBox combo, TriggerWizardComboItem item)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();

                // add the first item that is easy to identify
                // as the --Choose an INTERACTION--
                combo.Items.Add(new TriggerWizardComboItem());

                var shape = (IShape)item.Object;
                if (shape != null)
                {
                    if (shape.Animations.Entrance != null ||
                        shape.Animations.Exit != null)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.AnimationsOnX, shape.DisplayName), true, true));

                        // Guids built from 1 and 2 stand for entrance completion and exit
                        // completion. They must stay the same as the values used wherever
                        // AnimationGuid is read.
                        if (shape.Animations.Entrance != null)
                            combo.Items.Add(new TriggerWizardComboItem(CommonUtils.IntToGuid(1), null, Properties.Resources.AnimationCompleteEntrance.ChangeCase(TextCase.Title)));

                        if (shape.Animations.Exit != null)
                            combo.Items.Add(new TriggerWizardComboItem(CommonUtils.IntToGuid(2), null, Properties.Resources.AnimationCompleteExit.ChangeCase(TextCase.Title)));
                    }

                    var shapeMotionPaths = shape.Animations.MotionPaths;
                    if (shapeMotionPaths.Count > 0)
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, null, string.Format(Properties.Resources.MotionPathsOnX, shape.DisplayName), true, true));
                        foreach (var shapeAnimation in shapeMotionPaths)
                        {
                            var wizardComboItem = new TriggerWizardComboItem(shapeAnimation.Guid, null, shapeAnimation.Name)
                            {
                                Image = GetMotionPathIcon(shapeAnimation)
                            };
                            combo.Items.Add(wizardComboItem);
                        }
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }

            // select the first item
            combo.SelectedIndex = FindIndexOfGuid(combo, Data.AnimationGuid);
            if (combo.SelectedIndex == -1 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        private void LoadShapes(ComboBox combo, Func<IShape, bool> filter)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();

                if (Shapes != null)
                {
                    foreach (var shape in Shapes)
                    {
                        if (filter(shape))
                        {
                            combo.Items.Add(new TriggerWizardComboItem(shape.Guid, shape, shape.DisplayName, shape.TypeName, shape.Name));
                        }
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }

            // first select the object in the collection
            combo.SelectedIndex = FindIndexOfGuid(combo, ITrigger.Triggers.ITrigger.Guid != ITrigger.Guid ? ITrigger.Triggers.ITrigger.Guid : ITrigger.Guid);
            if (combo.SelectedIndex == -1 && combo.Items.Count > 0)
                combo.SelectedIndex = 0;
        }

        private void LoadCuePoints(ComboBox combo, int defaultCuePoint, ISlideBase slideBase)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();

                if (slideBase != null)
                {
                    var markers = slideBase.Markers;
                    if (markers != null)
                        foreach (var marker in markers)
                        {
                            combo.Items.Add(marker);
                        }
                }
            }
            finally
            {
                combo.EndUpdate();
            }

            // first select the object in the collection
            if (combo.Items.Count > 0)
            {
                // Cue points are matched by marker Id. With no match, no item is selected, unlike
                // the other lists.
                var item = combo.Items.OfType<Zaldaren.Timeline.Model.Marker>().FirstOrDefault(m => m.Id == defaultCuePoint);
                if (item != null)
                    combo.SelectedIndex = combo.Items.IndexOf(item);
            }
        }

        private void LoadDropTargetShapes(CheckedListBox listbox, Guid excludeguid)
        {
            // The count and checked Guids are captured before Clear so that reloading the list
            // keeps the user's checks.
            var original = listbox.Items.Count;
            var originalChecked = listbox.Items.Cast<TriggerWizardComboItem>()
                .Where(item => item.Checked)
                .Select(item => item.Guid)
                .ToList();


            listbox.BeginUpdate();
            try
            {
                listbox.Items.Clear();
                if (Shapes != null)
                {
                    var list = new List<IShape>(Shapes);
                    list.Sort((shape1, shape2) =>
                    {
                        // group names sort normally
                        var value = CompareStrings(shape1.ShapeGroup.ToString(), shape2.ShapeGroup.ToString());

                        // same groups, then compare display names
                        if (value == 0)
                            value = CompareStrings(shape1.DisplayName, shape2.DisplayName);

                        return value;
                    });

                    foreach (var shape in list)
                    {
                        if (shape is ISound)
                            continue; // don't add sounds

                        if (shape is IInteraction)
                            continue; // don't add interactions

                        if (shape.Parent is IInteraction)
                            continue; // don't add child shapes of interactions

                        // The object the trigger belongs to cannot be its own drop or hover
                        // target.
                        if (shape.Guid == excludeguid)
                            continue; // don't add the actual shape

                        if (shape is IMotionPath)
                            continue; // skip all motion paths

                        // must have a non-motion-path dial type
                        if (shape.DialData.DialType == Zaldaren.Enums.DialType.None || (new DialConversionRules().CanCreateTriggerForEvent(shape.DialData, Data.OnStringEvent)))
                        {
                            // check if it already exists (either by child or by parent)
                            if (FindIndexOfGuid(listbox, shape.Guid) == -1)
                            {
                                var item = new TriggerWizardComboItem(shape.Guid, shape, shape.DisplayName, shape.TypeName,
                                    shape.Name);

                                // find this items original selection
                                List<Guid> originalGuids = null;
                                // Each event keeps its own stored target list. Any other event
                                // name leaves this null, so no item starts checked.
                                if (Data.OnStringEvent == "OnDrop")
                                    originalGuids = Data.DropObjectGuids;
                                else if (Data.OnStringEvent == "OnIntersect")
                                    originalGuids = Data.IntersectObjectGuids;
                                else if (Data.OnStringEvent == "OnStopIntersect")
                                    originalGuids = Data.StopIntersectObjectGuids;
                                else if (Data.OnStringEvent == "OnHover")
                                    originalGuids = Data.HoverObjectGuids;
                                else if (Data.OnStringEvent == "OnClicksOutSide")
                                    originalGuids = Data.ClickOutSideObjectGuids;

                                // if the list was empty, use the selection stored in the trigger
                                if (original == 0)
                                    item.Checked = originalGuids != null && !(originalGuids.IndexOf(shape.Guid) == -1);
                                else // otherwise keep the selection the list had before
                                    item.Checked = !(originalChecked.IndexOf(shape.Guid) == -1);

                                listbox.Items.Add(item);
                            }
                        }
                    }
                }
            }
            finally
            {
                listbox.EndUpdate();
            }
        }

        private void LoadShapes(CheckedListBox listbox)
        {
            // The states combo is rebuilt from scratch, gaining the states of every object added
            // below.
            comboBoxStates.Items.Clear();

            listbox.BeginUpdate();
            try
            {
                listbox.Items.Clear();
                if (Shapes != null)
                {
                    var list = new List<IShape>(Shapes);
                    list.Sort((shape1, shape2) =>
                    {
                        // group names sort normally
                        var value = CompareStrings(shape1.ShapeGroup.ToString(), shape2.ShapeGroup.ToString());

                        // same groups, then compare display names
                        if (value == 0)
                            value = CompareStrings(shape1.DisplayName, shape2.DisplayName);

                        return value;
                    });
                    foreach (var shape in list)
                    {
                        if (shape is ISound)
                            continue; // don't add sounds

                        if (shape is IInteraction)
                            continue; // don't add interactions

                        if (shape is IMotionPath)
                            continue; // skip all motion paths

                        TriggerWizardComboItem item;

                        // The dedupe check runs again for the available shapes below, so a shape
                        // appearing both in Shapes and in GetAvailableShapes is listed once.
                        if (FindIndexOfGuid(listbox, shape.Guid) == -1 && CanAddToShapesList(shape.Guid))
                        {
                            item = new TriggerWizardComboItem(shape.Guid, shape, shape.DisplayName, shape.TypeName, shape.Name);
                            // Checking or unchecking an item refreshes the OK button, the warning
                            // label and the "are not" list.
                            item.OnCheckStateChange += ItemOnCheckStateChange;
                            item.Checked = !(Data.StatesObjectsGuids.IndexOf(shape.Guid) == -1);
                            listbox.Items.Add(item);

                            AddAllSourceStates(comboBoxStates, shape);
                        }
                    }

                    var shapes = ITrigger.GetAvailableShapes();
                    shapes.Sort((shape1, shape2) =>
                    {
                        // group names sort normally
                        var value = CompareStrings(shape1.ShapeGroup.ToString(), shape2.ShapeGroup.ToString());

                        // same groups, then compare display names
                        if (value == 0)
                            value = CompareStrings(shape1.DisplayName, shape2.DisplayName);

                        return value;
                    });
                    foreach (var avShape in shapes)
                    {
                        if (avShape is IInteraction)
                            continue; // don't add interactions

                        if (avShape is ISound)
                            continue; // don't add sounds

                        if (avShape is IMotionPath)
                            continue; // skip all motion paths

                        if (FindIndexOfGuid(listbox, avShape.Guid) == -1 && CanAddToShapesList(avShape.Guid))
                        {
                            var item = new TriggerWizardComboItem(avShape.Guid, avShape, avShape.DisplayName);
                            item.OnCheckStateChange += ItemOnCheckStateChange;
                            item.Checked = !(Data.StatesObjectsGuids.IndexOf(avShape.Guid) == -1);
                            listbox.Items.Add(item);

                            AddAllSourceStates(comboBoxStates, avShape);
                        }

                    }
                }
            }
            finally
            {
                listbox.EndUpdate();
            }

            // The stored state is matched by its local name. With no match, the first state is
            // selected.
            var stateName = new ShapeStateName(Data.StateName).LocalName;

            // first select the object in the collection
            comboBoxStates.SelectedIndex = FindIndexOfDisplayName(comboBoxStates, stateName);
            if (comboBoxStates.SelectedIndex == -1 && comboBoxStates.Items.Count > 0)
                comboBoxStates.SelectedIndex = 0;
        }

        private void ItemOnCheckStateChange(object sender, EventArgs e)
        {
            UpdateFlagButtons();
            LoadAreNot(comboBoxAreNot);
        }

        private void UpdateFlagButtons()
        {
            // The OK button is enabled only while something is selected.
            labelFlag.Visible = HasInvalidStates;
            okButton.Enabled = AnySelected;
            // The flag label sits just right of the conditions button and under the states combo.
            // Its width stretches to 5 pixels from the client's right edge.
            labelFlag.Location = new Point(ButtonShowConditions.Right + 5, comboBoxStates.Bottom + 5);
            labelFlag.Size = new Size(ClientRectangle.Right - 5 - labelFlag.Left, 40);
        }
    }
}
