/*
 * Reports the entry assembly's name and version, the current user name, and a file version fixed
 * at construction.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    public sealed class EnvironmentOperations : IEnvironmentOperations
    {
        private const int MajorFileVersion = 3;
        private const int MinorFileVersion = 0;
        private const int FileRevision = 4;

        private readonly Version fileVersion;

        /// <summary>
        /// The default file version is 3.0.4.0.
        /// </summary>
        public EnvironmentOperations()
            : this(new Version(MajorFileVersion, MinorFileVersion, FileRevision, 0))
        {
        }

        /// <summary>
        /// Uses the two-part Version constructor, so an argument of 2 gives version 2.0 with Build
        /// and Revision left at -1, unlike the four-part default.
        /// </summary>
        public EnvironmentOperations(int majorFileVersion)
            : this(new Version(majorFileVersion, MinorFileVersion))
        {
        }

        private EnvironmentOperations(Version fileVersion)
        {
            this.fileVersion = fileVersion;
        }

        /// <summary>
        /// Both assembly properties are read again on every access rather than cached.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return AssemblyEx.GetEntryAssembly().GetName().Name;
            }
        }

        public Version AssemblyVersion
        {
            get
            {
                return AssemblyEx.GetEntryAssemblyVersion();
            }
        }

        public string UserName
        {
            get
            {
                return Environment.UserName;
            }
        }

        public Version FileVersion
        {
            get { return this.fileVersion; }
        }
    }
}
