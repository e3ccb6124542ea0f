/*
 * Provides the default new-blank-slide tile, which appends an empty slide to the current scene
 * inside a named undo group and never produces a scene.
 */
using Zaldaren.Design;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public class BlankSlideGalleryButton : SlideListGalleryBaseButton
{
    public BlankSlideGalleryButton(SlideListPopup popup)
    {
        this.popup = popup;
    }

    /// <summary>
    /// The getter returns the resource text until a value is set through the setter.
    /// </summary>
    public override string Text {
        get { return base.Text ?? Properties.Resources.NewBlankSlide;}
        set { base.Text = value; }
    }

    public virtual string HistoryText
    {
        get { return Properties.Resources.SlideFromTemplate; }
    }

    /// <summary>
    /// The slide is created while the undo group is open. The group closes as the using block
    /// exits, after the new slide has been obtained for the return.
    /// </summary>
    public override ISlide CreateSlide()
    {
        using(ProjectProvider.Current.UndoManager.BeginUndoGrouping(HistoryText))
        {
            return ProjectProvider.CurrentScene.Slides.New();
        }
    }

    public override IScene CreateScene()
    {
        return null;
    }
}
