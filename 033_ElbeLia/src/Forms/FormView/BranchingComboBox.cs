/*
 * Fills a Metro combo box with the branch targets a quiz trigger can jump to, built from the
 * project assigned to Project. Assigning a different project clears the list and rebuilds it
 * through LoadProject. The fixed entries come first: unassigned, an optional none entry, next
 * slide, previous slide and finish. Then each scene and each question bank adds a header item
 * followed by its slides, leaving out any slide in ExcludeSlides. Several entries depend on
 * ProjectFile.ProjectRules flags. Rebuilding runs only when Project changes, so ExcludeSlides and
 * ShowNoneOption must be set before Project for them to take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView
{
    [ToolboxItem(false)]
    internal sealed class BranchingComboBox : MetroComboBox
    {
        private Zaldaren.Design.IProject project;
        /// <summary>
        /// Defaults to an empty array, so nothing is excluded until a caller assigns one.
        /// </summary>
        private ISlide[] excludeslides = new ISlide[0];
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Zaldaren.Design.IProject Project
        {
            get
            {
                return this.project;
            }
            set
            {
                // Compares by reference: assigning the same project object again returns early
                // without rebuilding, so it cannot be used to pick up later changes to
                // ExcludeSlides or ShowNoneOption.
                if ((object)this.project == (object)value)
                    return;
                this.project = value;
                this.LoadProject();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Zaldaren.Design.ISlide[] ExcludeSlides
        {
            get
            {
                return this.excludeslides;
            }
            set
            {
                // Only stores the array and does not rebuild the list; the value is read by the
                // next LoadProject.
                this.excludeslides = value;
            }
        }

        /// <summary>
        /// Read only while LoadProject runs; when true it adds a Slide-type entry with a null
        /// Slide, which BranchingComboBoxItem shows as the none text.
        /// </summary>
        public bool ShowNoneOption { get; set; }

        private void LoadProject()
        {
            // The list is cleared before the null check, so assigning a null project leaves the
            // box empty.
            this.Items.Clear();
            if (this.project == null)
                return;
            ArrayList finalItems = new ArrayList();
            if (Zaldaren.Design.ProjectFile.ProjectRules.SupportsUnassignedQuizTrigger)
            {
                finalItems.Add((object)new BranchingComboBoxItem()
                {
                    Type = ShapeBranchingType.Unassigned
                });
            }
            if (this.ShowNoneOption)
            {
                BranchingComboBoxItem comboBoxItem = new BranchingComboBoxItem()
                {
                    Type = ShapeBranchingType.Slide,
                    Slide = (Zaldaren.Design.ISlide)null
                };
                finalItems.Add((object)comboBoxItem);
            }
            BranchingComboBoxItem comboBoxItem1 = new BranchingComboBoxItem()
            {
                Type = ShapeBranchingType.NextSlide
            };
            finalItems.Add((object)comboBoxItem1);
            comboBoxItem1 = new BranchingComboBoxItem()
            {
                Type = ShapeBranchingType.PreviousSlide
            };
            finalItems.Add((object)comboBoxItem1);
            if (Zaldaren.Design.ProjectFile.ProjectRules.SupportsFinishQuizTrigger)
            {
                finalItems.Add((object)new BranchingComboBoxItem()
                {
                    Type = ShapeBranchingType.Finish
                });
            }
            // Copy of the exclusion array used for Contains lookups, which compare each slide with
            // Equals.
            ArrayList arrayList1 = new ArrayList((ICollection)this.ExcludeSlides);
            // Running slide number that starts at 1, runs across all scenes and then continues
            // through the question banks. It also advances for excluded slides, so each index
            // keeps the slide's position. Example: scene A holds three slides and its second is
            // excluded, so A's items get 1 and 3 and the first slide of scene B gets 4.
            int num = 1;
            Story project = (Story)this.project;
            if (Zaldaren.Design.ProjectFile.ProjectRules.SupportsSceneSlideQuizTrigger)
            {
                foreach (Zaldaren.Design.IScene scene in (IEnumerable<Zaldaren.Design.IScene>)project.Scenes)
                {
                    finalItems.Add((object)new BranchingComboBoxItem()
                    {
                        Type = ShapeBranchingType.Scene,
                        Scene = scene
                    });
                    // Slides are gathered per scene first; the scene header has already been
                    // added, so it stays even when all of its slides are excluded.
                    ArrayList arrayList2 = new ArrayList();
                    foreach (Zaldaren.Design.ISlide slide in (IEnumerable<Zaldaren.Design.ISlide>)scene.Slides)
                    {
                        if (!arrayList1.Contains((object)slide))
                            arrayList2.Add((object)new BranchingComboBoxItem()
                            {
                                Type = ShapeBranchingType.Slide,
                                Slide = slide,
                                Index = num
                            });
                        ++num;
                    }
                    if (arrayList2.Count > 0)
                        finalItems.AddRange((ICollection)arrayList2);
                }
            }
            if (Zaldaren.Design.ProjectFile.ProjectRules.SupportsQuestionBankSlideQuizTrigger)
            {
                // Question banks are handled like scenes: each gets a Scene header item, and its
                // slides follow with numbers that continue from where the scenes stopped.
                foreach (Zaldaren.Design.IScene questionBank in (IEnumerable<Zaldaren.Design.IScene>)project.QuizManager.QuestionBanks)
                {
                    finalItems.Add((object)new BranchingComboBoxItem()
                    {
                        Type = ShapeBranchingType.Scene,
                        Scene = questionBank
                    });
                    ArrayList arrayList2 = new ArrayList();
                    foreach (Zaldaren.Design.ISlide slide in (IEnumerable<Zaldaren.Design.ISlide>)questionBank.Slides)
                    {
                        if (!arrayList1.Contains((object)slide))
                            arrayList2.Add((object)new BranchingComboBoxItem()
                            {
                                Type = ShapeBranchingType.Slide,
                                Slide = slide,
                                Index = num
                            });
                        ++num;
                    }
                    if (arrayList2.Count > 0)
                        finalItems.AddRange((ICollection)arrayList2);
                }
            }
            // Replaces the items in one call from the finished list, in the order built above.
            this.SetItemsCore((IList)finalItems);
        }
    }
}
