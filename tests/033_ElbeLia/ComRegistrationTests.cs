using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;
using Zaldaren.Configuration;
using ElbeLia.Runtime.Remoting;

namespace Zaldaren.Tests.AuthoringProgram
{
    /// <summary>
    /// /register and /unregister: RegistrationServices writes (and removes) the automation class's
    /// in-process keys and calls the class's register functions, which Mono's RegistrationServices
    /// does not (NotImplementedException): they are called here as it calls them, with the class.
    /// </summary>
    public sealed class ComRegistrationTests
    {
        [Fact]
        public void Register_makes_the_automation_class_a_local_server_that_starts_the_program_automated_and_unregister_removes_it()
        {
            AssemblyEx.SetEntryAssembly(typeof(ComRegistrationTests).Assembly);
            var classKeyName = @"CLSID\" + typeof(Automation).GUID.ToString("B");
            try
            {
                using (var inproc = Registry.ClassesRoot.CreateSubKey(classKeyName + @"\InprocServer32"))
                {
                    inproc.SetValue(null, "mscoree.dll");
                }

                Call<ComRegisterFunctionAttribute>();

                using (var classKey = Registry.ClassesRoot.OpenSubKey(classKeyName))
                using (var localServer = classKey.OpenSubKey("LocalServer32"))
                {
                    Assert.Null(classKey.OpenSubKey("InprocServer32"));
                    Assert.Equal("\"" + AssemblyEx.GetEntryAssembly().Location + "\" /a:", localServer.GetValue(null));
                }

                Call<ComUnregisterFunctionAttribute>();

                using (var classKey = Registry.ClassesRoot.OpenSubKey(classKeyName))
                {
                    Assert.Null(classKey.OpenSubKey("LocalServer32"));
                }
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(classKeyName, false);
            }
        }

        private static void Call<TAttribute>() where TAttribute : Attribute =>
            typeof(Automation).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(method => method.IsDefined(typeof(TAttribute), false))
                .Invoke(null, new object[] { typeof(Automation) });
    }
}
