/*
 * Lists the SQL dialects a Dapper helper can be built for.
 */
namespace VelraTro.DataAccess.Dapper
{
    public enum Dialect
    {
        MySQL
    }
}
