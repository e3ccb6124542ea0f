/*
 * Adapts the shared publish command: the story supplies project metadata, the dialog uses a fixed
 * 700 by 725 client size, and publish targets come from a factory resolved from the container.
 */
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using ElbeLia.Publish;
using Autofac;
using ElbeLia;

namespace ElbeLia.Commands;

public class PublishCommand : Zaldaren.Design.Commands.PublishCommand
{
    protected override Zaldaren.Model.IProjectMetadata ProjectMetadata => ProgramState.Story;

    protected override Size DialogClientSize => new(700, 725);

    public override Zaldaren.Design.Publish.PublishTargets CreatePublishTargets() => ContainerFactoryBase.Container.Resolve<ExPublishTargetsFactory>().Create(ProgramState.Story);

    /// <summary>
    /// Without a slide view there is nothing to commit; in form view the form controls are
    /// committed before the slide view.
    /// </summary>
    protected override void Commit()
    {
        if (SlideView is null)
        {
            return;
        }

        if (View == ElbeLia.Design.exView.FormView)
        {
            ElbeLia.Forms.FormView.FormView.Instance.CommitControls();
        }

        SlideView.Commit();
    }
}
