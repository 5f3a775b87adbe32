using System;
using System.Reflection;

namespace MELVANIA
{
    /// <summary>
    /// Contains methods for determining the current version of the program in a standardized manner.
    /// </summary>
    public class Version
    {
        private const Int32 _major = 3;
        private const Int32 _minor = 0;
        private const Int32 _build = 70;

        /// <summary>
        /// Gets the program version as a string. The revision is taken
        /// from the version of the executing assembly.
        /// </summary>
        /// <returns>The version number.</returns>
        public static string GetVersion()
        {
            string realRevisionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.')[3];
            string version = string.Format("{0}.{1}.{2}.{3}", _major.ToString(), _minor.ToString(), _build.ToString(), realRevisionNumber);
            return version;
        }
    }
}
