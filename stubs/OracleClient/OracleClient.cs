// Stand-in for Oracle's client (System.Data.OracleClient): no Oracle server or OCI library can be had here,
// so these classes hand the work on to PostgreSQL through the NuGet package Npgsql.
// Only the members that src/ calls are here.
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection
    {
        internal readonly NpgsqlConnection Inner;

        // Reads "data source" (EZConnect: host[:port]/service), "user id" and "password".
        public OracleConnection(string connectionString)
        {
            var oracle = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var postgres = new NpgsqlConnectionStringBuilder
            {
                Username = (string)oracle["user id"],
                Password = (string)oracle["password"]
            };
            string address = (string)oracle["data source"];
            int slash = address.IndexOf('/');
            if (slash >= 0)
            {
                postgres.Database = address.Substring(slash + 1);
                address = address.Substring(0, slash);
            }
            int colon = address.IndexOf(':');
            if (colon >= 0)
            {
                postgres.Port = int.Parse(address.Substring(colon + 1));
                address = address.Substring(0, colon);
            }
            postgres.Host = address;
            Inner = new NpgsqlConnection(postgres.ConnectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    public sealed class OracleCommand
    {
        internal readonly NpgsqlCommand Inner = new NpgsqlCommand();
        private OracleConnection _connection;

        public OracleCommand()
        {
            Parameters = new OracleParameterCollection(Inner.Parameters);
        }

        public string CommandText
        {
            set { Inner.CommandText = value; }
        }

        // Npgsql's default is Text, as Oracle's is.
        public CommandType CommandType
        {
            set { Inner.CommandType = value; }
        }

        public OracleConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                Inner.Connection = value.Inner;
            }
        }

        public OracleParameterCollection Parameters { get; }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }
    }

    public sealed class OracleParameter
    {
        // Untyped, so that the server casts the string values as Oracle does ("10" against an integer column).
        internal readonly NpgsqlParameter Inner = new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown };

        // Npgsql reads Oracle's ":NAME" placeholders as they are.
        public string ParameterName
        {
            set { Inner.ParameterName = value; }
        }

        public object Value
        {
            set { Inner.Value = value; }
        }
    }

    public sealed class OracleParameterCollection
    {
        private readonly NpgsqlParameterCollection _inner;

        internal OracleParameterCollection(NpgsqlParameterCollection inner)
        {
            _inner = inner;
        }

        public void Add(OracleParameter value)
        {
            _inner.Add(value.Inner);
        }
    }

    public sealed class OracleDataAdapter
    {
        private readonly NpgsqlDataAdapter _inner;

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            _inner = new NpgsqlDataAdapter(selectCommand.Inner);
        }

        public int Fill(DataSet dataSet)
        {
            return _inner.Fill(dataSet);
        }
    }
}
