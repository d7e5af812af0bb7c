/*
 * Ensures a places table exists, inserts one row per argument with a fresh GUID code and a parsed
 * point, then reads all rows back and prints them.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using NetTopologySuite.Geometries;
using System;
using System.Globalization;

namespace VelraTro.DataAccess.MySql.Example
{
    public class Place
    {
        public string Code { get; set; }
        public Point Location { get; set; }
    }

    /// <summary>
    /// Stores each "x y" argument as a point, then prints every stored place. The connection
    /// comes from defaultConnection in App.config, since the context has no factory.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var helper = new MySqlDBHelper(NullLogger<MySqlDBHelper>.Instance, new DataAccessContext(), new ServiceCollection().BuildServiceProvider());
            helper.Execute("CREATE TABLE IF NOT EXISTS places (code CHAR(36) NOT NULL, location GEOMETRY NOT NULL)");

            foreach (var arg in args)
            {
                // An argument such as "1.5 2" splits into ["1.5", "2"] and becomes Point(1.5, 2);
                // the invariant culture keeps the dot as decimal separator, and fewer than two
                // parts throw.
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var location = new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
                helper.Execute("INSERT INTO places (code, location) VALUES (@Code, @Location)", new Place { Code = Guid.NewGuid().ToString(), Location = location });
            }

            // The column aliases match Place's property names so Dapper can fill each object.
            foreach (var place in helper.Query<Place>("SELECT code AS Code, location AS Location FROM places"))
                Console.WriteLine($"{place.Code} {place.Location}");
        }
    }
}
