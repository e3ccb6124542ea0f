namespace Zaldaren.Analytics
{
    /// <summary>
    /// Release number is an integer that grows with each framework release, so compare it with
    /// greater-or-equal rather than equality.
    /// </summary>
    internal interface IFrameworkVersion
    {
        /// <summary>
        /// Gets the .NET Framework release number.
        /// https://learn.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed#minimum-version
        /// </summary>
        int ReleaseNumber { get; }
    }

}
