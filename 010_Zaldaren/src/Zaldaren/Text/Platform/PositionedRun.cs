/*
 * Pairs a run with its offset from the line origin; both are fixed at construction.
 */
using System.Drawing;

namespace Zaldaren.Text.Platform
{
public class PositionedRun
{
  readonly Size locationOffset;
  readonly Run run;

  public Size LocationOffset => locationOffset;
  public Run Run => run;

  public PositionedRun(Size locationOffset, Run run)
  {
    this.locationOffset = locationOffset;
    this.run = run;
  }
}
}
