/*
 * Represents a whole scene in a slide-list popup. It offers the scene itself rather than a slide,
 * shows no image, and labels itself with the scene's name.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using Gallery = Zaldaren.Ribbon.Items.Containers.Gallery;

namespace ElbeLia.Storyboard;

public sealed class QuizSceneGalleryButton : SlideListGalleryBaseButton
{
    private readonly string sceneName;

    public QuizSceneGalleryButton(SlideListPopup popup, IScene scene)
    {
        this.popup = popup;
        // The name is copied once here, so the label does not follow later renames of the scene.
        sceneName = scene.Name;
        Image = null;
        Scene = scene;
    }

    public override string Text
    {
        get { return sceneName; }
    }

    public override ISlide CreateSlide()
    {
        return null;
    }

    public override IScene CreateScene()
    {
        return Scene;
    }

    private IScene Scene { get; set; }
}
