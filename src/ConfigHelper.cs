using System.Configuration;

namespace VelraTro.Common
{
    public static class ConfigHelper
    {
        /// <summary>
        /// The named entry of the app's connectionStrings, or null when there is none.
        /// </summary>
        public static ConnectionStringSettings GetConnection(string name) => ConfigurationManager.ConnectionStrings[name];
    }
}
