/*
 * Renames a motion path, adding a rule to the base empty-name check: the new name must not match
 * another motion path on the same owning shape, and a clash shows a warning and rejects the name.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    public sealed class RenameMotionPathCommand : RenameCommand
    {
        protected override bool NameValidator(string schemeName)
        {
            if (base.NameValidator(schemeName))
            {
                var mp = ProjectProvider.CurrentSlideBase.SelectedShapes[0] as IMotionPath;
                if (mp != null)
                {
                    var shape = mp.Shape;
                    if (shape != null)
                    {
                        foreach (var shapeMlp in shape.Animations.MotionPaths)
                        {
                            // ReferenceEquals skips the path being renamed, so keeping its current
                            // name passes; the name comparison is case-sensitive.
                            if (!ReferenceEquals(shapeMlp, mp) && shapeMlp.Name == schemeName)
                            {
                                MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ShapeAlreadyHasAMotionPath, schemeName));
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

    }
}
