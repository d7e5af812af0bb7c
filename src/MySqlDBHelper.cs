/*
 * MySQL flavour of BaseDBHelper: it picks a connection string, records it on the data-access
 * context, registers Dapper handlers for strings and spatial types, and returns a new
 * MySqlConnection.
 */
using Dapper;
using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MySql.Data.MySqlClient;
using VelraTro.Common;
using VelraTro.DataAccess.Dapper;
using System;
using System.Data;
using System.Linq;

namespace VelraTro.DataAccess.MySql
{
    [Database(DatabaseType.MySql)]
    public class MySqlDBHelper : BaseDBHelper
    {
        private const string providerName = "MySql.Data.MySqlClient";

        private readonly ILogger _logger;
        /// <summary>
        /// Null when no CapTransactionBase service is registered.
        /// </summary>
        private readonly ICapTransaction _capTransaction;
        /// <summary>
        /// Holds the connection from the latest CreateConnection call; each call replaces it.
        /// </summary>
        private IDbConnection _connection;

        public MySqlDBHelper(ILogger<MySqlDBHelper> logger, IDataAccessContext context, IServiceProvider serviceProvider) : base(logger, context, Dialect.MySQL, serviceProvider)
        {
            _logger = logger;
            _capTransaction = serviceProvider.GetService<CapTransactionBase>();
        }

        protected override IDbConnection CreateConnection()
        {
            var connectionSettings = default(System.Configuration.ConnectionStringSettings);
            // Lookup order: the context factory keyed by providerName and Context.Access, then the
            // defaultConnection setting, otherwise a ConnectionException; a blank connection
            // string counts as missing.
            if (Context != null && Context.Factory != null) connectionSettings = Context.Factory.GetConnection(providerName, Context.Access);
            if (connectionSettings == null || string.IsNullOrWhiteSpace(connectionSettings.ConnectionString)) connectionSettings = ConfigHelper.GetConnection("defaultConnection");
            if (connectionSettings == null || string.IsNullOrWhiteSpace(connectionSettings.ConnectionString)) throw new ConnectionException("未设置 SQL Server 数据库连接字符串");
            // Adds the settings to the context list only if no entry already matches both name and
            // provider name, ignoring case.
            if (this.Context != null && !this.Context.CurrentConnectionStringSettings.Any(cs => cs.Name.Equals(connectionSettings.Name, StringComparison.OrdinalIgnoreCase) && cs.ProviderName.Equals(connectionSettings.ProviderName, StringComparison.OrdinalIgnoreCase))) this.Context.CurrentConnectionStringSettings.Add(connectionSettings);

            // 注册 Dapper 数据类型处理器
            global::Dapper.SqlMapper.AddTypeHandler(typeof(string), new StringGuidHandler());
            // Dapper handlers are process-wide and are re-registered on every call, each replacing
            // the previous handler for its type.
            global::Dapper.SqlMapper.AddTypeHandler(new PolygonHandler());
            global::Dapper.SqlMapper.AddTypeHandler(new LineStringHandler());
            global::Dapper.SqlMapper.AddTypeHandler(new PointHandler());

            _connection = new MySqlConnection(connectionSettings.ConnectionString);
            return _connection;
        }
    }
}
