/*
 * Busy-loops the calling thread forever by cycling through three CPU-burning phases of 1500 ms
 * each. OnExecute never returns, so the UI stops responding until the process is ended. The three
 * phase methods are identical, and each one calls Burn.
 */
using System;
using System.Diagnostics;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Hangs the UI thread indefinitely (livelock); the process must be ended externally.
/// </summary>
public class RibbonSpinUiThreadCommand : BaseCommand
{
    /// <summary>Time spent in each phase before moving on to the next.</summary>
    private const int PhaseMilliseconds = 1500;

    protected RibbonSpinUiThreadCommand()
    {
        // With ProjectEvent.None, no project event is listed for this command.
        Events = ProjectEvent.None;
    }

    public override string Text => "Spin the UI thread";

    public override string? ToolTipTitle => "Spin the UI thread|Livelocks Storyline. You will have to end the process.";

    protected override void OnExecute(params object?[] values)
    {
        long iteration = 0;

        while (true)
        {
            // The loop counter chooses the phase: for example, iteration 4 gives 4 % 3 = 1, which
            // runs the second phase.
            switch (iteration % 3)
            {
                case 0:
                    BurnInFirstPhase();
                    break;
                case 1:
                    BurnInSecondPhase();
                    break;
                default:
                    BurnInThirdPhase();
                    break;
            }

            iteration++;
        }
    }

    private static void BurnInFirstPhase()
    {
        Burn();
    }

    private static void BurnInSecondPhase()
    {
        Burn();
    }

    private static void BurnInThirdPhase()
    {
        Burn();
    }

    private static void Burn()
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        double accumulator = 0;
        // The loop keeps polling the stopwatch until 1500 ms have passed, doing cheap arithmetic
        // on each pass.
        while (stopwatch.ElapsedMilliseconds < PhaseMilliseconds)
        {
            accumulator += stopwatch.ElapsedTicks % 7;
        }
        // The accumulator is handed to GC.KeepAlive so the value computed in the loop is actually
        // used.
        GC.KeepAlive(accumulator);
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
