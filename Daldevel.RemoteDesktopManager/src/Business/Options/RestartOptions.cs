/*
 * Captures the data source location from the global options when constructed. It serializes to a
 * string through SerializationManager, and unknown XML elements are kept in UnknownProperties.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    [Serializable]
    public class RestartOptions
    {
        public RestartOptions()
        {
            this.DataSourceLocation = OptionManager.Options.DataSourceLocation;
        }

        /// <summary>
        /// Each read builds a new snapshot from the options at that moment.
        /// </summary>
        public static RestartOptions Current => new RestartOptions();

        public DataSourceLocation DataSourceLocation { get; set; }

        [XmlAnyElement]
        public XmlElement[] UnknownProperties { get; set; }

        public override string ToString()
        {
            return SerializationManager.SaveObjectToString(this);
        }
    }
}
