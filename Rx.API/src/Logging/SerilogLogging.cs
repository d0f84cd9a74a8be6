/*
 * Logs an exception at error level through Serilog's global logger, naming the failing class and
 * method.
 */
using System;
using Serilog;

namespace Rx.API.Logging
{
    public static class SerilogLogging
    {
        public static void LogException(string className, string methodName, Exception exception)
        {
            Log.Error(exception, "{ClassName}.{MethodName} failed", className, methodName);
        }
    }
}
