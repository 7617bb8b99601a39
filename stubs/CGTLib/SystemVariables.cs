// Stand-in for CGTLib's SystemVariables, which no package registry serves: reads the environment
// variables the program is configured by.
using System;

namespace CGTLib
{
    /// <summary>
    /// The environment variables the program reads.
    /// </summary>
    public static class SystemVariables
    {
        public enum SystemVariable
        {
            ALVONIX_LOCALE,
            VERICUT
        }

        /// <summary>
        /// Returns the environment variable of the given name, or "" when it is not set.
        /// </summary>
        public static string GetSystemProperty(SystemVariable variable)
        {
            return Environment.GetEnvironmentVariable(variable.ToString()) ?? "";
        }
    }
}
