/*
 * Holds the factory, access name and connection settings recorded per use.
 */
using System.Collections.Generic;
using System.Configuration;

namespace VelraTro.DataAccess
{
    public class DataAccessContext : IDataAccessContext
    {
        public IConnectionFactory Factory { get; set; }

        public string Access { get; set; }

        /// <summary>
        /// Starts empty and is never replaced; only its contents change.
        /// </summary>
        public IList<ConnectionStringSettings> CurrentConnectionStringSettings { get; } = new List<ConnectionStringSettings>();
    }
}
