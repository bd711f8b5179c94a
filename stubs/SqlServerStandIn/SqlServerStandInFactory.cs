// Stand-in: plain replacement of a SQL Server instance, which does not run on these machines
// (see README.md). It parses each batch it is sent and writes it down; it runs nothing.
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>
/// Makes connections that parse each batch sent to them with the T-SQL parser, fail it as the
/// server would when it does not parse, and otherwise append it, followed by a GO line, to
/// &lt;database&gt;.sql in <paramref name="folder"/>, the database being the connection string's.
/// </summary>
public class SqlServerStandInFactory(string folder) : DbProviderFactory
{
    public override DbConnection CreateConnection() => new StandInConnection(folder);

    private sealed class StandInConnection(string folder) : DbConnection
    {
        private ConnectionState state = ConnectionState.Closed;

        [AllowNull]
        public override string ConnectionString { get; set; } = "";

        public override string Database => new SqlConnectionStringBuilder(ConnectionString).InitialCatalog;

        public override string DataSource => new SqlConnectionStringBuilder(ConnectionString).DataSource;

        public override string ServerVersion => throw new NotSupportedException();

        public override ConnectionState State => state;

        public override void Open() => state = ConnectionState.Open;

        public override void Close() => state = ConnectionState.Closed;

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel) => throw new NotSupportedException();

        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };

        internal void Run(string batch)
        {
            new TSql170Parser(true).Parse(new StringReader(batch), out var errors);
            if (errors.Count > 0)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, errors.Select(e => $"Line {e.Line}: {e.Message}")));
            }
            File.AppendAllText(Path.Combine(folder, Database + ".sql"), batch + Environment.NewLine + "GO" + Environment.NewLine);
        }
    }

    private sealed class StandInCommand : DbCommand
    {
        [AllowNull]
        public override string CommandText { get; set; } = "";

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection? DbConnection { get; set; }

        protected override DbParameterCollection DbParameterCollection => throw new NotSupportedException();

        protected override DbTransaction? DbTransaction { get; set; }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => throw new NotSupportedException();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw new NotSupportedException();

        public override object ExecuteScalar() => throw new NotSupportedException();

        public override int ExecuteNonQuery()
        {
            ((StandInConnection)DbConnection!).Run(CommandText);
            return -1;
        }
    }
}
