/*
 * Base for keyword formatting commands: executing passes the subclass's keyword to the editor's
 * FormatTextAsync and resumes on the captured context.
 */
#nullable enable

using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public abstract class RibbonThreeSixtyDegreeMediaFontFormatCommand:RibbonThreeSixtyDegreeMediaFontCommand{
    protected abstract string FormatCommand{get;}

    protected override async Task OnExecuteAsync(params object[] values){
        await Editor.FormatTextAsync(FormatCommand).ConfigureAwait(true);
    }
}
