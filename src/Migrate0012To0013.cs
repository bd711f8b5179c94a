/*
 * Rebuilds four reference views in the InterServicesNew database so that they read from the
 * Elevage database through synonyms in the remote schema. It also adds a synonym onto the
 * InfraElevage users table for the sync view's join. FillSqlCommandsAsync only queues commands for
 * the base updater, in this order: drop the views, drop the old synonyms, create the synonyms,
 * then create the views. The order matters because each view is compiled against the synonyms it
 * reads.
 */
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lordaren.InterServices.Data.Migrations;

internal sealed class Migrate0012To0013 : BaseSqlServerDapperUpdater
{
    public Migrate0012To0013(IServiceProvider serviceProvider)
        : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
        // Ties this step to the Elevage database, passing 26 as the base class expects. The new
        // synonyms and views read tables there, so the CREATE VIEW statements below only succeed
        // where those tables exist.
        AddNeighborDbRequirement(LordarenDatabases.Elevage, 26);
    }

    protected override Task FillSqlCommandsAsync(CancellationToken cancellationToken = default)
    {
        // The views are dropped first so that nothing still selects from the synonyms dropped
        // next.
        EnqueueDropView("dbo", "REF_ORGANISME");
        EnqueueDropView("dbo", "REF_COMPTABILITE");
        EnqueueDropView("dbo", "REF_COMPTABILITE_PARAM");
        EnqueueDropView("dbo", "REF_COMPTABILITE_SYNC");

        // The views below read remote.ref_ORGANISME and the like, the same names dropped here. The
        // create calls that follow take the schema and table separately and have to produce those
        // names again.
        EnqueueDropSynonym("remote", "ref_ORGANISME");
        EnqueueDropSynonym("remote", "ref_COMPTABILITE");
        EnqueueDropSynonym("remote", "ref_COMPTABILITE_PARAM");
        EnqueueDropSynonym("remote", "ref_COMPTABILITE_SYNC");

        // Each database name is looked up at run time instead of being written into the SQL. The
        // users synonym is the one remote.auth_USERS in the sync view relies on, and unlike the
        // four Elevage synonyms it is not dropped first.
        string databaseName = DBStore.DatabaseName(LordarenDatabases.InfraElevage);
        EnqueueCreateSynonym("remote", databaseName, "auth", "USERS");

        databaseName = DBStore.DatabaseName(LordarenDatabases.Elevage);
        EnqueueCreateSynonym("remote", databaseName, "ref", "ORGANISME");
        EnqueueCreateSynonym("remote", databaseName, "ref", "COMPTABILITE");
        EnqueueCreateSynonym("remote", databaseName, "ref", "COMPTABILITE_PARAM");
        EnqueueCreateSynonym("remote", databaseName, "ref", "COMPTABILITE_SYNC");

        // SQL Server requires CREATE VIEW to be the only statement in its batch, so each view is
        // queued as its own command. CdComptabilite is exposed here as CodeComptabilite.
        EnqueueWithInfo(new StringBuilder()
            .AppendLine("CREATE VIEW dbo.REF_ORGANISME")
            .AppendLine("AS")
            .AppendLine("  SELECT IdOrganisme,")
            .AppendLine("         LibelleCourt,")
            .AppendLine("         LibelleLong,")
            .AppendLine("         EstExterne,")
            .AppendLine("         Denomination,")
            .AppendLine("         Adresse1,")
            .AppendLine("         Adresse2,")
            .AppendLine("         CPostal,")
            .AppendLine("         Ville,")
            .AppendLine("         Telephone,")
            .AppendLine("         Fax,")
            .AppendLine("         Mail,")
            .AppendLine("         DtDebValidite,")
            .AppendLine("         DtFinValidite,")
            .AppendLine("         CdComptabilite AS CodeComptabilite,")
            .AppendLine("         NomService,")
            .AppendLine("         IdentifiantChambreOctagri,")
            .AppendLine("         PrefixeServiceOctagri,")
            .AppendLine("         ServiceOctagri")
            .Append("  FROM remote.ref_ORGANISME;").ToString());

        EnqueueWithInfo(new StringBuilder()
            .AppendLine("CREATE VIEW dbo.REF_COMPTABILITE")
            .AppendLine("AS")
            .AppendLine("  SELECT IdComptabilite,")
            .AppendLine("         Libelle,")
            .AppendLine("         Groupe,")
            .AppendLine("         DtDebValidite,")
            .AppendLine("         DtFinValidite")
            .Append("  FROM remote.ref_COMPTABILITE;").ToString());

        EnqueueWithInfo(new StringBuilder()
            .AppendLine("CREATE VIEW dbo.REF_COMPTABILITE_PARAM")
            .AppendLine("AS")
            .AppendLine("  SELECT IdParamCompta,")
            .AppendLine("         CdComptabilite,")
            .AppendLine("         CdParametre,")
            .AppendLine("         Valeur,")
            .AppendLine("         DtDebValidite,")
            .AppendLine("         DtFinValidite")
            .Append("  FROM remote.ref_COMPTABILITE_PARAM;").ToString());

        // The INNER JOIN keeps only sync rows whose UMaj matches a user Id, so a row with a null
        // UMaj or an unknown user disappears from the view. UserLastSync carries the user's short
        // name in place of the Id.
        EnqueueWithInfo(new StringBuilder()
            .AppendLine("CREATE VIEW dbo.REF_COMPTABILITE_SYNC")
            .AppendLine("AS")
            .AppendLine("  SELECT cs.CdComptabilite,")
            .AppendLine("         cs.CdLogiciel,")
            .AppendLine("         cs.DtLastSync,")
            .AppendLine("         us.NomCourt AS UserLastSync")
            .AppendLine("  FROM remote.ref_COMPTABILITE_SYNC cs")
            .AppendLine("  INNER JOIN remote.auth_USERS us")
            .Append("  ON (cs.UMaj = us.Id);").ToString());
        
        // Commands are only queued here, with nothing awaited, so a finished task is returned.
        return Task.CompletedTask;
    }
}
