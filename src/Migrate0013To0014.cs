/*
 * Redefines three existing views, octave.ACTOR, octave.ADRESSE and dbo.TIERS, in the
 * InterServicesNew database. Selected text columns are cut to fixed maximum lengths, while all
 * other columns pass through unchanged. FillSqlCommandsAsync queues one ALTER VIEW per view for
 * the base updater to run. Because ALTER is used instead of drop and create, each view must
 * already exist. The remote synonyms they read, such as remote.octagri_ACTOR, are not created here
 * and must be present when the statements run.
 */
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lordaren.InterServices.Data.Migrations;

internal sealed class Migrate0013To0014 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// Unlike the previous step, no neighbor database requirement is declared, and only the
    /// existing synonyms are needed.
    /// </summary>
    public Migrate0013To0014(IServiceProvider serviceProvider)
        : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
    }

    protected override Task FillSqlCommandsAsync(CancellationToken cancellationToken = default)
    {
        // SUBSTRING(x, 1, n) keeps the first n characters: a 45-character ActFunction comes out as
        // its first 30, a shorter value is unchanged and a null stays null. Each cut column keeps
        // its own name through the alias, so queries against the view still find it.
        EnqueueWithInfo(new StringBuilder()
            .AppendLine("ALTER VIEW octave.ACTOR")
            .AppendLine("AS")
            .AppendLine("  SELECT ActId,")
            .AppendLine("         ActName,")
            .AppendLine("         ActFstName,")
            .AppendLine("         ActCode,")
            .AppendLine("         SUBSTRING(ActFunction, 1, 30) AS ActFunction,")
            .AppendLine("         SUBSTRING(ActMail, 1, 100) AS ActMail,")
            .AppendLine("         ActWinLogin,")
            .AppendLine("         NomPrenom,")
            .AppendLine("         ActCreId,")
            .AppendLine("         ActCrDt,")
            .AppendLine("         ActModId,")
            .AppendLine("         ActUpD")
            .Append("  FROM remote.octagri_ACTOR;").ToString());

        // Four address columns are capped: OctDistSpec and OctPaysLibelle at 38 characters,
        // Adresse and Commune at 100. Each ALTER VIEW is queued separately because it must stand
        // alone in its batch.
        EnqueueWithInfo(new StringBuilder()
            .AppendLine("ALTER VIEW octave.ADRESSE")
            .AppendLine("AS")
            .AppendLine("  SELECT OctParentId,")
            .AppendLine("         TypeTable,")
            .AppendLine("         TypeAdresse,")
            .AppendLine("         OctDestinataire1,")
            .AppendLine("         OctDestinataire2,")
            .AppendLine("         OctCpltAdr,")
            .AppendLine("         OctNumVoie,")
            .AppendLine("         OctRep,")
            .AppendLine("         OctRepLibelle,")
            .AppendLine("         OctTypeVoie,")
            .AppendLine("         OctTypeVoieLibelle,")
            .AppendLine("         OctIntituleVoie,")
            .AppendLine("         SUBSTRING(OctDistSpec, 1, 38) AS OctDistSpec,")
            .AppendLine("         OctCodeDepartement,")
            .AppendLine("         OctCP,")
            .AppendLine("         OctCommuneEtrangere,")
            .AppendLine("         OctCommune,")
            .AppendLine("         OctCommuneLibelle,")
            .AppendLine("         OctInsee,")
            .AppendLine("         OctPays,")
            .AppendLine("         SUBSTRING(OctPaysLibelle, 1, 38) AS OctPaysLibelle,")
            .AppendLine("         OctCedex,")
            .AppendLine("         OctCodeCedex,")
            .AppendLine("         OctCodeCedexLibelle,")
            .AppendLine("         OctAncienCodeInsee,")
            .AppendLine("         SUBSTRING(Adresse, 1, 100) AS Adresse,")
            .AppendLine("         SUBSTRING(Commune, 1, 100) AS Commune")
            .Append("  FROM remote.octagri_ADRESSE;").ToString());

        // The same 38 and 100 limits apply to the distribution and address fields of TIERS, and
        // CodeOctagri is still exposed as CodeOctave. ALTER VIEW replaces the whole column list,
        // so any column left out here would vanish from the view.
        EnqueueWithInfo(new StringBuilder()
            .AppendLine("ALTER VIEW dbo.TIERS")
            .AppendLine("AS")
            .AppendLine("  SELECT TypeTiers,")
            .AppendLine("         NumeroTiers,")
            .AppendLine("         ExternalTableId,")
            .AppendLine("         Denomination,")
            .AppendLine("         DenominationCourte,")
            .AppendLine("         Destinataire1,")
            .AppendLine("         Destinataire2,")
            .AppendLine("         ComplAdresse,")
            .AppendLine("         SUBSTRING(AdresseVoie, 1, 100) AS AdresseVoie,")
            .AppendLine("         SUBSTRING(DistribSpeciale, 1, 38) AS DistribSpeciale,")
            .AppendLine("         CPostal,")
            .AppendLine("         SUBSTRING(Commune, 1, 100) AS Commune,")
            .AppendLine("         SUBSTRING(Pays, 1, 100) AS Pays,")
            .AppendLine("         Tel1,")
            .AppendLine("         Tel2,")
            .AppendLine("         Fax,")
            .AppendLine("         Mail,")
            .AppendLine("         NumDetenteur,")
            .AppendLine("         CodeOctagri AS CodeOctave,")
            .AppendLine("         Siren,")
            .AppendLine("         Numagrin,")
            .AppendLine("         DtDebActivite,")
            .AppendLine("         DtFinActivite,")
            .AppendLine("         CategorieCheptelBovin,")
            .AppendLine("         Siret,")
            .AppendLine("         Numagrit")
            .Append("  FROM remote.dbo_TIERS;").ToString());

        // Everything is queued synchronously, so a completed task is returned.
        return Task.CompletedTask;
    }
}
