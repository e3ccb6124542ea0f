using Autofac;

namespace ElbeLia;

/// <summary>
/// The story model's registrations (033's container registers this module): the save filter that
/// the story's scene lists and slides ask the container for whenever a story is saved, and the
/// cursors a table's layer shows over its selection edges; the result slide's properties view
/// (a new dialog each time a result slide is inserted or its properties are opened); the sound
/// shape the sound commands put on a slide (a new one each time); and the values of the story's
/// built-in reference variables (slide numbers, titles, progress), which a variable asks for when
/// it checks whether it may be edited; the paste handlers of copied table cells and of an HTML table.
/// </summary>
public sealed class StoryModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<SaveFilter>().As<ISaveFilter>().SingleInstance();
        builder.RegisterType<ElbeLia.Shapes.Controls.Tables.TableCursors>().AsSelf().SingleInstance();
        builder.RegisterType<ElbeLia.UI.Quiz.ResultSlide.ResultPropertiesDialog>().As<ElbeLia.UI.Quiz.ResultSlide.IResultSlidePropertiesView>();
        builder.RegisterType<ElbeLia.Shapes.CompositeSound>().As<Zaldaren.Design.Shapes.ICompositeSound>();
        builder.RegisterType<ElbeLia.Shapes.Controls.Tables.TablePasteHandler>().As<Zaldaren.Design.IPasteHandler>().SingleInstance();
        builder.RegisterType<ElbeLia.Shapes.Controls.Tables.HtmlTablePasteHandler>().As<Zaldaren.Design.IPasteHandler>().SingleInstance();
        builder.RegisterType<VariableProviderService>().As<Zaldaren.Design.Triggers.IVariableProviderService>().SingleInstance();
    }
}
