// SQL Server's stand-in: the System.Data.SqlClient classes that DataRepository calls, handing
// their work to PostgreSQL through Npgsql. A stored procedure runs as the PostgreSQL function of
// that name, its parameters passed by name.
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal readonly NpgsqlConnection Connection;

        public SqlConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(connectionString);
        }

        public void Open() => Connection.Open();

        public void Dispose() => Connection.Dispose();
    }

    public class SqlParameter
    {
        /// <summary>
        /// PostgreSQL takes the parameter's type from its Value, so dbType is not needed.
        /// </summary>
        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class SqlCommand : IDisposable
    {
        private readonly string _commandText;
        private readonly SqlConnection _connection;

        public SqlCommand(string commandText, SqlConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        public CommandType CommandType { get; set; }
        /// <summary>
        /// A plain list in this stub, unlike SqlCommand's SqlParameterCollection; parameters go out
        /// in list order, each name with any leading @ trimmed.
        /// </summary>
        public List<SqlParameter> Parameters { get; } = new List<SqlParameter>();

        /// <summary>
        /// "[name]" with @a, @b becomes: SELECT * FROM "name"(a => @a, b => @b).
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            var names = Parameters.Select(p => p.ParameterName.TrimStart('@')).ToList();
            var text = CommandType == CommandType.StoredProcedure
                ? "SELECT * FROM \"" + _commandText.Trim('[', ']') + "\"(" + string.Join(", ", names.Select(n => n + " => @" + n)) + ")"
                : _commandText;
            var command = new NpgsqlCommand(text, _connection.Connection);
            for (int i = 0; i < names.Count; i++)
            {
                // A null Value is sent as DBNull here, so the argument is SQL NULL; real SqlClient
                // treats a null Value as a parameter that was not supplied.
                command.Parameters.AddWithValue(names[i], Parameters[i].Value ?? DBNull.Value);
            }
            return new SqlDataReader(command.ExecuteReader());
        }

        /// <summary>
        /// Does nothing in this stub, unlike SqlCommand, whose Dispose releases the command's
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Reads the rows of Npgsql's reader.
    /// </summary>
    public class SqlDataReader : DbDataReader
    {
        private readonly DbDataReader _reader;

        internal SqlDataReader(DbDataReader reader)
        {
            _reader = reader;
        }

        public override int Depth => _reader.Depth;
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override object this[int ordinal] => _reader[ordinal];
        public override object this[string name] => _reader[name];
        public override bool GetBoolean(int ordinal) => _reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _reader.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => ((IEnumerable)_reader).GetEnumerator();
        public override Type GetFieldType(int ordinal) => _reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => _reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => _reader.GetName(ordinal);
        public override int GetOrdinal(string name) => _reader.GetOrdinal(name);
        public override DataTable GetSchemaTable() => _reader.GetSchemaTable();
        public override string GetString(int ordinal) => _reader.GetString(ordinal);
        public override object GetValue(int ordinal) => _reader.GetValue(ordinal);
        public override int GetValues(object[] values) => _reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);
        public override bool NextResult() => _reader.NextResult();
        public override bool Read() => _reader.Read();
        public override void Close() => _reader.Close();
    }
}
