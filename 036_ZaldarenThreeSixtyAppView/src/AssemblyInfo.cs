using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: ComVisible(false)]
[assembly: CLSCompliant(false)]

[assembly: AssemblyCompany("Zaldaren Global, Inc.")]
[assembly: AssemblyProduct("Zaldaren 360")]
[assembly: AssemblyCopyright("Copyright © 1996-2026 Zaldaren Global, Inc.")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyDescription("Zaldaren 360 App")]
[assembly: AssemblyFileVersion("1.131.39495")]
[assembly: AssemblyInformationalVersion("1.131-master")]

[assembly: AssemblyMetadata("release-channel", "master")]
[assembly: AssemblyMetadata("delivery.id", "Zaldaren.ThreeSixty.App.75087")]
[assembly: AssemblyMetadata("build-configuration", "Release")]
[assembly: AssemblyMetadata("build-platform", "ARM64")]
[assembly: AssemblyMetadata("build-origin", "GitLab")]
[assembly: AssemblyMetadata("source-branch", "master")]
[assembly: AssemblyMetadata("repository-url", "https://git.example/vendor/desktop-app.git")]
[assembly: AssemblyMetadata("section", "Windows/Zaldaren.ThreeSixty.App.View/Zaldaren.ThreeSixty.App.View.csproj")]
