/*
 * Lists editor names as string constants, each value equal to its member name. Because they are
 * consts, their values are compiled into the assemblies that use them, so a changed value reaches
 * those assemblies only after they are rebuilt.
 */
namespace ElbeLia.Agent;

public static class AuthoringAgentEditorNames
{
    public const string Timeline = "Timeline";

    public const string PublishWeb = "PublishWeb";

    public const string FormatShape = "FormatShape";

    public const string Preview = "Preview";

    public const string SlideLayers = "SlideLayers";

    public const string ContextMenu = "ContextMenu";

    public const string Guides = "Guides";

    public const string ShapeStates = "ShapeStates";

    public const string Triggers = "Triggers";

    public const string TriggerWizard = "TriggerWizard";

    public const string Gallery = "Gallery";
}
