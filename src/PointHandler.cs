/*
 * Dapper type handler mapping Point objects to MySQL GEOMETRY values, decoding byte arrays with
 * ToGeometry on read and sending AsBinary bytes on write.
 */
using Dapper;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace VelraTro.DataAccess.MySql
{
    public class PointHandler : SqlMapper.TypeHandler<Point>
    {
        public override Point Parse(object value)
        {
            try
            {
                // Null for non-byte or empty input, or when a ParseException occurs, which is only
                // logged to debug output.
                return value is byte[] bytes && bytes.Length > 0 ? bytes.ToGeometry<Point>() : default;
            }
            catch (NetTopologySuite.IO.ParseException ex)
            {
                System.Diagnostics.Debug.WriteLine($"WKB解析失败: {ex.Message}");
            }

            return null;
        }

        public override void SetValue(IDbDataParameter parameter, Point value)
        {
            // Only null maps to SQL NULL here.
            if (value != null) parameter.Value = value.AsBinary();
            else parameter.Value = DBNull.Value;

            if (parameter is MySqlParameter sqlParameter)
                sqlParameter.MySqlDbType = MySqlDbType.Geometry; // GEOMETRY = 255
            else
                parameter.DbType = DbType.Binary;
        }
    }
}
