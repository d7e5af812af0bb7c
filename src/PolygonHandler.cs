/*
 * Dapper type handler mapping Polygon objects to MySQL GEOMETRY values, decoding byte arrays with
 * ToGeometry on read and sending AsBinary bytes on write.
 */
using Dapper;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Linq;

namespace VelraTro.DataAccess.MySql
{
    public class PolygonHandler : SqlMapper.TypeHandler<Polygon>
    {
        public override Polygon Parse(object value)
        {
            try
            {
                // Non-byte or empty input returns null; a ParseException is logged to debug output
                // and also returns null.
                return value is byte[] bytes && bytes.Length > 0 ? bytes.ToGeometry<Polygon>() : default;
            }
            catch (NetTopologySuite.IO.ParseException ex)
            {
                System.Diagnostics.Debug.WriteLine($"WKB解析失败: {ex.Message}");
            }

            return null;
        }

        public override void SetValue(IDbDataParameter parameter, Polygon value)
        {
            if (value?.Any() == true) parameter.Value = value.AsBinary();
            else parameter.Value = DBNull.Value;

            // Non-MySQL parameters fall back to plain binary typing.
            if (parameter is MySqlParameter sqlParameter)
                sqlParameter.MySqlDbType = MySqlDbType.Geometry; // GEOMETRY = 255
            else
                parameter.DbType = DbType.Binary;
        }
    }
}
