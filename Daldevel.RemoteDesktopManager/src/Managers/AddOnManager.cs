using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Add-ons are assemblies in the AddOns folder of the user's config folder. Each kind of
    /// session they bring (an ISessionAddOn with a constructor that takes nothing) is registered
    /// with the connection types.
    /// </summary>
    public static class AddOnManager
    {
        public static string AddOnDirectory => Path.Combine(FileManager.ApplicationDataDirectory, "AddOns");

        /// <summary>
        /// An assembly that cannot be loaded is left out; the others still load.
        /// </summary>
        public static void Load()
        {
            if (!Directory.Exists(AddOnDirectory))
            {
                return;
            }

            foreach (var fileName in Directory.GetFiles(AddOnDirectory, "*.dll"))
            {
                try
                {
                    var addOnTypes = Assembly.LoadFrom(fileName).GetTypes()
                        .Where(t => typeof(ISessionAddOn).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);

                    foreach (var addOnType in addOnTypes)
                    {
                        ConnectionTypeManager.RegisterAddOn((ISessionAddOn)Activator.CreateInstance(addOnType), true);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.LogDebug(ex);
                }
            }
        }
    }
}
