using NetTopologySuite.IO;
using System;
using System.Buffers.Binary;

namespace VelraTro.DataAccess.MySql
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// Reads a value as MySQL stores a geometry column: a 4-byte little-endian SRID, then WKB.
        /// </summary>
        public static T ToGeometry<T>(this byte[] bytes) where T : Geometry
        {
            var geometry = new WKBReader().Read(bytes.AsSpan(4).ToArray());
            geometry.SRID = BinaryPrimitives.ReadInt32LittleEndian(bytes);
            return geometry as T;
        }

        public static bool Any(this Geometry geometry) => !geometry.IsEmpty;
    }
}
