/*
 * Reports the installed player's version string by creating the Flash COM object from its ProgID
 * and calling GetVariable("$version") late-bound. If no player is installed or any step fails, the
 * result is an empty string.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public class FlashVersionProvider : IFlashVersionProvider
    {
        public string FlashVersion
        {
            get
            {
                string strVersion = string.Empty;
                try
                {
                    if (Flash.IsInstalled)
                    {
                        Type type = Type.GetTypeFromProgID("ShockwaveFlash.ShockwaveFlash");
                        if (type != null)
                        {
                            object flash = Activator.CreateInstance(type);

                            // InvokeMember is used because the object is only known as a COM type
                            // at run time.
                            strVersion = flash.GetType().InvokeMember("GetVariable",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null, flash, new object[] { "$version" }).ToString();
                        }
                    }
                }
                catch
                {
                    strVersion = string.Empty;
                }
                return strVersion;
            }
        }
    }
}
