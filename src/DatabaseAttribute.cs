using System;

namespace VelraTro.DataAccess
{
    /// <summary>
    /// Marks a helper with the database it serves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DatabaseAttribute : Attribute
    {
        public DatabaseAttribute(DatabaseType databaseType)
        {
        }
    }
}
