using System.Collections.Generic;
using System.Configuration;

namespace VelraTro.DataAccess
{
    public interface IDataAccessContext
    {
        IConnectionFactory Factory { get; }

        string Access { get; }

        /// <summary>
        /// The connection settings used so far, each once.
        /// </summary>
        IList<ConnectionStringSettings> CurrentConnectionStringSettings { get; }
    }
}
