using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// The messages of the changes a synchronizer result made, one a line.
    /// </summary>
    public class SyncConnectionLog
    {
        private readonly List<string> messages = new List<string>();

        public string Message => string.Join(Environment.NewLine, messages);

        public void AddMessage(string message)
        {
            messages.Add(message);
        }
    }
}
