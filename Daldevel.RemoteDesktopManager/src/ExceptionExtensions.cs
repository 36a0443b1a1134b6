using System;

namespace Daldevel.RemoteDesktopManager
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Whether the exception, or one it wraps, is a T.
        /// </summary>
        public static bool IsException<T>(this Exception exception) where T : Exception
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is T)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
