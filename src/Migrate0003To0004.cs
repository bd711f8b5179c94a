/*
 * Upgrades the InterServices database schema from version 0003 to 0004 by exposing tables of the
 * Elevage database as local objects. The constructor targets InterServicesNew and declares a
 * requirement on Elevage before anything runs. FillSqlCommands then queues all statements in two
 * phases. First it queues a synonym in the remote schema for every table that is read, grouped
 * under the fac, ipg and ref source schemas. Then it queues one dbo view per synonym that selects
 * from it, so existing queries can keep using local table names. All 49 synonyms are queued before
 * any view, and that order matters: each view's FROM clause names one of these synonyms.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations
{
    /// <summary>
    /// Migration du schéma InterServices de la version 0003 à 0004
    /// </summary>
    internal class Migrate0003To0004 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// The base constructor gets the InterServicesNew database key, so all queued statements
        /// run there, while the synonyms point into Elevage.
        /// </summary>
        public Migrate0003To0004(IServiceProvider serviceProvider)
            : base(LordarenDatabases.InterServicesNew, serviceProvider)
        {
            // Declares Elevage, with the value 15, as a neighbouring database this migration
            // depends on, because every view below ends up reading Elevage tables. Do not change
            // the number without knowing what the base class checks.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 15);
        }

        /// <summary>
        /// Only queues SQL through the base class helpers and executes nothing itself. The order of
        /// the calls below is the order the statements are queued.
        /// </summary>
        protected override void FillSqlCommands()
        {
            // Must stay first: CREATE VIEW needs the objects in its FROM clause to exist when it
            // runs, so the synonyms have to be queued ahead of every view.
            Create_Remotes();

            // The three view groups read disjoint sets of synonyms and do not depend on each
            // other, so their relative order is free.
            Create_FakeTables_Fac();
            Create_FakeTables_Ipg();
            Create_FakeTables_Ref();
        }

        /// <summary>
        /// Resolves the physical name of the Elevage database once through DBStore and reuses it
        /// for every synonym, so each one points to the right database on each server. The views
        /// below read names such as remote.fac_ARTICLE, built from the source schema and table name
        /// passed here, so renaming an argument here also renames the object the matching view must
        /// select from.
        /// </summary>
        private void Create_Remotes()
        {
            // opérations d'import remote
            var baseName = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // The fac block has 42 entries, one per view in Create_FakeTables_Fac. Adding a table
            // means adding both a synonym here and a view there.
            EnqueueCreateSynonym("remote", baseName, "fac", "CVO_LISTE_VOLAILLE");
            EnqueueCreateSynonym("remote", baseName, "fac", "ADH_PREL_AUTO");
            EnqueueCreateSynonym("remote", baseName, "fac", "ARTICLE");
            EnqueueCreateSynonym("remote", baseName, "fac", "BILAN_CVO");
            EnqueueCreateSynonym("remote", baseName, "fac", "BORDEREAU");
            EnqueueCreateSynonym("remote", baseName, "fac", "BORDEREAU_ATM");
            EnqueueCreateSynonym("remote", baseName, "fac", "BORDEREAU_ATM_DETAIL");
            EnqueueCreateSynonym("remote", baseName, "fac", "CATEGORIE_ARTICLE");
            EnqueueCreateSynonym("remote", baseName, "fac", "CATEGORIE_PRESTATIONS");
            EnqueueCreateSynonym("remote", baseName, "fac", "CDE_ARTICLE");
            EnqueueCreateSynonym("remote", baseName, "fac", "COMMANDE");
            EnqueueCreateSynonym("remote", baseName, "fac", "LOTCOMMANDES");
            EnqueueCreateSynonym("remote", baseName, "fac", "COTISATION");
            EnqueueCreateSynonym("remote", baseName, "fac", "COTISATION_VOLAILLES");
            EnqueueCreateSynonym("remote", baseName, "fac", "COMPTE_ANALYTIQUE");
            EnqueueCreateSynonym("remote", baseName, "fac", "COMPTE_BUDGETAIRE");
            EnqueueCreateSynonym("remote", baseName, "fac", "DEMANDE_FACTURATION");
            EnqueueCreateSynonym("remote", baseName, "fac", "DIMINUTION");
            EnqueueCreateSynonym("remote", baseName, "fac", "EDI_HISTO_FAC");
            EnqueueCreateSynonym("remote", baseName, "fac", "EDI_HISTO_SUIVI_FAC");
            EnqueueCreateSynonym("remote", baseName, "fac", "EDI_TYPEEDITION_FAC");
            EnqueueCreateSynonym("remote", baseName, "fac", "FACTURE");
            EnqueueCreateSynonym("remote", baseName, "fac", "LIAISON_COTISATION");
            EnqueueCreateSynonym("remote", baseName, "fac", "LOTPAIEMENTS");
            EnqueueCreateSynonym("remote", baseName, "fac", "MAINTENANCE_FAC");
            EnqueueCreateSynonym("remote", baseName, "fac", "MUSE_RESTE");
            EnqueueCreateSynonym("remote", baseName, "fac", "MUSE_SEPA");
            EnqueueCreateSynonym("remote", baseName, "fac", "MUSE_TITRE");
            EnqueueCreateSynonym("remote", baseName, "fac", "OFFRE_SERVICE");
            EnqueueCreateSynonym("remote", baseName, "fac", "PAIEMENT");
            EnqueueCreateSynonym("remote", baseName, "fac", "PREL_AUTO_ECHEANCE");
            EnqueueCreateSynonym("remote", baseName, "fac", "PRESTATIONS");
            EnqueueCreateSynonym("remote", baseName, "fac", "REFERENCE_ARTICLES");
            EnqueueCreateSynonym("remote", baseName, "fac", "SECTEUR_TVA");
            EnqueueCreateSynonym("remote", baseName, "fac", "TARIF_ARTICLE");
            EnqueueCreateSynonym("remote", baseName, "fac", "TRANSFERT_DETTE_ATM");
            EnqueueCreateSynonym("remote", baseName, "fac", "TRANSFERT_DETTE_ATM_ENVOI");
            EnqueueCreateSynonym("remote", baseName, "fac", "TYPE_COTIS_ARTICLES");
            EnqueueCreateSynonym("remote", baseName, "fac", "TYPE_COTISATION");
            EnqueueCreateSynonym("remote", baseName, "fac", "TYPE_COTISATION_DETAIL_CDVOL");
            EnqueueCreateSynonym("remote", baseName, "fac", "VERSION_LISTE_COMPTA");
            EnqueueCreateSynonym("remote", baseName, "fac", "CATEGORIE_ATM_VOLAILLE");

            // Only one table comes from the ipg schema. Its view is created in
            // Create_FakeTables_Ipg.
            EnqueueCreateSynonym("remote", baseName, "ipg", "MVT_DOC_CIRC");

            // The six ref synonyms feed Create_FakeTables_Ref. REF_DIVERS and REF_PARAM keep their
            // own prefix, so the synonyms read remote.ref_REF_DIVERS and remote.ref_REF_PARAM.
            EnqueueCreateSynonym("remote", baseName, "ref", "COMPTABILITE");
            EnqueueCreateSynonym("remote", baseName, "ref", "COMPTABILITE_PARAM");
            EnqueueCreateSynonym("remote", baseName, "ref", "COMPTABILITE_SYNC");
            EnqueueCreateSynonym("remote", baseName, "ref", "REF_DIVERS");
            EnqueueCreateSynonym("remote", baseName, "ref", "ORGANISME");
            EnqueueCreateSynonym("remote", baseName, "ref", "REF_PARAM");
        }

        /// <summary>
        /// Most views add a FAC_ prefix to the remote table name, but several rename it further.
        /// These names are what dependent code sees, so they must not be aligned with the remote
        /// names.
        /// </summary>
        private void Create_FakeTables_Fac()
        {
            // Each CREATE VIEW is queued as its own statement because SQL Server requires CREATE
            // VIEW to be the first statement in its batch. Environment.NewLine only lays out the
            // stored view text. The statement fails if dbo already holds an object with the same
            // name. SELECT * fixes the column list when the view is created, so columns later
            // added to the Elevage table stay invisible until the view is refreshed or recreated.
            EnqueueWithInfo("CREATE VIEW dbo.CVO_LISTE_VOLAILLE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_CVO_LISTE_VOLAILLE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_ADH_PREL_AUTO" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_ADH_PREL_AUTO;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_ARTICLE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_ARTICLE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_BILAN_CVO" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_BILAN_CVO;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_BORDEREAU" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_BORDEREAU;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_BORDEREAU_ATM" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_BORDEREAU_ATM;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_BORDEREAU_ATM_DETAIL" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_BORDEREAU_ATM_DETAIL;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_CATEGORIE_ARTICLE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_CATEGORIE_ARTICLE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_CATEGORIE_PRESTATIONS" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_CATEGORIE_PRESTATIONS;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_CDE_ARTICLE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_CDE_ARTICLE;");

            // Example of a renamed view: the remote table COMMANDE is exposed as FAC_CDE_COMMANDE,
            // not FAC_COMMANDE.
            EnqueueWithInfo("CREATE VIEW dbo.FAC_CDE_COMMANDE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_COMMANDE;");

            // LOTCOMMANDES likewise gets the CDE_ infix, becoming FAC_CDE_LOTCOMMANDES.
            EnqueueWithInfo("CREATE VIEW dbo.FAC_CDE_LOTCOMMANDES" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_LOTCOMMANDES;");

            // COTISATION and COTISATION_VOLAILLES become FAC_COMPL_COTISATION and
            // FAC_COMPL_COTISATION_VOLAILLES.
            EnqueueWithInfo("CREATE VIEW dbo.FAC_COMPL_COTISATION" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_COTISATION;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_COMPL_COTISATION_VOLAILLES" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_COTISATION_VOLAILLES;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_COMPTE_ANALYTIQUE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_COMPTE_ANALYTIQUE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_COMPTE_BUDGETAIRE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_COMPTE_BUDGETAIRE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_DEMANDE_FACTURATION" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_DEMANDE_FACTURATION;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_DIMINUTION" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_DIMINUTION;");

            // The trailing _FAC of the remote names is dropped here and in the next two views:
            // EDI_HISTO_FAC becomes FAC_EDI_HISTO.
            EnqueueWithInfo("CREATE VIEW dbo.FAC_EDI_HISTO" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_EDI_HISTO_FAC;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_EDI_HISTO_SUIVI" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_EDI_HISTO_SUIVI_FAC;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_EDI_TYPEEDITION" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_EDI_TYPEEDITION_FAC;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_FACTURE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_FACTURE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_LIAISON_COTISATION" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.fac_LIAISON_COTISATION;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_LOTPAIEMENTS" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_LOTPAIEMENTS;");

            // MAINTENANCE_FAC loses its _FAC suffix and becomes FAC_MAINTENANCE, the same
            // treatment as the EDI tables.
            EnqueueWithInfo("CREATE VIEW dbo.FAC_MAINTENANCE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_MAINTENANCE_FAC;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_MUSE_RESTE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_MUSE_RESTE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_MUSE_SEPA" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.fac_MUSE_SEPA;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_MUSE_TITRE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_MUSE_TITRE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_OFFRE_SERVICE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_OFFRE_SERVICE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_PAIEMENT" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_PAIEMENT;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_PREL_AUTO_ECHEANCE" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.fac_PREL_AUTO_ECHEANCE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_PRESTATIONS" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_PRESTATIONS;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_REFERENCE_ARTICLES" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_REFERENCE_ARTICLES;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_SECTEUR_TVA" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_SECTEUR_TVA;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TARIF_ARTICLE" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_TARIF_ARTICLE;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TRANSFERT_DETTE_ATM" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_TRANSFERT_DETTE_ATM;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TRANSFERT_DETTE_ATM_ENVOI" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_TRANSFERT_DETTE_ATM_ENVOI;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TYPE_COTIS_ARTICLES" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_TYPE_COTIS_ARTICLES;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TYPE_COTISATION" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_TYPE_COTISATION;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_TYPE_COTISATION_DETAIL_CDVOL" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.fac_TYPE_COTISATION_DETAIL_CDVOL;");

            EnqueueWithInfo("CREATE VIEW dbo.FAC_VERSION_LISTE_COMPTA" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT *" + Environment.NewLine +
                "  FROM remote.fac_VERSION_LISTE_COMPTA;");

            // This table comes from the fac schema but is exposed under the REF_ prefix. Moving it
            // into Create_FakeTables_Ref would change nothing, as long as its synonym is still
            // created first.
            EnqueueWithInfo("CREATE VIEW dbo.REF_CATEGORIE_ATM_VOLAILLE" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.fac_CATEGORIE_ATM_VOLAILLE;");
        }

        /// <summary>
        /// Holds the single ipg view. Its name keeps no source prefix at all.
        /// </summary>
        private void Create_FakeTables_Ipg()
        {
            // Reads the one ipg synonym queued in Create_Remotes. The view name carries neither
            // the ipg nor a FAC_/REF_ prefix.
            EnqueueWithInfo("CREATE VIEW dbo.MVT_DOC_CIRC" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ipg_MVT_DOC_CIRC;");
        }

        /// <summary>
        /// Five of the six views here are plain pass-throughs. REF_ORGANISME is the exception: it
        /// lists its columns explicitly.
        /// </summary>
        private void Create_FakeTables_Ref()
        {
            EnqueueWithInfo("CREATE VIEW dbo.REF_COMPTABILITE" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ref_COMPTABILITE;");

            EnqueueWithInfo("CREATE VIEW dbo.REF_COMPTABILITE_PARAM" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ref_COMPTABILITE_PARAM;");

            EnqueueWithInfo("CREATE VIEW dbo.REF_COMPTABILITE_SYNC" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ref_COMPTABILITE_SYNC;");

            // The remote table already starts with REF_, so the view name is not prefixed a second
            // time.
            EnqueueWithInfo("CREATE VIEW dbo.REF_DIVERS" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ref_REF_DIVERS;");

            // Unlike the other views, this one projects a fixed column list and renames
            // CdComptabilite to CodeComptabilite. Columns of the remote ORGANISME table that are
            // not listed here are not exposed, and the view fails to be created if a listed column
            // is missing from the remote table.
            EnqueueWithInfo("CREATE VIEW dbo.REF_ORGANISME" + Environment.NewLine +
                "AS" + Environment.NewLine +
                "  SELECT IdOrganisme," + Environment.NewLine +
                "         LibelleCourt," + Environment.NewLine +
                "         LibelleLong," + Environment.NewLine +
                "         EstExterne," + Environment.NewLine +
                "         Denomination," + Environment.NewLine +
                "         Adresse1," + Environment.NewLine +
                "         Adresse2," + Environment.NewLine +
                "         CPostal," + Environment.NewLine +
                "         Ville," + Environment.NewLine +
                "         Telephone," + Environment.NewLine +
                "         Fax," + Environment.NewLine +
                "         Mail," + Environment.NewLine +
                "         DtDebValidite," + Environment.NewLine +
                "         DtFinValidite," + Environment.NewLine +
                "         CdComptabilite AS CodeComptabilite," + Environment.NewLine +
                "         NomService," + Environment.NewLine +
                "         IdentifiantChambreOctagri," + Environment.NewLine +
                "         PrefixeServiceOctagri," + Environment.NewLine +
                "         ServiceOctagri" + Environment.NewLine +
                "  FROM remote.ref_ORGANISME;");

            // Same pattern as REF_DIVERS: the view keeps the remote table name REF_PARAM unchanged
            // and reads it through remote.ref_REF_PARAM.
            EnqueueWithInfo("CREATE VIEW dbo.REF_PARAM" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "  SELECT *" + Environment.NewLine +
                    "  FROM remote.ref_REF_PARAM;");
        }
    }
}
