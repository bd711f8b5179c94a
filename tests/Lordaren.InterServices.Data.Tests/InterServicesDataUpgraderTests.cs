using System.Data.Common;
using GallaTor.Data;
using Lordaren.Core.Data;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SqlServerStandIn;
using Xunit;

namespace Lordaren.InterServices.Data.Tests;

/// <summary>
/// Runs the upgrader as its host does: a DBStore and the SQL Server stand-in in the service
/// provider, whose script of InterServicesNew shows what reached the server.
/// </summary>
public sealed class InterServicesDataUpgraderTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder. That is
    /// why a missing script file or a StartsWith check can be trusted.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly ServiceProvider provider;

    public InterServicesDataUpgraderTests()
    {
        var dbStore = new DBStore
        {
            [LordarenDatabases.InterServicesNew] = "Server=localhost;Database=InterServices_T",
            [LordarenDatabases.Elevage] = "Server=localhost;Database=Elevage_T",
            [LordarenDatabases.InfraElevage] = "Server=localhost;Database=InfraElevage_T",
            [LordarenDatabases.ArsoePerf] = "Server=localhost;Database=ArsoePerf_T",
        };
        provider = new ServiceCollection()
            .AddSingleton(dbStore)
            .AddSingleton<DbProviderFactory>(new SqlServerStandInFactory(folder))
            .BuildServiceProvider();
    }

    private string ScriptPath => Path.Combine(folder, "InterServices_T.sql");

    /// <summary>
    /// ArsoePerf has no entry, so a lookup with TryGetValue reads it as version 0.
    /// </summary>
    private static VersionDbDictionary Versions(int interServices, int elevage) => new()
    {
        [LordarenDatabases.InterServicesNew] = interServices,
        [LordarenDatabases.InfraElevage] = 1,
        [LordarenDatabases.Elevage] = elevage,
    };

    [Fact]
    public async Task Upgrades_a_new_database_to_the_newest_version()
    {
        var versions = Versions(0, 26);

        await new InterServicesDataUpgrader(versions, provider).UpgradeAsync();

        Assert.Equal(14, versions[LordarenDatabases.InterServicesNew]);
        var script = File.ReadAllText(ScriptPath);
        Assert.Contains("CREATE SYNONYM [remote].[octagri_ACTOR] FOR [Elevage_T].[octagri].[ACTOR]", script);
        Assert.Contains("CREATE SYNONYM [remote].[auth_USERS] FOR [InfraElevage_T].[auth].[USERS]", script);
        Assert.Contains("CREATE SYNONYM [remote].[arsoe_CL_UL] FOR [ArsoePerf_T].[arsoe].[CL_UL]", script);
        // IndexOf returns -1 for missing text, so InRange fails if the CREATE is absent or comes
        // after the ALTER.
        var created = script.IndexOf("CREATE VIEW octave.ACTOR");
        Assert.InRange(created, 0, script.IndexOf("ALTER VIEW octave.ACTOR"));
        Assert.Contains("CREATE PROCEDURE dbo.Action_FAC_COMPL_COTISATION_VOLAILLES", script);
        Assert.Contains("CREATE PROCEDURE dbo.Action_FAC_COMPTE_ANALYTIQUE", script);
        Assert.Contains("CREATE PROCEDURE dbo.Action_FAC_COMPTE_BUDGETAIRE", script);
    }

    [Fact]
    public async Task Runs_only_the_steps_from_the_current_version_on()
    {
        // From version 12, only the steps from 12 and 13 run. The arsoe synonym belongs to an
        // earlier step, so it must not appear.
        var versions = Versions(12, 26);

        await new InterServicesDataUpgrader(versions, provider).UpgradeAsync();

        Assert.Equal(14, versions[LordarenDatabases.InterServicesNew]);
        var script = File.ReadAllText(ScriptPath);
        Assert.StartsWith("DROP VIEW [dbo].[REF_ORGANISME]", script);
        Assert.Contains("ALTER VIEW dbo.TIERS", script);
        Assert.DoesNotContain("arsoe_CL_UL", script);
    }

    [Fact]
    public async Task Refuses_a_step_whose_neighbour_is_too_old()
    {
        // Migrate0012To0013 needs Elevage at version 26 and finds 25. It is refused before any
        // batch is sent, so version 12 is kept and no script file is created.
        var versions = Versions(12, 25);

        var refusal = await Assert.ThrowsAsync<InvalidOperationException>(
            () => new InterServicesDataUpgrader(versions, provider).UpgradeAsync());

        Assert.Contains("Migrate0012To0013", refusal.Message);
        Assert.Contains("Elevage at version 26", refusal.Message);
        Assert.Contains("at 25", refusal.Message);
        Assert.Equal(12, versions[LordarenDatabases.InterServicesNew]);
        Assert.False(File.Exists(ScriptPath));
    }

    /// <summary>
    /// A price record fits an account's proposed validity period when it starts on or after its
    /// start and, where the period ends, ends on or before its end. The procedure's two WHERE
    /// clauses (open end, then bounded end) are run on SQLite over plain rows of the account.
    /// </summary>
    [Theory]
    [InlineData("sp_getIncoherent_FAC_COMPTE_ANALYTIQUE", "CdCompteAnalytique")]
    [InlineData("sp_getIncoherent_FAC_COMPTE_BUDGETAIRE", "CdCompteBudgetaire")]
    public async Task Counts_as_incoherent_the_price_records_outside_the_proposed_period(string procedure, string account)
    {
        await new InterServicesDataUpgrader(Versions(0, 26), provider).UpgradeAsync();
        var script = File.ReadAllText(ScriptPath);
        var where = new WhereClauses(procedure);
        // The Accept call walks the whole script. The visitor keeps only the WHERE clauses of the
        // named procedure, in script order.
        new TSql170Parser(true).Parse(new StringReader(script), out _).Accept(where);

        using var sqlite = new SqliteConnection("Data Source=:memory:");
        sqlite.Open();
        var create = sqlite.CreateCommand();
        // Take a proposed start of 2020-01-01 for account 1. With an open end, only the row
        // starting 2019-06-01 falls outside the period, giving 1. With an end of 2020-12-31, that
        // row, the open-ended row and the row ending 2021-06-30 fall outside, giving 3. The
        // account 2 row is not counted in either case.
        create.CommandText = $"CREATE TABLE FAC_TARIF_ARTICLE ({account}, DtDebValidite, DtFinValidite);" +
            "INSERT INTO FAC_TARIF_ARTICLE VALUES (1, '2020-03-01', '2020-06-30'), (1, '2019-06-01', '2020-06-30')," +
            " (1, '2020-03-01', NULL), (1, '2020-03-01', '2021-06-30'), (2, '2019-01-01', NULL)";
        create.ExecuteNonQuery();
        // Copies the clause's condition text straight out of the script by its offset and length,
        // and runs it as SQLite SQL. The null end is bound as DBNull, so the condition sees a SQL
        // NULL.
        long Incoherent(WhereClause clause, string? end)
        {
            var count = sqlite.CreateCommand();
            count.CommandText = "SELECT COUNT(*) FROM FAC_TARIF_ARTICLE WHERE " +
                script.Substring(clause.SearchCondition.StartOffset, clause.SearchCondition.FragmentLength);
            count.Parameters.AddWithValue("@" + account, 1);
            count.Parameters.AddWithValue("@DtDebValidite", "2020-01-01");
            count.Parameters.AddWithValue("@DtFinValidite", (object?)end ?? DBNull.Value);
            return (long)count.ExecuteScalar()!;
        }

        // The first clause found is the open-end one and the second is the bounded one, matching
        // their order in the procedure.
        Assert.Equal(2, where.Found.Count);
        Assert.Equal(1, Incoherent(where.Found[0], null));
        Assert.Equal(3, Incoherent(where.Found[1], "2020-12-31"));
    }

    private sealed class WhereClauses(string procedure) : TSqlFragmentVisitor
    {
        private bool inProcedure;

        public List<WhereClause> Found { get; } = [];

        /// <summary>
        /// The flag is reset at every CREATE PROCEDURE. WHERE clauses in procedures with other
        /// names are therefore skipped.
        /// </summary>
        public override void Visit(CreateProcedureStatement node) =>
            inProcedure = node.ProcedureReference.Name.BaseIdentifier.Value == procedure;

        public override void Visit(WhereClause node)
        {
            if (inProcedure)
            {
                Found.Add(node);
            }
        }
    }

    public void Dispose()
    {
        provider.Dispose();
        Directory.Delete(folder, true);
    }
}
