namespace Zaldaren.DataModel
{
    public static class ModelWriterExtensions
    {
        /// <summary>
        /// True when the writer writes a file (its context carries the File state); false for no
        /// writer, no context, the clipboard or a theme.
        /// </summary>
        public static bool IsWritingToFile(this Zaldaren.Package.IModelWriter writer) =>
            writer?.Context != null && (writer.Context.State & Zaldaren.Package.ModelWriterContextState.File) == Zaldaren.Package.ModelWriterContextState.File;
    }
}
