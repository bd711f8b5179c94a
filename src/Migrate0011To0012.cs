/*
 * Adds a synonym in the remote schema for CL_UL in the arsoe schema of the ArsoePerf database,
 * then redefines dbo.sp_SuiviImpaye, which reads remote.arsoe_CL_UL so that unpaid invoices can be
 * limited to herds with an active entry. Both steps are queued from FillSqlCommands, with the
 * synonym first.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations;

internal class Migrate0011To0012 : BaseSqlServerDapperUpdater
{
    public Migrate0011To0012(IServiceProvider serviceProvider) : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
    }

    protected override void FillSqlCommands()
    {
        Create_Remotes();
        Update_Procedure_SuiviImpaye();
    }

    private void Create_Remotes()
    {
        // The database name comes from DBStore at run time rather than being written into the SQL,
        // so the synonym points at whichever name is configured for ArsoePerf.
        string DBArsoePerf = DBStore.DatabaseName(LordarenDatabases.ArsoePerf);

        EnqueueCreateSynonym("remote", DBArsoePerf, "arsoe", "CL_UL");
    }

    private void Update_Procedure_SuiviImpaye()
    {
        // Collects bills of the given accounting group that are unpaid (ResteAPayer>0), not
        // cancelled and already invoiced into a temp table, and a filter flag set to 0 turns that
        // filter off. DtEmission starts as DtMiseEnFact and is replaced by the title date when one
        // exists, so a bill invoiced after @DtMaxEmissionFact but titled before it is still
        // returned. A NULL flag matches neither branch, so no rows are returned.
        EnqueueWithInfo("""
							ALTER PROCEDURE dbo.sp_SuiviImpaye
							       @DtMaxEmissionFact datetime,
							       @FiltrerGroupePrestation bit,
							       @GroupePrestation varchar(4),
							       @FiltrerOnlyCL bit,
							       @GroupeComptabilite varchar(4)
							AS
							BEGIN

							   /* Création d'une table temporaire */
							   CREATE TABLE #tmpSuiviImpaye(
							                [IdFacture] int NOT NULL,
							                [DtMiseEnFact] datetime NOT NULL,
							                [DtTitre] datetime NULL,
							                [DtEmission] datetime NULL)

							   /* Remplissage de la table temporaire */
							   INSERT INTO #tmpSuiviImpaye
							   SELECT fa.IdFacture,
							          fa.DtMiseEnFact,
							          ti.DtTitre,
							          fa.DtMiseEnFact AS DtEmission
							   FROM dbo.FAC_FACTURE fa
							   INNER JOIN dbo.FAC_PRESTATIONS prest ON fa.CdPrestation = prest.IdPrestation
							   INNER JOIN dbo.REF_ORGANISME org ON fa.CdOrganisme = org.IdOrganisme
							   INNER JOIN dbo.REF_COMPTABILITE cpt ON org.CodeComptabilite = cpt.IdComptabilite
							   LEFT JOIN (SELECT * FROM remote.arsoe_CL_UL WHERE TDaCes IS NULL) ul ON fa.NumeroTiers = ul.Cheptel
							   LEFT JOIN dbo.FAC_MUSE_TITRE ti ON fa.CdMuseTitre = ti.IdMuseTitre
							   WHERE ((fa.ResteAPayer>0)
							      AND (fa.DtMiseEnFact IS NOT NULL)
							      AND (((@FiltrerGroupePrestation=1) AND (prest.Groupe=@GroupePrestation)) OR (@FiltrerGroupePrestation=0))
							      AND (((@FiltrerOnlyCL=1) AND (ul.Cheptel IS NOT NULL)) OR (@FiltrerOnlyCL=0))
							      AND (fa.Annule=0)
							      AND (cpt.Groupe=@GroupeComptabilite));

							  /* Mise à jour de DtEmission s'il y a un titre */
							  UPDATE #tmpSuiviImpaye
							  SET DtEmission=DtTitre
							  WHERE DtTitre IS NOT NULL;

							  /* Renvoi des factures où DtEmission<=@DtMaxEmissionFact */
							  SELECT fa.*
							  FROM dbo.FAC_FACTURE fa
							  INNER JOIN #tmpSuiviImpaye imp ON fa.IdFacture = imp.IdFacture
							  WHERE (imp.DtEmission<=@DtMaxEmissionFact);

							  /* Suppression de la table temporaire */
							  DROP TABLE #tmpSuiviImpaye;

							END
							""");
    }
}
