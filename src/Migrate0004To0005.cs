/*
 * Builds a schema migration for the InterServicesNew database that exposes views from the Elevage
 * database under local names. FillSqlCommands first queues 25 synonyms in a local "remote" schema,
 * each pointing at a view in the Elevage database. It then queues one local dbo view per synonym
 * that selects from it. The fac and ipg views pass every column through with SELECT *, while the
 * dbo views list their columns and rename CodeOctagri to CodeOctave. All statements are only
 * enqueued here; the base updater decides when and how they run.
 */
using System;
using Lordaren.Core.Data;
using GallaTor.Data;
using GallaTor.Data.SqlServer;

namespace Lordaren.InterServices.Data.Migrations
{
    /// <summary>
    /// Migration step whose target database is chosen in the constructor; its SQL is built only by
    /// FillSqlCommands and the private helpers below, all of which append to the base class queue.
    /// </summary>
    internal class Migrate0004To0005 : BaseSqlServerDapperUpdater
    {
        #region Constructors

        /// <summary>
        /// Binds this updater to InterServicesNew and hands the service provider to the base class,
        /// which supplies DBStore and the Enqueue helpers used below.
        /// </summary>
        public Migrate0004To0005(IServiceProvider serviceProvider)
            : base(LordarenDatabases.InterServicesNew, serviceProvider)
        {
            // Registers Elevage as a neighbor database with the value 16 so the base class can
            // check it before this migration runs; the synonyms created below point into that
            // database.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 16);
        }

        #endregion

        #region Abstract Method Implementations

