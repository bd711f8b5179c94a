/*
 * Builds four dbo views over synonyms into the Elevage database, plus lookup procedures on
 * dbo.TIERS. FillSqlCommands creates every synonym before any view, because each CREATE VIEW must
 * resolve its remote.dbo_<name> source when it runs, and the TIERS procedures follow the view they
 * read. The views list their columns explicitly and expose CodeOctagri as CodeOctave, so
 * procedures and callers filter on CodeOctave. No schema is created: the four views and the
 * procedures all live in dbo.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using System;

namespace Lordaren.InterServices.Data.Migrations
{
    /// <summary>
    /// Same pattern as Migrate0001To0002: one CREATE per EnqueueWithInfo call, views built on
    /// remote synonyms, and procedures selecting from those views.
    /// </summary>
    internal class Migrate0002To0003
        : BaseSqlServerDapperUpdater
    {
        public Migrate0002To0003(IServiceProvider serviceProvider)
            : base(LordarenDatabases.InterServicesNew, serviceProvider)
        {
            // Passes 4 where Migrate0001To0002 passed 3 for the same Elevage database; the
            // synonyms in Create_Remotes point into that database.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 4);
        }

        protected override void FillSqlCommands()
        {
            // Create_Remotes must run first, since each view's FROM clause names a synonym it
            // creates; Create_TIERS adds its view before its procedures, which select from
            // dbo.TIERS.
            Create_Remotes();
            Create_TIERS();
            // The remaining three views get no procedures in this migration; each is only a
            // column-listing view over its synonym.
            Create_V_TIERS_Cheptel_DernierDetenteur();
            Create_V_TIERS_DernierePeriode();
            Create_V_TIERS_OCTAVE_DernierePeriode();
        }

        private void Create_Remotes()
        {
            // The source objects sit in the dbo schema of that database, unlike the muse schema
            // read by Migrate0001To0002.
            string dbElevage = DBStore.DatabaseName(LordarenDatabases.Elevage);

            // The view text reads remote.dbo_TIERS, matching the 'remote' schema and the 'dbo' and
            // object arguments here.
            EnqueueCreateSynonym("remote", dbElevage, "dbo", "TIERS");
            EnqueueCreateSynonym("remote", dbElevage, "dbo", "V_TIERS_Cheptel_DernierDetenteur");
            EnqueueCreateSynonym("remote", dbElevage, "dbo", "V_TIERS_DernierePeriode");
            // The source is V_TIERS_OCTAGRI_DernierePeriode, but the local view built on it is
            // named V_TIERS_OCTAVE_DernierePeriode; renaming either side means updating the FROM
            // clause in Create_V_TIERS_OCTAVE_DernierePeriode to match.
            EnqueueCreateSynonym("remote", dbElevage, "dbo", "V_TIERS_OCTAGRI_DernierePeriode");
        }

        private void Create_TIERS()
        {
            // Columns are listed rather than taken with SELECT *, so the view exposes only these
            // 26 and a column added at the source stays hidden until listed here. CodeOctagri is
            // renamed CodeOctave, and every procedure below filters on the new name; a listed
            // column renamed or dropped at the source makes the view fail when it is next queried.
            EnqueueWithInfo("CREATE VIEW dbo.TIERS" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT TypeTiers," + Environment.NewLine +
                            "         NumeroTiers," + Environment.NewLine +
                            "         ExternalTableId," + Environment.NewLine +
                            "         Denomination," + Environment.NewLine +
                            "         DenominationCourte," + Environment.NewLine +
                            "         Destinataire1," + Environment.NewLine +
                            "         Destinataire2," + Environment.NewLine +
                            "         ComplAdresse," + Environment.NewLine +
                            "         AdresseVoie," + Environment.NewLine +
                            "         DistribSpeciale," + Environment.NewLine +
                            "         CPostal," + Environment.NewLine +
                            "         Commune," + Environment.NewLine +
                            "         Pays," + Environment.NewLine +
                            "         Tel1," + Environment.NewLine +
                            "         Tel2," + Environment.NewLine +
                            "         Fax," + Environment.NewLine +
                            "         Mail," + Environment.NewLine +
                            "         NumDetenteur," + Environment.NewLine +
                            "         CodeOctagri AS CodeOctave," + Environment.NewLine +
                            "         Siren," + Environment.NewLine +
                            "         Numagrin," + Environment.NewLine +
                            "         DtDebActivite," + Environment.NewLine +
                            "         DtFinActivite," + Environment.NewLine +
                            "         CategorieCheptelBovin," + Environment.NewLine +
                            "         Siret," + Environment.NewLine +
                            "         Numagrit" + Environment.NewLine +
                            "  FROM remote.dbo_TIERS;");
            // Several TIERS rows can share a CodeOctave; TOP(1) with ORDER BY DtDebActivite DESC
            // keeps the one with the latest start. Ties on DtDebActivite return an unspecified one
            // of them, NULL start dates sort last under DESC in SQL Server, and no match gives an
            // empty result rather than an error.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_get_TIERS_CodeOctave_Dernier" + Environment.NewLine +
                            "       @CodeOctave varchar(16)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT TOP(1) * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE CodeOctave=@CodeOctave" + Environment.NewLine +
                            "     ORDER BY DtDebActivite DESC;" + Environment.NewLine +
                            "END");
            // Same latest-start choice as sp_get_TIERS_CodeOctave_Dernier, keyed on the
            // NumeroTiers and TypeTiers pair; with rows starting on day 10 and day 20, the day 20
            // row is returned even if it already has a DtFinActivite.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_get_TIERS_NumeroTiers_Dernier" + Environment.NewLine +
                            "       @NumeroTiers varchar(16)," + Environment.NewLine +
                            "       @TypeTiers int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT TOP(1) * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE ((NumeroTiers=@NumeroTiers) AND (TypeTiers=@TypeTiers))" + Environment.NewLine +
                            "     ORDER BY DtDebActivite DESC;" + Environment.NewLine +
                            "END");
            // Narrows sp_get_TIERS_NumeroTiers_Dernier to rows also carrying the given
            // NumDetenteur, then keeps the latest DtDebActivite; the blank lines added to the body
            // change only its stored text.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_get_TIERS_NumeroTiers_Detenteur_DernierLien" + Environment.NewLine +
                            "       @TypeTiers int," + Environment.NewLine +
                            "       @NumeroTiers varchar(16)," + Environment.NewLine +
                            "       @NumDetenteur varchar(12)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "     SELECT TOP(1) * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE ((TypeTiers=@TypeTiers) AND (NumeroTiers=@NumeroTiers) AND (NumDetenteur=@NumDetenteur))" + Environment.NewLine +
                            "     ORDER BY DtDebActivite DESC;" + Environment.NewLine +
                            Environment.NewLine +
                            "END");
            // Returns the rows active on @DtRech: the start is on or before it, and the end is
            // missing or strictly after it. For a row running from day 10 to day 20, DtRech 10 and
            // 15 match but 20 does not; an open-ended row from day 10 matches any DtRech from 10
            // on. Overlapping periods return several rows, and a NULL @DtRech returns none.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_get_TIERS_NumeroTiers_DtRech" + Environment.NewLine +
                            "       @TypeTiers int," + Environment.NewLine +
                            "       @NumeroTiers varchar(16)," + Environment.NewLine +
                            "       @DtRech date" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE (((TypeTiers=@TypeTiers) AND (NumeroTiers=@NumeroTiers))" + Environment.NewLine +
                            "        AND (((DtDebActivite<=@DtRech) AND (DtFinActivite IS NULL))" + Environment.NewLine +
                            "          OR ((DtDebActivite<=@DtRech) AND (DtFinActivite>@DtRech)))" + Environment.NewLine +
                            "           );" + Environment.NewLine +
                            "END");
            // Returns every TIERS row with that CodeOctave and has no ORDER BY, so row order is
            // not guaranteed; sp_get_TIERS_CodeOctave_Dernier gives only the latest start.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_getcol_TIERS_CodeOctave" + Environment.NewLine +
                            "       @CodeOctave varchar(16)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE CodeOctave=@CodeOctave;" + Environment.NewLine +
                            "END");
            // Both filters use LIKE, so callers supply the wildcards: 'DUP%' with '%' matches
            // denominations starting with DUP in any non-NULL commune, while text without
            // wildcards acts much like an exact match. Arguments are cut to 100 characters first.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_getcol_TIERS_DenominationCommune" + Environment.NewLine +
                            "       @Denomination varchar(100)," + Environment.NewLine +
                            "       @Commune varchar(100)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE ((Denomination LIKE @Denomination) AND (Commune LIKE @Commune));" + Environment.NewLine +
                            "END");
            // Lists all rows for a NumDetenteur across every TypeTiers, NumeroTiers and period;
            // the 12-character size matches the NumDetenteur parameter of the DernierLien
            // procedure.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_getcol_TIERS_NumDet" + Environment.NewLine +
                            "       @NumDetenteur varchar(12)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE NumDetenteur=@NumDetenteur;" + Environment.NewLine +
                            "END");
            // Applies the same active-on-@DtRech test as sp_get_TIERS_NumeroTiers_DtRech but keyed
            // on NumDetenteur alone, so rows for several NumeroTiers can come back together.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_getcol_TIERS_NumDet_DtRech" + Environment.NewLine +
                            "       @NumDetenteur varchar(12)," + Environment.NewLine +
                            "       @DtRech date" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE ((NumDetenteur=@NumDetenteur)" + Environment.NewLine +
                            "        AND (((DtDebActivite<=@DtRech) AND (DtFinActivite IS NULL))" + Environment.NewLine +
                            "          OR ((DtDebActivite<=@DtRech) AND (DtFinActivite>@DtRech)))" + Environment.NewLine +
                            "           );" + Environment.NewLine +
                            "END");
            // All periods of one TypeTiers and NumeroTiers pair, without the date filter or the
            // TOP(1) used by the other NumeroTiers procedures.
            EnqueueWithInfo("CREATE PROCEDURE dbo.sp_getcol_TIERS_NumTiers" + Environment.NewLine +
                            "       @TypeTiers int," + Environment.NewLine +
                            "       @NumeroTiers varchar(16)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM dbo.TIERS" + Environment.NewLine +
                            "     WHERE ((TypeTiers=@TypeTiers) AND (NumeroTiers=@NumeroTiers));" + Environment.NewLine +
                            "END");
        }

        private void Create_V_TIERS_Cheptel_DernierDetenteur()
        {
            // Unlike the other three views, this one exposes PaysCheptel and NumCheptel in place
            // of NumeroTiers, so it cannot serve lookups keyed on NumeroTiers; CodeOctagri is
            // again renamed CodeOctave.
            EnqueueWithInfo("CREATE VIEW dbo.V_TIERS_Cheptel_DernierDetenteur" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT TypeTiers," + Environment.NewLine +
                            "         PaysCheptel," + Environment.NewLine +
                            "         NumCheptel," + Environment.NewLine +
                            "         ExternalTableId," + Environment.NewLine +
                            "         Denomination," + Environment.NewLine +
                            "         DenominationCourte," + Environment.NewLine +
                            "         Destinataire1," + Environment.NewLine +
                            "         Destinataire2," + Environment.NewLine +
                            "         ComplAdresse," + Environment.NewLine +
                            "         AdresseVoie," + Environment.NewLine +
                            "         DistribSpeciale," + Environment.NewLine +
                            "         CPostal," + Environment.NewLine +
                            "         Commune," + Environment.NewLine +
                            "         Pays," + Environment.NewLine +
                            "         Tel1," + Environment.NewLine +
                            "         Tel2," + Environment.NewLine +
                            "         Fax," + Environment.NewLine +
                            "         Mail," + Environment.NewLine +
                            "         NumDetenteur," + Environment.NewLine +
                            "         CodeOctagri AS CodeOctave," + Environment.NewLine +
                            "         Siren," + Environment.NewLine +
                            "         Numagrin," + Environment.NewLine +
                            "         DtDebActivite," + Environment.NewLine +
                            "         DtFinActivite," + Environment.NewLine +
                            "         CategorieCheptelBovin," + Environment.NewLine +
                            "         Siret," + Environment.NewLine +
                            "         Numagrit" + Environment.NewLine +
                            "  FROM remote.dbo_V_TIERS_Cheptel_DernierDetenteur;");
        }

        private void Create_V_TIERS_DernierePeriode()
        {
            // Same 26 columns and CodeOctave rename as dbo.TIERS, read through the
            // V_TIERS_DernierePeriode synonym; the column list is written out separately in each
            // view, so adding a column to dbo.TIERS leaves this view's shape unchanged.
            EnqueueWithInfo("CREATE VIEW dbo.V_TIERS_DernierePeriode" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT TypeTiers," + Environment.NewLine +
                            "         NumeroTiers," + Environment.NewLine +
                            "         ExternalTableId," + Environment.NewLine +
                            "         Denomination," + Environment.NewLine +
                            "         DenominationCourte," + Environment.NewLine +
                            "         Destinataire1," + Environment.NewLine +
                            "         Destinataire2," + Environment.NewLine +
                            "         ComplAdresse," + Environment.NewLine +
                            "         AdresseVoie," + Environment.NewLine +
                            "         DistribSpeciale," + Environment.NewLine +
                            "         CPostal," + Environment.NewLine +
                            "         Commune," + Environment.NewLine +
                            "         Pays," + Environment.NewLine +
                            "         Tel1," + Environment.NewLine +
                            "         Tel2," + Environment.NewLine +
                            "         Fax," + Environment.NewLine +
                            "         Mail," + Environment.NewLine +
                            "         NumDetenteur," + Environment.NewLine +
                            "         CodeOctagri AS CodeOctave," + Environment.NewLine +
                            "         Siren," + Environment.NewLine +
                            "         Numagrin," + Environment.NewLine +
                            "         DtDebActivite," + Environment.NewLine +
                            "         DtFinActivite," + Environment.NewLine +
                            "         CategorieCheptelBovin," + Environment.NewLine +
                            "         Siret," + Environment.NewLine +
                            "         Numagrit" + Environment.NewLine +
                            "  FROM remote.dbo_V_TIERS_DernierePeriode;");
        }

        private void Create_V_TIERS_OCTAVE_DernierePeriode()
        {
            // Same column list as dbo.TIERS and V_TIERS_DernierePeriode; only the source differs,
            // the synonym for the OCTAGRI view, which this view exposes under the OCTAVE name.
            EnqueueWithInfo("CREATE VIEW dbo.V_TIERS_OCTAVE_DernierePeriode" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT TypeTiers," + Environment.NewLine +
                            "         NumeroTiers," + Environment.NewLine +
                            "         ExternalTableId," + Environment.NewLine +
                            "         Denomination," + Environment.NewLine +
                            "         DenominationCourte," + Environment.NewLine +
                            "         Destinataire1," + Environment.NewLine +
                            "         Destinataire2," + Environment.NewLine +
                            "         ComplAdresse," + Environment.NewLine +
                            "         AdresseVoie," + Environment.NewLine +
                            "         DistribSpeciale," + Environment.NewLine +
                            "         CPostal," + Environment.NewLine +
                            "         Commune," + Environment.NewLine +
                            "         Pays," + Environment.NewLine +
                            "         Tel1," + Environment.NewLine +
                            "         Tel2," + Environment.NewLine +
                            "         Fax," + Environment.NewLine +
                            "         Mail," + Environment.NewLine +
                            "         NumDetenteur," + Environment.NewLine +
                            "         CodeOctagri AS CodeOctave," + Environment.NewLine +
                            "         Siren," + Environment.NewLine +
                            "         Numagrin," + Environment.NewLine +
                            "         DtDebActivite," + Environment.NewLine +
                            "         DtFinActivite," + Environment.NewLine +
                            "         CategorieCheptelBovin," + Environment.NewLine +
                            "         Siret," + Environment.NewLine +
                            "         Numagrit" + Environment.NewLine +
                            "  FROM remote.dbo_V_TIERS_OCTAGRI_DernierePeriode;");
        }
    }
}
