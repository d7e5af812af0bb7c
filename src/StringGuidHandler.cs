/*
 * Maps all string parameters and columns: parameters get the string unchanged, columns are read
 * through ToString.
 */
using Dapper;
using System.Data;

namespace VelraTro.DataAccess.MySql
{
    public class StringGuidHandler : SqlMapper.TypeHandler<string>
    {
        public override void SetValue(IDbDataParameter parameter, string value) => parameter.Value = value;

        public override string Parse(object value) => value.ToString();
    }
}
