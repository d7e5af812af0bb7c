/*
 * Exception type for failures to set up a database connection.
 */
using System;

namespace VelraTro.Common
{
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message)
        {
        }
    }
}