        /// <summary>
        /// Fills the command queue in a fixed order: synonyms first, then the views that read them.
        /// </summary>
        protected override void FillSqlCommands()
        {
            // SQL Server resolves the objects a view references when CREATE VIEW runs, so each
            // remote.* synonym must already exist; moving this call after the view helpers would
            // make every CREATE VIEW below fail when the queue runs in order.
            Create_Remotes();
            // The three view helpers only depend on the synonyms, not on each other, so their
            // relative order is free.
            Create_FakeTables_Fac();
            Create_FakeTables_Ipg();
            Create_FakeTables_Dbo();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Creates one synonym in the "remote" schema for each Elevage view used by this migration:
        /// 18 from fac, 1 from ipg and 6 from dbo.
        /// </summary>
        private void Create_Remotes()
        {
            // The Elevage database name is looked up through DBStore instead of being written into
            // the SQL, so the synonyms follow whatever name that database has in the current
            // environment.
            string elevageDatabaseName = this.DBStore.DatabaseName(LordarenDatabases.Elevage);

            // The views below read these synonyms as remote.<source schema>_<view name>, for
            // example remote.fac_V_FACTURE, so a synonym added or renamed here needs a matching
            // FROM clause in the view helpers.
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_A_FACTURER");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_ARTICLE");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_ARTICLE_TOTAL");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_Bordereau");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_BordereauATM");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_BordereauATMDetail");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_Cotisation");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_Facture");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BILAN_CVO_TransfertDetteAtm");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_BORDEREAU");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_CDE_DOC_CIRC");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_EDI_HISTO_FAC");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_FACTURE");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_FACTURE_COTISATION");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_FACTURE_RDO");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_PAIEMENT_BORDEREAU");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_PAIEMENT_TOTAL");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "fac", "V_VISU_FACTURE");

            // Only one ipg view is bridged; its local view is created in Create_FakeTables_Ipg.
            EnqueueCreateSynonym("remote", elevageDatabaseName, "ipg", "V_INVENTAIRE_DOC_CIRC");

            // These six dbo synonyms feed the column-listed views in Create_FakeTables_Dbo, one
            // view per synonym.
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_DERNIER_IPA_BOV");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_DERNIER_IPA_OVICAP");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_IPA_BOV");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_IPA_OVICAP");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_IPA_PORC");
            EnqueueCreateSynonym("remote", elevageDatabaseName, "dbo", "V_IPA_VOLAILLE");
        }

        /// <summary>
        /// Creates 18 local views, one per fac synonym, each named with a V_FAC_ prefix and
        /// returning every remote column unchanged.
        /// </summary>
        private void Create_FakeTables_Fac()
        {
            // Each view is a separate enqueued command because CREATE VIEW must be the only
            // statement in its batch. Plain CREATE VIEW fails if the view already exists, so this
            // step expects none of these names in the target database.
            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_A_FACTURER" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_A_FACTURER;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_ARTICLE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_ARTICLE;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_ARTICLE_TOTAL" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_ARTICLE_TOTAL;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_Bordereau" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_Bordereau;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_BordereauATM" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_BordereauATM;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_BordereauATMDetail" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_BordereauATMDetail;");

            // The local name does not mirror the remote one here:
            // V_FAC_BILAN_CVO_ComplementCotisation reads remote.fac_V_BILAN_CVO_Cotisation, so
            // searching by the remote name will not find this view.
            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_ComplementCotisation" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_Cotisation;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_Facture" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_Facture;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BILAN_CVO_TransfertDetteAtm" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BILAN_CVO_TransfertDetteAtm;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_BORDEREAU" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_BORDEREAU;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_CDE_DOC_CIRC" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_CDE_DOC_CIRC;");

            // Another renamed pair: the local V_FAC_EDI_HISTO reads remote.fac_V_EDI_HISTO_FAC,
            // dropping the trailing _FAC.
            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_EDI_HISTO" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_EDI_HISTO_FAC;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_FACTURE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_FACTURE;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_FACTURE_COTISATION" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_FACTURE_COTISATION;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_FACTURE_RDO" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_FACTURE_RDO;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_PAIEMENT_BORDEREAU" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_PAIEMENT_BORDEREAU;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_PAIEMENT_TOTAL" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_PAIEMENT_TOTAL;");

            EnqueueWithInfo("CREATE VIEW dbo.V_FAC_VISU_FACTURE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.fac_V_VISU_FACTURE;");
        }

        /// <summary>
        /// Creates the single ipg pass-through view, which keeps the remote view's name but lives
        /// in the local dbo schema.
        /// </summary>
        private void Create_FakeTables_Ipg()
        {
            // With SELECT * SQL Server fixes the view's column list when it is created, so columns
            // added later to the remote view stay hidden until the view is refreshed or recreated.
            EnqueueWithInfo("CREATE VIEW dbo.V_INVENTAIRE_DOC_CIRC" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.ipg_V_INVENTAIRE_DOC_CIRC;");
        }

        /// <summary>
        /// Creates the six dbo views with explicit column lists, so each exposes exactly the named
        /// columns regardless of what else the remote views return.
        /// </summary>
        private void Create_FakeTables_Dbo()
        {
            // Every dbo view renames CodeOctagri to CodeOctave, so code reading these views must
            // use CodeOctave. The column list here is identical to V_IPA_BOV below, and the two
            // should be changed together.
            EnqueueWithInfo("CREATE VIEW dbo.V_DERNIER_IPA_BOV" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT Jour," + Environment.NewLine +
"         Mois," + Environment.NewLine +
"         Annee," + Environment.NewLine +
"         Date," + Environment.NewLine +
"         CpCheptel," + Environment.NewLine +
"         Cheptel," + Environment.NewLine +
"         MA_LA_0_3," + Environment.NewLine +
"         MA_VI_0_3," + Environment.NewLine +
"         MA_MI_0_3," + Environment.NewLine +
"         MA_LA_3_6," + Environment.NewLine +
"         MA_VI_3_6," + Environment.NewLine +
"         MA_MI_3_6," + Environment.NewLine +
"         MA_LA_6_12," + Environment.NewLine +
"         MA_VI_6_12," + Environment.NewLine +
"         MA_MI_6_12," + Environment.NewLine +
"         MA_LA_12_18," + Environment.NewLine +
"         MA_VI_12_18," + Environment.NewLine +
"         MA_MI_12_18," + Environment.NewLine +
"         MA_LA_18_24," + Environment.NewLine +
"         MA_VI_18_24," + Environment.NewLine +
"         MA_MI_18_24," + Environment.NewLine +
"         MA_LA_24," + Environment.NewLine +
"         MA_VI_24," + Environment.NewLine +
"         MA_MI_24," + Environment.NewLine +
"         GE_LA_0_3," + Environment.NewLine +
"         GE_VI_0_3," + Environment.NewLine +
"         GE_MI_0_3," + Environment.NewLine +
"         GE_LA_3_6," + Environment.NewLine +
"         GE_VI_3_6," + Environment.NewLine +
"         GE_MI_3_6," + Environment.NewLine +
"         GE_LA_6_12," + Environment.NewLine +
"         GE_VI_6_12," + Environment.NewLine +
"         GE_MI_6_12," + Environment.NewLine +
"         GE_LA_12_18," + Environment.NewLine +
"         GE_VI_12_18," + Environment.NewLine +
"         GE_MI_12_18," + Environment.NewLine +
"         GE_LA_18_24," + Environment.NewLine +
"         GE_VI_18_24," + Environment.NewLine +
"         GE_MI_18_24," + Environment.NewLine +
"         GE_LA_24," + Environment.NewLine +
"         GE_VI_24," + Environment.NewLine +
"         GE_MI_24," + Environment.NewLine +
"         VACHES_LA," + Environment.NewLine +
"         VACHES_VI," + Environment.NewLine +
"         VACHES_MI," + Environment.NewLine +
"         GE_LA_TOT," + Environment.NewLine +
"         MA_LA_TOT," + Environment.NewLine +
"         GE_VI_TOT," + Environment.NewLine +
"         MA_VI_TOT," + Environment.NewLine +
"         GE_MI_TOT," + Environment.NewLine +
"         MA_MI_TOT," + Environment.NewLine +
"         GE_TOTAL," + Environment.NewLine +
"         VA_TOTAL," + Environment.NewLine +
"         MA_TOTAL," + Environment.NewLine +
"         TOTAL_LA," + Environment.NewLine +
"         TOTAL_VI," + Environment.NewLine +
"         TOTAL_MI," + Environment.NewLine +
"         TOTAL," + Environment.NewLine +
"         NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_DERNIER_IPA_BOV;");

            // The tab characters inside some column lines are whitespace only and do not change
            // the SQL. This list is identical to V_IPA_OVICAP below.
            EnqueueWithInfo("CREATE VIEW dbo.V_DERNIER_IPA_OVICAP" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT Annee," + Environment.NewLine +
"         OvinsLaitReproducteurs," + Environment.NewLine +
"  \t\t OvinsViandeReproducteurs," + Environment.NewLine +
"         OvinsReproducteurs," + Environment.NewLine +
"         OvinsLaitAnneePassee," + Environment.NewLine +
"         OvinsViandeAnneePassee," + Environment.NewLine +
"         OvinsAnneePasse," + Environment.NewLine +
"         OvinsEngraissesAnneePassee," + Environment.NewLine +
"         CaprinsLaitReproducteurs," + Environment.NewLine +
"  \t\t CaprinsViandeReproducteurs," + Environment.NewLine +
"         CaprinsReproducteurs," + Environment.NewLine +
"         CaprinsLaitAnneePassee," + Environment.NewLine +
"         CaprinsViandeAnneePassee," + Environment.NewLine +
"         CaprinsAnneePasse," + Environment.NewLine +
"         CaprinsEngraissesAnneePassee," + Environment.NewLine +
"         NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_DERNIER_IPA_OVICAP;");

            // Same column list and CodeOctave alias as V_DERNIER_IPA_BOV, read from
            // remote.dbo_V_IPA_BOV instead of the latest-only source.
            EnqueueWithInfo("CREATE VIEW dbo.V_IPA_BOV" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT Jour," + Environment.NewLine +
"         Mois," + Environment.NewLine +
"         Annee," + Environment.NewLine +
"         Date," + Environment.NewLine +
"         CpCheptel," + Environment.NewLine +
"         Cheptel," + Environment.NewLine +
"         MA_LA_0_3," + Environment.NewLine +
"         MA_VI_0_3," + Environment.NewLine +
"         MA_MI_0_3," + Environment.NewLine +
"         MA_LA_3_6," + Environment.NewLine +
"         MA_VI_3_6," + Environment.NewLine +
"         MA_MI_3_6," + Environment.NewLine +
"         MA_LA_6_12," + Environment.NewLine +
"         MA_VI_6_12," + Environment.NewLine +
"         MA_MI_6_12," + Environment.NewLine +
"         MA_LA_12_18," + Environment.NewLine +
"         MA_VI_12_18," + Environment.NewLine +
"         MA_MI_12_18," + Environment.NewLine +
"         MA_LA_18_24," + Environment.NewLine +
"         MA_VI_18_24," + Environment.NewLine +
"         MA_MI_18_24," + Environment.NewLine +
"         MA_LA_24," + Environment.NewLine +
"         MA_VI_24," + Environment.NewLine +
"         MA_MI_24," + Environment.NewLine +
"         GE_LA_0_3," + Environment.NewLine +
"         GE_VI_0_3," + Environment.NewLine +
"         GE_MI_0_3," + Environment.NewLine +
"         GE_LA_3_6," + Environment.NewLine +
"         GE_VI_3_6," + Environment.NewLine +
"         GE_MI_3_6," + Environment.NewLine +
"         GE_LA_6_12," + Environment.NewLine +
"         GE_VI_6_12," + Environment.NewLine +
"         GE_MI_6_12," + Environment.NewLine +
"         GE_LA_12_18," + Environment.NewLine +
"         GE_VI_12_18," + Environment.NewLine +
"         GE_MI_12_18," + Environment.NewLine +
"         GE_LA_18_24," + Environment.NewLine +
"         GE_VI_18_24," + Environment.NewLine +
"         GE_MI_18_24," + Environment.NewLine +
"         GE_LA_24," + Environment.NewLine +
"         GE_VI_24," + Environment.NewLine +
"         GE_MI_24," + Environment.NewLine +
"         VACHES_LA," + Environment.NewLine +
"         VACHES_VI," + Environment.NewLine +
"         VACHES_MI," + Environment.NewLine +
"         GE_LA_TOT," + Environment.NewLine +
"         MA_LA_TOT," + Environment.NewLine +
"         GE_VI_TOT," + Environment.NewLine +
"         MA_VI_TOT," + Environment.NewLine +
"         GE_MI_TOT," + Environment.NewLine +
"         MA_MI_TOT," + Environment.NewLine +
"         GE_TOTAL," + Environment.NewLine +
"         VA_TOTAL," + Environment.NewLine +
"         MA_TOTAL," + Environment.NewLine +
"         TOTAL_LA," + Environment.NewLine +
"         TOTAL_VI," + Environment.NewLine +
"         TOTAL_MI," + Environment.NewLine +
"         TOTAL," + Environment.NewLine +
"         NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_IPA_BOV;");

            // Mirrors V_DERNIER_IPA_OVICAP column for column, reading from
            // remote.dbo_V_IPA_OVICAP.
            EnqueueWithInfo("CREATE VIEW dbo.V_IPA_OVICAP" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT Annee," + Environment.NewLine +
"         OvinsLaitReproducteurs," + Environment.NewLine +
"  \t\t OvinsViandeReproducteurs," + Environment.NewLine +
"         OvinsReproducteurs," + Environment.NewLine +
"         OvinsLaitAnneePassee," + Environment.NewLine +
"         OvinsViandeAnneePassee," + Environment.NewLine +
"         OvinsAnneePasse," + Environment.NewLine +
"         OvinsEngraissesAnneePassee," + Environment.NewLine +
"         CaprinsLaitReproducteurs," + Environment.NewLine +
"  \t\t CaprinsViandeReproducteurs," + Environment.NewLine +
"         CaprinsReproducteurs," + Environment.NewLine +
"         CaprinsLaitAnneePassee," + Environment.NewLine +
"         CaprinsViandeAnneePassee," + Environment.NewLine +
"         CaprinsAnneePasse," + Environment.NewLine +
"         CaprinsEngraissesAnneePassee," + Environment.NewLine +
"         NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_IPA_OVICAP;");

            // Exposes only the two activity dates plus the identifier columns shared by all dbo
            // views, ending with the CodeOctave alias and the Siren/Siret pairs.
            EnqueueWithInfo("CREATE VIEW dbo.V_IPA_PORC" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT DateDebutActivite," + Environment.NewLine +
"  \t\t DateFinActivite," + Environment.NewLine +
"  \t\t NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_IPA_PORC;");

            // Same column list as V_IPA_PORC, read from remote.dbo_V_IPA_VOLAILLE. It is the last
            // command queued, so every synonym above exists before it runs in order.
            EnqueueWithInfo("CREATE VIEW dbo.V_IPA_VOLAILLE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT DateDebutActivite," + Environment.NewLine +
"  \t\t DateFinActivite," + Environment.NewLine +
"  \t\t NumCheptel," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         ExternalTableId," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit" + Environment.NewLine +
"  FROM remote.dbo_V_IPA_VOLAILLE;");
        }

        #endregion
    }
}
