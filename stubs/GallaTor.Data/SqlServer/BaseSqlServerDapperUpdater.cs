// Stub: small working replacement of the maker's GallaTor.Data library (see README.md).
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;

namespace GallaTor.Data.SqlServer;

/// <summary>
/// One upgrade step of a database, named MigrateXXXXToYYYY after the versions it goes from and
/// to. It queues its T-SQL batches in FillSqlCommands or FillSqlCommandsAsync; the worker sends
/// them in that order.
/// </summary>
public abstract class BaseSqlServerDapperUpdater
{
    private readonly IServiceProvider serviceProvider;
    private readonly Queue<(string Sql, bool WithInfo)> commands = new();
    private readonly Dictionary<Enum, int> neighborDbRequirements = new();

    protected BaseSqlServerDapperUpdater(Enum database, IServiceProvider serviceProvider)
    {
        Database = database;
        this.serviceProvider = serviceProvider;
        var versions = Regex.Match(GetType().Name, @"^Migrate(\d+)To(\d+)$");
        FromVersion = int.Parse(versions.Groups[1].Value);
        ToVersion = int.Parse(versions.Groups[2].Value);
    }

    internal Enum Database { get; }

    internal int FromVersion { get; }

    internal int ToVersion { get; }

    /// <summary>The lowest version of each neighbour database that this step needs.</summary>
    internal IReadOnlyDictionary<Enum, int> NeighborDbRequirements => neighborDbRequirements;

    protected DBStore DBStore => serviceProvider.GetRequiredService<DBStore>();

    protected void AddNeighborDbRequirement(Enum database, int version) => neighborDbRequirements[database] = version;

    protected virtual void FillSqlCommands()
    {
    }

    protected virtual Task FillSqlCommandsAsync(CancellationToken cancellationToken = default)
    {
        FillSqlCommands();
        return Task.CompletedTask;
    }

    internal async Task<IReadOnlyCollection<(string Sql, bool WithInfo)>> GetSqlCommandsAsync(CancellationToken cancellationToken)
    {
        await FillSqlCommandsAsync(cancellationToken);
        return commands;
    }

    protected void Enqueue(string sql) => commands.Enqueue((sql, false));

    /// <summary>As <see cref="Enqueue"/>; the batch's first line is logged when it runs.</summary>
    protected void EnqueueWithInfo(string sql) => commands.Enqueue((sql, true));

    protected void EnqueueCreateSchema(string schema, string owner) =>
        Enqueue($"CREATE SCHEMA {Quote(schema)} AUTHORIZATION {Quote(owner)}");

    /// <summary>Creates [schema].[remoteSchema_name] for [database].[remoteSchema].[name].</summary>
    protected void EnqueueCreateSynonym(string schema, string database, string remoteSchema, string name) =>
        Enqueue($"CREATE SYNONYM {Quote(schema)}.{Quote(remoteSchema + "_" + name)} FOR {Quote(database)}.{Quote(remoteSchema)}.{Quote(name)}");

    protected void EnqueueDropView(string schema, string name, bool ifExists = false) => EnqueueDrop("VIEW", schema, name, ifExists);

    protected void EnqueueDropSynonym(string schema, string name, bool ifExists = false) => EnqueueDrop("SYNONYM", schema, name, ifExists);

    private void EnqueueDrop(string kind, string schema, string name, bool ifExists) =>
        Enqueue($"DROP {kind} {(ifExists ? "IF EXISTS " : "")}{Quote(schema)}.{Quote(name)}");

    private static string Quote(string identifier) => "[" + identifier.Replace("]", "]]") + "]";
}
