// Stub: small working replacement of the maker's GallaTor.Data library (see README.md).
using System.Reflection;

namespace GallaTor.Data.SqlServer;

/// <summary>
/// Brings one database from its known version to the newest one by running, in the order of
/// their from-versions, the TUpdater steps of the running assembly, each with a TWorker.
/// </summary>
public abstract class BaseSqlServerDapperUpgrader<TWorker, TUpdater>
    where TWorker : SqlServerDapperWorker
    where TUpdater : BaseSqlServerDapperUpdater
{
    private readonly Enum database;
    private readonly IServiceProvider serviceProvider;
    private readonly int commandTimeout;
    private readonly VersionDbDictionary dbDic;

    protected BaseSqlServerDapperUpgrader(Enum database, IServiceProvider serviceProvider, int commandTimeout, VersionDbDictionary dbDic)
    {
        this.database = database;
        this.serviceProvider = serviceProvider;
        this.commandTimeout = commandTimeout;
        this.dbDic = dbDic;
    }

    public abstract Assembly DefineRunningAssembly();

    public async Task UpgradeAsync(CancellationToken cancellationToken = default)
    {
        var worker = (TWorker)Activator.CreateInstance(typeof(TWorker), serviceProvider, commandTimeout)!;
        dbDic.TryGetValue(database, out var current);
        var steps = DefineRunningAssembly().GetTypes()
            .Where(type => !type.IsAbstract && typeof(TUpdater).IsAssignableFrom(type))
            .Select(type => (TUpdater)Activator.CreateInstance(type, serviceProvider)!)
            .Where(step => step.FromVersion >= current)
            .OrderBy(step => step.FromVersion);
        foreach (var step in steps)
        {
            foreach (var (neighbor, needed) in step.NeighborDbRequirements)
            {
                dbDic.TryGetValue(neighbor, out var found);
                if (found < needed)
                {
                    throw new InvalidOperationException(
                        $"{step.GetType().Name} needs {neighbor} at version {needed} or above, and it is at {found}.");
                }
            }
            await worker.RunAsync(step, cancellationToken);
            dbDic[database] = step.ToVersion;
        }
    }
}
