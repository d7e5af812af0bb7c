/*
 * Lists the database kinds a helper can be marked with.
 */
namespace VelraTro.DataAccess
{
    public enum DatabaseType
    {
        MySql
    }
}
