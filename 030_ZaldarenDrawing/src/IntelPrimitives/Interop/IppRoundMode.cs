namespace Zaldaren.Drawing.IntelPrimitives.Interop;

/// <summary>
/// Values 0 to 2. For 2.5, truncation gives 2, nearest gives 3 and bankers gives 2; for 3.5 bankers
/// gives 4.
/// </summary>
public enum IppRoundMode
{
    ippRndZero
    , // round using truncation : round(x) = (int)x
    ippRndNear
    , // round to nearest integer: round(x) = (int)(x+0.5), if x>=0 round(x) = (int)(x-0.5), if x<0
    ippRndFinancial // bankers rounding, if the fraction is .5 then it is rounded either up or down depending on which is an even number.
}
