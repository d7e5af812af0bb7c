using Dapper;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;

namespace VelraTro.DataAccess.Dapper
{
    /// <summary>
    /// Base of the layer's Dapper helpers: each call runs on a connection from CreateConnection
    /// and disposes it.
    /// </summary>
    public abstract class BaseDBHelper
    {
        protected IDataAccessContext Context { get; }

        protected BaseDBHelper(ILogger logger, IDataAccessContext context, Dialect dialect, IServiceProvider serviceProvider)
        {
            Context = context;
        }

        protected abstract IDbConnection CreateConnection();

        public int Execute(string sql, object param = null)
        {
            using (var connection = CreateConnection()) return connection.Execute(sql, param);
        }

        public IEnumerable<T> Query<T>(string sql, object param = null)
        {
            using (var connection = CreateConnection()) return connection.Query<T>(sql, param);
        }
    }
}
