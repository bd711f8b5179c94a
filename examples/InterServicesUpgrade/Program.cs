// Example host: does the part of the service that hosts InterServicesDataUpgrader, with the
// SQL Server stand-in in place of the server. Usage: InterServicesUpgrade <settings.json>
using System.Data.Common;
using System.Text.Json;
using GallaTor.Data;
using Lordaren.Core.Data;
using Lordaren.InterServices.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SqlServerStandIn;

var settings = JsonSerializer.Deserialize<Dictionary<LordarenDatabases, DatabaseSettings>>(File.ReadAllText(args[0]))!;
var dbStore = new DBStore();
var versions = new VersionDbDictionary();
foreach (var (database, setting) in settings)
{
    dbStore[database] = setting.ConnectionString;
    versions[database] = setting.Version;
}

var exitCode = 0;
using (var provider = new ServiceCollection()
    .AddLogging(logging => logging.AddConsole())
    .AddSingleton(dbStore)
    .AddSingleton<DbProviderFactory>(new SqlServerStandInFactory(Directory.GetCurrentDirectory()))
    .BuildServiceProvider())
{
    try
    {
        await new InterServicesDataUpgrader(versions, provider).UpgradeAsync();
    }
    catch (Exception e)
    {
        Console.Error.WriteLine(e.Message);
        exitCode = 1;
    }
}

// The upgrade writes the version it reaches into versions. So after a failure, this still shows
// how far each database got.
foreach (var (database, version) in versions)
{
    Console.WriteLine($"{database}: {version}");
}
return exitCode;

record DatabaseSettings(string ConnectionString, int Version);
