/*
 * Dapper type handler mapping LineString objects to MySQL GEOMETRY values: reads decode a byte
 * array through ToGeometry, writes send the AsBinary bytes.
 */
using Dapper;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Linq;

namespace VelraTro.DataAccess.MySql
{
    public class LineStringHandler : SqlMapper.TypeHandler<LineString>
    {
        public override LineString Parse(object value)
        {
            try
            {
                // Non-byte or empty input yields null; a ParseException is only logged to debug
                // output and also gives null.
                return value is byte[] bytes && bytes.Length > 0 ? bytes.ToGeometry<LineString>() : default;
            }
            catch (NetTopologySuite.IO.ParseException ex)
            {
                System.Diagnostics.Debug.WriteLine($"WKB解析失败: {ex.Message}");
            }

            return null;
        }

        public override void SetValue(IDbDataParameter parameter, LineString value)
        {
            // Null or empty lines become SQL NULL.
            if (value?.Any() == true) parameter.Value = value.AsBinary();
            else parameter.Value = DBNull.Value;

            if (parameter is MySqlParameter sqlParameter)
                sqlParameter.MySqlDbType = MySqlDbType.Geometry; // GEOMETRY = 255
            else
                parameter.DbType = DbType.Binary;
        }
    }
}
