/*
 * Integration tests that run MySqlDBHelper against a live database through Execute and Query. Most
 * tests build the helper over a DataAccessContext whose stub factory returns one fixed connection
 * string. Geometry tests recreate their tables with CREATE OR REPLACE, so each run starts empty.
 * One test adds a default connection to the executable's config and removes it afterwards.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Configuration;
using System.Linq;
using VelraTro.Common;
using Xunit;

namespace VelraTro.DataAccess.MySql.Tests
{
    /// <summary>
    /// Runs against the MariaDB that setup-db.sh prepares on localhost.
    /// </summary>
    public class MySqlDBHelperTests
    {
        private const string ConnectionString = "Server=localhost;Database=velratro;User ID=velratro;Password=velratro";

        /// <summary>
        /// Reads nothing from config: the settings are named after the access value and carry the
        /// given connection string and the requested provider.
        /// </summary>
        private class Factory(string connectionString) : IConnectionFactory
        {
            public ConnectionStringSettings GetConnection(string providerName, string access) => new(access, connectionString, providerName);
        }

        private class Row<T>
        {
            public T Value { get; set; }
        }

        private static MySqlDBHelper Helper(DataAccessContext context = null) => new(NullLogger<MySqlDBHelper>.Instance,
            context ?? new DataAccessContext { Factory = new Factory(ConnectionString), Access = "velratro" }, new ServiceCollection().BuildServiceProvider());

        /// <summary>
        /// Expects exactly one row; Single throws on zero or several.
        /// </summary>
        private static T ReadValue<T>(MySqlDBHelper helper, string sql) => helper.Query<Row<T>>(sql).Single().Value;

        [Fact]
        public void Connect_UsesTheFactorySettingsAndRecordsThemOnce()
        {
            var context = new DataAccessContext { Factory = new Factory(ConnectionString), Access = "velratro" };
            var helper = Helper(context);

            // Two calls open two connections, yet the assertion below expects the settings to be
            // recorded only once.
            helper.Execute("SELECT 1");
            Assert.Equal(1, helper.Query<int>("SELECT 1").Single());
            Assert.Equal(ConnectionString, Assert.Single(context.CurrentConnectionStringSettings).ConnectionString);
        }

        [Fact]
        public void Connect_WithNullContext_UsesTheDefaultConnection()
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settings = config.ConnectionStrings.ConnectionStrings;
            void Save() { config.Save(); ConfigurationManager.RefreshSection("connectionStrings"); }
            // RefreshSection drops the cached section; without it ConfigurationManager would not
            // see the saved entry.
            settings.Add(new("defaultConnection", ConnectionString));
            Save();
            // Removing the entry in finally keeps a default from reaching the blank-settings test,
            // which needs none to exist.
            try { Assert.Equal(1, new MySqlDBHelper(NullLogger<MySqlDBHelper>.Instance, null, new ServiceCollection().BuildServiceProvider()).Query<int>("SELECT 1").Single()); }
            finally { settings.Remove("defaultConnection"); Save(); }
        }

        /// <summary>
        /// A blank connection string and no defaultConnection entry leave nothing to connect with.
        /// </summary>
        [Fact]
        public void Connect_WithBlankFactorySettingsAndNoDefault_Throws() =>
            Assert.Throws<ConnectionException>(() => Helper(new DataAccessContext { Factory = new Factory(" ") }).Execute("SELECT 1"));

        [Fact]
        public void Point_WrittenThroughAParameter_ReadsBack()
        {
            var helper = Helper();
            helper.Execute("CREATE OR REPLACE TABLE point_test (value GEOMETRY)");
            helper.Execute("INSERT INTO point_test VALUES (@Value)", new Row<Point> { Value = new Point(1.5, 2.5) });

            var point = ReadValue<Point>(helper, "SELECT value AS Value FROM point_test");
            Assert.Equal((1.5, 2.5), (point.X, point.Y));
        }

        /// <summary>
        /// Bytes that are not a geometry are expected to read as null rather than throw.
        /// </summary>
        [Fact]
        public void Point_FromBytesThatAreNoGeometry_IsNull() =>
            Assert.Null(ReadValue<Point>(Helper(), "SELECT CAST('no geometry here' AS BINARY) AS Value"));

        [Fact]
        public void LineString_ReadsFromTheColumnAndEmptyIsWrittenAsNull() => AssertReadAndEmptyAsNull("LINESTRING (0 0, 1 1, 2 0)", LineString.Empty);

        [Fact]
        public void Polygon_ReadsFromTheColumnAndEmptyIsWrittenAsNull() => AssertReadAndEmptyAsNull("POLYGON ((0 0, 4 0, 4 4, 0 4, 0 0))", Polygon.Empty);

        /// <summary>
        /// The table name comes from the type, so LineString gives LineString_test. After the
        /// DELETE, the only row holds the empty geometry, so a NULL count of 1 shows that empty was
        /// stored as NULL.
        /// </summary>
        private static void AssertReadAndEmptyAsNull<T>(string wkt, T empty) where T : Geometry
        {
            var helper = Helper();
            var table = typeof(T).Name + "_test";
            helper.Execute($"CREATE OR REPLACE TABLE {table} (value GEOMETRY)");
            helper.Execute($"INSERT INTO {table} VALUES (ST_GeomFromText(@wkt, 4326))", new { wkt });
            var geometry = ReadValue<T>(helper, $"SELECT value AS Value FROM {table}");
            Assert.Equal((wkt, 4326), (geometry.AsText(), geometry.SRID));

            helper.Execute($"DELETE FROM {table}");
            helper.Execute($"INSERT INTO {table} VALUES (@Value)", new Row<T> { Value = empty });
            Assert.Equal(1, helper.Query<int>($"SELECT COUNT(*) FROM {table} WHERE value IS NULL").Single());
        }

        [Fact]
        public void String_ReadsGuidAndIntColumns()
        {
            var helper = Helper();
            var code = Guid.NewGuid();
            // CHAR(36) fits a Guid's 36-character text form; both columns are expected to read as
            // strings.
            helper.Execute("CREATE OR REPLACE TABLE string_test (code CHAR(36), number INT)");
            helper.Execute("INSERT INTO string_test VALUES (@code, 42)", new { code });

            Assert.Equal(code.ToString(), ReadValue<string>(helper, "SELECT code AS Value FROM string_test"));
            Assert.Equal("42", ReadValue<string>(helper, "SELECT number AS Value FROM string_test"));
        }
    }
}
