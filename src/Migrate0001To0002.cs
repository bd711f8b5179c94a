/*
 * Creates, in the muse schema, one view per table named in Create_Remotes plus lookup procedures
 * over those views, each passed as SQL text to the inherited EnqueueWithInfo. FillSqlCommands sets
 * the order: the remote synonyms, then the muse schema, then each table's view followed by its
 * procedures. The order matters because SQL Server resolves the objects a CREATE VIEW names when
 * the view is created, so each view must come after its synonym and after the schema it lives in.
 * Each view is a SELECT * over remote.muse_<table>, the name formed from the 'muse' and table
 * arguments given to EnqueueCreateSynonym.
 */
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using System;

namespace Lordaren.InterServices.Data.Migrations
{
    /// <summary>
    /// Keep one CREATE statement per EnqueueWithInfo call: SQL Server requires CREATE VIEW and
    /// CREATE PROCEDURE to be the first statement of their batch, so two of them in one string
    /// would be rejected if that string is sent as one batch.
    /// </summary>
    internal class Migrate0001To0002
        : BaseSqlServerDapperUpdater
    {
        public Migrate0001To0002(IServiceProvider serviceProvider)
            : base(LordarenDatabases.InterServicesNew, serviceProvider)
        {
            // Create_Remotes points every synonym into the database that DBStore.DatabaseName
            // returns for Elevage; Migrate0002To0003 makes this same call with 4 instead of 3.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 3);
        }

        /// <summary>
        /// Views and procedures refer to each other by name, so the calls follow the dependencies:
        /// synonyms before the views that read them, the muse schema before any muse object, and,
        /// within each Create_ method, the view before the procedures that select from it.
        /// Procedures alone could be reordered, since SQL Server resolves names in a procedure body
        /// when it first runs, but views could not.
        /// </summary>
        protected override void FillSqlCommands()
        {
            Create_Remotes();
            // Must come before Create_MS_ENL and the rest: CREATE VIEW muse.MS_ENL fails if the
            // muse schema does not yet exist.
            EnqueueCreateSchema("muse", "dbo");
            Create_MS_ENL();
            Create_MS_PRD();
            Create_MS_PRI();
            Create_MS_PVE();
            Create_MS_RIB();
            Create_MS_TIE();
            Create_MS_TRG();
            Create_MS_VAP();
            Create_SUIVI_MAJ_MUSE();
        }

        private void Create_Remotes()
        {
            // Resolved once and shared by all nine synonym calls, so every synonym targets the
            // same database; the database name never appears in the view text, which names only
            // remote.muse_<table>.
            string dbElevage = DBStore.DatabaseName(LordarenDatabases.Elevage);

            // Each view below reads remote.muse_<table>, matching the 'remote' schema and the
            // 'muse' and table arguments here, e.g. remote.muse_MS_ENL for this call. Adding a
            // table means adding both a synonym here and a view whose FROM clause uses that
            // combined name, or its CREATE VIEW will not resolve.
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_ENL");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_PRD");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_PRI");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_PVE");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_RIB");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_TIE");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_TRG");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "MS_VAP");
            EnqueueCreateSynonym("remote", dbElevage, "muse", "SUIVI_MAJ_MUSE");
        }

        private void Create_MS_ENL()
        {
            // SELECT * in a view is expanded to the source's columns when the view is created, so
            // columns added to the remote table later stay invisible here until the view is
            // refreshed or recreated; the procedures on it return that same expanded set.
            EnqueueWithInfo("CREATE VIEW muse.MS_ENL" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_ENL;");
            // Filters on all seven listed columns with equality, so a NULL argument matches
            // nothing, as NULL = NULL is not true. SQL Server cuts a too-long varchar argument to
            // its declared size before the comparison: a six-character @COETAB keeps only its
            // first five characters and may then match a different value.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_ENL_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COCOMP varchar(2)," + Environment.NewLine +
                            "       @TYLIQU varchar(2)," + Environment.NewLine +
                            "       @EXERCI int," + Environment.NewLine +
                            "       @JOLIQU varchar(2)," + Environment.NewLine +
                            "       @NULIQU int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_ENL" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB)" + Environment.NewLine +
                            "        AND (COCOMP=@COCOMP) AND (TYLIQU=@TYLIQU) AND (EXERCI=@EXERCI)" + Environment.NewLine +
                            "        AND (JOLIQU=@JOLIQU) AND (NULIQU=@NULIQU));" + Environment.NewLine +
                            "END");
            // Shares the first five filters with sp_get_MS_ENL_Pk but replaces JOLIQU and NULIQU
            // with NUMAND, so it returns several rows when more than one row carries that NUMAND
            // under the same five values.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_ENL_Titre" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COCOMP varchar(2)," + Environment.NewLine +
                            "       @TYLIQU varchar(2)," + Environment.NewLine +
                            "       @EXERCI int," + Environment.NewLine +
                            "       @NUMAND int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_ENL" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB)" + Environment.NewLine +
                            "        AND (COCOMP=@COCOMP) AND (TYLIQU=@TYLIQU) AND (EXERCI=@EXERCI)" + Environment.NewLine +
                            "        AND (NUMAND=@NUMAND));" + Environment.NewLine +
                            "END");
            // TYLIQU is fixed to the literal 'DR' instead of being a parameter, and rows are
            // matched on REMAND rather than NUMAND; every MS_ENL row with TYLIQU 'DR' and the
            // given five values comes back, in no guaranteed order since there is no ORDER BY.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_getcol_MS_ENL_DiminutionsRecette" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COCOMP varchar(2)," + Environment.NewLine +
                            "       @EXERCI int," + Environment.NewLine +
                            "       @REMAND int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_ENL" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite)" + Environment.NewLine +
                            "        AND (COETAB=@COETAB)" + Environment.NewLine +
                            "        AND (COCOMP=@COCOMP)" + Environment.NewLine +
                            "        AND (EXERCI=@EXERCI)" + Environment.NewLine +
                            "        AND (REMAND=@REMAND)" + Environment.NewLine +
                            "        AND (TYLIQU='DR'));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_PRD()
        {
            // MS_PRD is matched on three columns, CdComptabilite, COETAB and COPROD; COPROD takes
            // up to 15 characters, the same size used for COPROD in the MS_PRI and MS_VAP
            // procedures.
            EnqueueWithInfo("CREATE VIEW muse.MS_PRD" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_PRD;");
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_PRD_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COPROD varchar(15)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_PRD" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (COPROD=@COPROD));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_PRI()
        {
            // Same three columns as sp_get_MS_PRD_Pk plus COCOMP, so one COPROD can yield a
            // separate MS_PRI row for each COCOMP.
            EnqueueWithInfo("CREATE VIEW muse.MS_PRI" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_PRI;");
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_PRI_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COPROD varchar(15)," + Environment.NewLine +
                            "       @COCOMP varchar(2)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_PRI" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (COPROD=@COPROD) AND (COCOMP=@COCOMP));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_PVE()
        {
            EnqueueWithInfo("CREATE VIEW muse.MS_PVE" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_PVE;");
            // Unlike the Pk procedures this one has no CdComptabilite filter, so a NUMBAF and
            // COJOUR pair returns its matching rows for every CdComptabilite at once.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_PVE_NumBaf" + Environment.NewLine +
                            "       @NUMBAF varchar(30)," + Environment.NewLine +
                            "       @COJOUR varchar(2)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_PVE" + Environment.NewLine +
                            "     WHERE ((NUMBAF=@NUMBAF) AND (COJOUR=@COJOUR));" + Environment.NewLine +
                            "END");
            // Reaches MS_PVE from an OppCleRdo through two inner joins: OPPORTUNITY rows give
            // OppId, BAF rows with that BfNumCde give BfCodeId, and PVE rows whose NUMBAF equals
            // it are returned. A PVE row is repeated once per matching BAF and OPPORTUNITY pair,
            // and rows lacking a match on either join are dropped. The octave tables are resolved
            // when the procedure runs, not when it is created.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_PVE_Octagri_OppCleRdo" + Environment.NewLine +
                            "       @OppCleRdo varchar(50)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT p.*" + Environment.NewLine +
                            "     FROM muse.MS_PVE p" + Environment.NewLine +
                            "     INNER JOIN octave.BAF b ON (p.NUMBAF = b.BfCodeId)" + Environment.NewLine +
                            "     INNER JOIN octave.OPPORTUNITY o ON (b.BfNumCde = o.OppId)" + Environment.NewLine +
                            "     WHERE o.OppCleRdo=@OppCleRdo;" + Environment.NewLine +
                            "END");
            // Six-column match: adds EXERCI, COJOUR and NUPIEC to CdComptabilite, COETAB and
            // COCOMP.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_PVE_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COCOMP varchar(2)," + Environment.NewLine +
                            "       @EXERCI int," + Environment.NewLine +
                            "       @COJOUR varchar(2)," + Environment.NewLine +
                            "       @NUPIEC int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_PVE" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB)" + Environment.NewLine +
                            "        AND (COCOMP=@COCOMP) AND (EXERCI=@EXERCI)" + Environment.NewLine +
                            "        AND (COJOUR=@COJOUR) AND (NUPIEC=@NUPIEC));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_RIB()
        {
            EnqueueWithInfo("CREATE VIEW muse.MS_RIB" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_RIB;");
            // MOPAIE is compared with LIKE, so a caller can pass a pattern: '%' accepts any
            // non-NULL MOPAIE, while a value with no wildcard behaves much like equality. Only
            // rows whose STARIB is 'A' are returned, and the other filters are exact matches.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_RIB_ForInitSEPA" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @NATIER varchar(1)," + Environment.NewLine +
                            "       @COTIER varchar(15)," + Environment.NewLine +
                            "       @NUIBAN varchar(34)," + Environment.NewLine +
                            "       @MOPAIE varchar(2)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_RIB" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (NATIER=@NATIER) AND (COTIER=@COTIER)" + Environment.NewLine +
                            "        AND (NUIBAN=@NUIBAN) AND (MOPAIE like @MOPAIE) AND (STARIB='A'));" + Environment.NewLine +
                            "END");
            // Matches on NUMRIB with no STARIB or MOPAIE condition, so it returns the row whatever
            // its STARIB, whereas sp_get_MS_RIB_ForInitSEPA keeps only STARIB 'A'.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_RIB_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @NATIER varchar(1)," + Environment.NewLine +
                            "       @COTIER varchar(15)," + Environment.NewLine +
                            "       @NUMRIB int" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_RIB" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (NATIER=@NATIER) AND (COTIER=@COTIER) AND (NUMRIB=@NUMRIB));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_TIE()
        {
            EnqueueWithInfo("CREATE VIEW muse.MS_TIE" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_TIE;");
            // Four-column match; NATIER is declared varchar(1), so a longer argument is cut to its
            // first character before comparing.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_TIE_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @NATIER varchar(1)," + Environment.NewLine +
                            "       @COTIER varchar(15)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_TIE" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (NATIER=@NATIER) AND (COTIER=@COTIER));" + Environment.NewLine +
                            "END");
            // Returns every MS_TIE row for the CdComptabilite whose TARECL is non-zero; rows with
            // a NULL TARECL are excluded too, because NULL <> 0 is not true.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_getcol_MS_TIE_AvecRemise" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_TIE" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (TARECL<>0));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_TRG()
        {
            EnqueueWithInfo("CREATE VIEW muse.MS_TRG" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_TRG;");
            // MS_TRG is matched here on CdComptabilite and IDTIGR only; the lowercase 'and' means
            // the same in T-SQL.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_TRG_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @IDTIGR varchar(15)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_TRG" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) and (IDTIGR=@IDTIGR));" + Environment.NewLine +
                            "END");
        }

        private void Create_MS_VAP()
        {
            EnqueueWithInfo("CREATE VIEW muse.MS_VAP" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_MS_VAP;");
            // Exact match on four columns including SEANAL, so it returns the rows for one SEANAL
            // value of a product; sp_getcol_MS_VAP_Produit drops SEANAL to list all of them.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_MS_VAP_Pk" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COPROD varchar(15)," + Environment.NewLine +
                            "       @SEANAL varchar(12)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_VAP" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (COPROD=@COPROD) AND (SEANAL=@SEANAL));" + Environment.NewLine +
                            "END");
            // Same filter as sp_get_MS_VAP_Pk without SEANAL, so a product yields one row per
            // SEANAL row stored for it, in no guaranteed order.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_getcol_MS_VAP_Produit" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @COETAB varchar(5)," + Environment.NewLine +
                            "       @COPROD varchar(15)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.MS_VAP" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (COETAB=@COETAB) AND (COPROD=@COPROD));" + Environment.NewLine +
                            "END");
        }

        private void Create_SUIVI_MAJ_MUSE()
        {
            // SUIVI_MAJ_MUSE keeps its own name in both the synonym and the view, reached as
            // remote.muse_SUIVI_MAJ_MUSE like the MS_ tables.
            EnqueueWithInfo("CREATE VIEW muse.SUIVI_MAJ_MUSE" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "  SELECT *" + Environment.NewLine +
                            "  FROM remote.muse_SUIVI_MAJ_MUSE;");
            // Looks rows up by CdComptabilite and a TableName of up to 30 characters; a longer
            // name is cut to 30 before the comparison, so two names sharing their first 30
            // characters cannot be told apart.
            EnqueueWithInfo("CREATE PROCEDURE muse.sp_get_SUIVI_MAJ_MUSE_ComptaTableName" + Environment.NewLine +
                            "       @CdComptabilite varchar(3)," + Environment.NewLine +
                            "       @TableName varchar(30)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            "     SELECT * FROM muse.SUIVI_MAJ_MUSE" + Environment.NewLine +
                            "     WHERE ((CdComptabilite=@CdComptabilite) AND (TableName=@TableName));" + Environment.NewLine +
                            "END");
        }
    }
}
