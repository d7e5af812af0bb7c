using System.Configuration;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Gives the connection settings for a provider and an access name; the caller hands it in.
    /// </summary>
    public interface IConnectionFactory
    {
        ConnectionStringSettings GetConnection(string providerName, string access);
    }
}
