using System;
using System.IO;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The settings an administrator imposes on the computer, read from Policy.xml in the
    /// program's folder under the user's config folder; without that file no setting is imposed.
    /// </summary>
    public static class PolicyManager
    {
        public static string PolicyFileName => Path.Combine(FileManager.ApplicationDataDirectory, "Policy.xml");

        public static Policy Policy
        {
            get
            {
                if (!File.Exists(PolicyFileName))
                {
                    return new Policy();
                }

                using (FileStream stream = File.OpenRead(PolicyFileName))
                {
                    return (Policy)new XmlSerializer(typeof(Policy)).Deserialize(stream);
                }
            }
        }
    }
}
