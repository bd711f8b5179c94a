// Stub: small working replacement of the maker's GallaTor.Data library (see README.md).
using System.Data.Common;
using Dapper;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace GallaTor.Data.SqlServer;

/// <summary>
/// Sends the batches of a step to its database, each with Dapper, on a connection made by the
/// DbProviderFactory of the service provider (SqlClient's when none is registered).
/// </summary>
public class SqlServerDapperWorker
{
    private readonly IServiceProvider serviceProvider;
    private readonly int commandTimeout;
    private readonly ILogger logger;

    public SqlServerDapperWorker(IServiceProvider serviceProvider, int commandTimeout)
    {
        this.serviceProvider = serviceProvider;
        this.commandTimeout = commandTimeout;
        logger = serviceProvider.GetService<ILogger<SqlServerDapperWorker>>() ?? NullLogger<SqlServerDapperWorker>.Instance;
    }

    internal async Task RunAsync(BaseSqlServerDapperUpdater updater, CancellationToken cancellationToken)
    {
        var factory = serviceProvider.GetService<DbProviderFactory>() ?? SqlClientFactory.Instance;
        await using var connection = factory.CreateConnection()!;
        connection.ConnectionString = serviceProvider.GetRequiredService<DBStore>()[updater.Database];
        foreach (var (sql, withInfo) in await updater.GetSqlCommandsAsync(cancellationToken))
        {
            if (withInfo)
            {
                logger.LogInformation("{Step}: {Statement}", updater.GetType().Name, sql.Split('\n')[0].Trim());
            }
            await connection.ExecuteAsync(new CommandDefinition(sql, commandTimeout: commandTimeout, cancellationToken: cancellationToken));
        }
    }
}
