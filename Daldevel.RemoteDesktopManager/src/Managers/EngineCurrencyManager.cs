using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Knows the engine of the data source in use, which members given no engine work on.
    /// </summary>
    public static class EngineCurrencyManager
    {
        public static ConnectionEngine DataSourceEngine { get; set; }

        /// <summary>
        /// The engine whose entries the user interface shows: the data source's.
        /// </summary>
        public static ConnectionEngine CurrentUIEngine => DataSourceEngine;

        /// <summary>
        /// Hands back the current engine when given none. With throwWhenNone, having no engine at
        /// all is an error.
        /// </summary>
        public static void AssertNotNull(ref ConnectionEngine engine, bool throwWhenNone = false)
        {
            engine ??= DataSourceEngine;

            if (engine == null && throwWhenNone)
            {
                throw new InvalidOperationException("No data source is open.");
            }
        }
    }
}
