/*
 * Builds the SQL for one database migration step and queues it in dependency order. The
 * constructor declares the target database and two neighbouring databases it depends on.
 * FillSqlCommands then queues database users, a "remote" schema with synonyms that point into the
 * Elevage database, and an "octave" schema. Views in "octave" read through those synonyms, and
 * stored procedures read from the views. Each CREATE VIEW and CREATE PROCEDURE is queued as its
 * own statement, because SQL Server requires each of them to be the only statement in its batch.
 */
using System;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations
{
    /// <summary>
    /// Takes the InterServicesNew database from its starting state to the next one. All of its work
    /// is in the constructor and in the command list that FillSqlCommands builds.
    /// </summary>
    class Migrate0000To0001 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Passes the target database to the base updater. It then records the two neighbour
        /// requirements before any commands are built.
        /// </summary>
        public Migrate0000To0001(IServiceProvider serviceProvider)
                : base(LordarenDatabases.InterServicesNew, serviceProvider)
        {
            // Declares InfraElevage as a required neighbour database, with 1 as the requirement
            // argument. The step's SQL never names InfraElevage itself.
            this.AddNeighborDbRequirement(LordarenDatabases.InfraElevage, 1);
            // Declares Elevage as a required neighbour database. The synonyms built in
            // Create_Remotes point into that database, so its objects have to exist for the views
            // to resolve.
            this.AddNeighborDbRequirement(LordarenDatabases.Elevage, 1);
        }

        /// <summary>
        /// The order of the queued groups matters. Each schema is created before the objects placed
        /// in it, the synonyms come before the views that select from them, and each view is queued
        /// before the procedures that query it. Moving a group earlier than what it reads would
        /// make its CREATE fail.
        /// </summary>
        protected override void FillSqlCommands()
        {
            //Users
            this.Add_Users();

            //Schema et synonymes vers la base Elevage
            this.EnqueueCreateSchema("remote", "dbo");
            // Fills the "remote" schema with one synonym per source object. Every octave view
            // below reads from a remote.octagri_<name> object, so the names these synonyms end up
            // with must match those references.
            this.Create_Remotes();

            //Schéma et vues locales
            this.EnqueueCreateSchema("octave", "dbo");
            // Each Create_ helper queues one view and then the procedures that read it. The
            // helpers can run in any order relative to each other, since no view reads another
            // octave view.
            this.Create_ACTOR();
            this.Create_ADRESSE();
            this.Create_BAF();
            this.Create_ENTERPRISE();
            this.Create_LIEUGEOGRAPHIQUE();
            this.Create_LOCATION();
            this.Create_OPPORTUNITY();
            this.Create_PRODUCT();
            this.Create_TARIF_PRODUIT();
            // Queued last. This view exposes CodeOctagri under the name CodeOctave, and the three
            // procedures created with it filter on the renamed column.
            this.Create_V_ENTERPRISE_As_Tiers();
        }

        /// <summary>
        /// Each CREATE USER ... FOR LOGIN needs a server login with the same name to exist already;
        /// if it doesn't, the statement fails. Every user's default schema is dbo, not the octave
        /// schema, so callers must qualify octave objects.
        /// </summary>
        private void Add_Users()
        {
            // svc_writer joins both the reader and the writer role, so it can read and modify data
            // in this database.
            this.Enqueue("CREATE USER svc_writer FOR LOGIN [svc_writer] WITH DEFAULT_SCHEMA = dbo;");
            this.Enqueue("ALTER ROLE db_datareader ADD MEMBER svc_writer;");
            this.Enqueue("ALTER ROLE db_datawriter ADD MEMBER svc_writer;");

            // svc_reader_a joins only db_datareader. That gives it SELECT on tables and views but
            // no writes.
            this.Enqueue("CREATE USER svc_reader_a FOR LOGIN [svc_reader_a] WITH DEFAULT_SCHEMA = dbo;");
            this.Enqueue("ALTER ROLE db_datareader ADD MEMBER svc_reader_a;");

            // svc_reader_b gets the same read-only rights as svc_reader_a.
            this.Enqueue("CREATE USER svc_reader_b FOR LOGIN [svc_reader_b] WITH DEFAULT_SCHEMA = dbo;");
            this.Enqueue("ALTER ROLE db_datareader ADD MEMBER svc_reader_b;");
        }

        /// <summary>
        /// Queues one synonym per source object, all of them in the "remote" schema. That schema
        /// must already be queued for creation before this runs.
        /// </summary>
        private void Create_Remotes()
        {
            // Resolves the Elevage database name once and reuses it for every synonym. The
            // synonyms therefore follow whatever name the DBStore lookup returns rather than a
            // hard-coded one.
            var elevageDb = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // Arguments are the local schema, the source database, the source schema and the
            // object name. The view ACTOR later reads remote.octagri_ACTOR.
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "ACTOR");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "ADRESSE");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "BAF");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "ENTERPRISE");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "LIEUGEOGRAPHIQUE");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "LOCATION");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "OPPORTUNITY");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "PRODUCT");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "SUIVI_MAJ");
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "TARIF_PRODUIT");
            // The source object here is itself a view, V_ENTERPRISE_As_Tiers, rather than a table.
            // The octave view of the same name reads it through this synonym.
            EnqueueCreateSynonym("remote", elevageDb, "octagri", "V_ENTERPRISE_As_Tiers");
        }

        /// <summary>
        /// ACTOR is the only view in this step with an explicit column list. Procedures that SELECT
        /// * from it return exactly these eleven columns, even if the source object has more.
        /// </summary>
        private void Create_ACTOR()
        {
            //VIEW octave.ACTOR
            this.EnqueueWithInfo("CREATE VIEW octave.ACTOR" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT ActId," + Environment.NewLine +
"         ActName," + Environment.NewLine +
"         ActFstName," + Environment.NewLine +
"         ActFunction," + Environment.NewLine +
"         ActMail," + Environment.NewLine +
"         ActWinLogin," + Environment.NewLine +
"         NomPrenom," + Environment.NewLine +
"         ActCreId," + Environment.NewLine +
"         ActCrDt," + Environment.NewLine +
"         ActModId," + Environment.NewLine +
"         ActUpD" + Environment.NewLine +
"  FROM remote.octagri_ACTOR;");

            //PROC octave.sp_get_ACTOR_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_ACTOR_Id" + Environment.NewLine +
"       @ActId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.ACTOR" + Environment.NewLine +
"     WHERE ActId=@ActId;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_ACTOR_All
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_ACTOR_All" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.ACTOR;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// The view uses SELECT *. SQL Server fixes a view's column list when the view is created,
        /// so columns added to the source later won't appear here until the view is refreshed. The
        /// procedure needs all three keys; for example, an OctParentId together with TypeTable 1
        /// and TypeAdresse 2 returns only the rows that match all three.
        /// </summary>
        private void Create_ADRESSE()
        {
            //VIEW octave.ADRESSE
            this.EnqueueWithInfo("CREATE VIEW octave.ADRESSE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_ADRESSE;");

            //PROC octave.sp_get_ADRESSE_pk
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_ADRESSE_pk" + Environment.NewLine +
"       @OctParentId varchar(16)," + Environment.NewLine +
"       @TypeTable int," + Environment.NewLine +
"       @TypeAdresse int" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.ADRESSE" + Environment.NewLine +
"     WHERE ((OctParentId=@OctParentId) AND (TypeTable=@TypeTable) AND (TypeAdresse=@TypeAdresse));" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// Creates a view over BAF and three lookup procedures: by id, by the 28-character
        /// technical key, and by order number. The order-number procedure can return many rows and
        /// sorts them by BfNumBaf.
        /// </summary>
        private void Create_BAF()
        {
            //VIEW octave.BAF
            this.EnqueueWithInfo("CREATE VIEW octave.BAF" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_BAF;");

            //PROC octave.sp_get_BAF_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_BAF_Id" + Environment.NewLine +
"       @BfId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.BAF" + Environment.NewLine +
"     WHERE BfId=@BfId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_BAF_TechIdQualiac
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_BAF_TechIdQualiac" + Environment.NewLine +
"       @BfTechIdQualiac varchar(28)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.BAF" + Environment.NewLine +
"     WHERE BfTechIdQualiac=@BfTechIdQualiac;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_BAF_Commande
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_BAF_Commande" + Environment.NewLine +
"       @BfNumCde varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.BAF" + Environment.NewLine +
"     WHERE BfNumCde=@BfNumCde" + Environment.NewLine +
"     ORDER BY BfNumBaf;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// The count procedure filters the source column EntNumDet and returns a single value,
        /// which is 0 when nothing matches. The row lookup by NumDetenteur lives in
        /// Create_V_ENTERPRISE_As_Tiers and reads the other view.
        /// </summary>
        private void Create_ENTERPRISE()
        {
            //VIEW octave.ENTERPRISE
            this.EnqueueWithInfo("CREATE VIEW octave.ENTERPRISE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_ENTERPRISE;");

            //PROC octave.sp_getcount_ENTERPRISE_NumDet
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcount_ENTERPRISE_NumDet" + Environment.NewLine +
"       @NumDetenteur varchar(12)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT COUNT(*) FROM octave.ENTERPRISE" + Environment.NewLine +
"     WHERE EntNumDet=@NumDetenteur;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// Creates a view and five lookups. The sp_get_ procedures match on an identifying column,
        /// and the sp_getcol_ ones return every row linked to a given EntId or EtaId. A string
        /// passed to a varchar(16) parameter is cut to 16 characters, so longer keys are compared
        /// in truncated form.
        /// </summary>
        private void Create_LIEUGEOGRAPHIQUE()
        {
            //VIEW octave.LIEUGEOGRAPHIQUE
            this.EnqueueWithInfo("CREATE VIEW octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_LIEUGEOGRAPHIQUE;");

            //PROC octave.sp_get_LIEUGEOGRAPHIQUE_CodeIdentification
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LIEUGEOGRAPHIQUE_CodeIdentification" + Environment.NewLine +
"       @LgCodeIdentification varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"     WHERE LgCodeIdentification=@LgCodeIdentification;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_LIEUGEOGRAPHIQUE_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LIEUGEOGRAPHIQUE_Id" + Environment.NewLine +
"       @LgId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"     WHERE LgId=@LgId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_LIEUGEOGRAPHIQUE_NumId
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LIEUGEOGRAPHIQUE_NumId" + Environment.NewLine +
"       @LgNumId varchar(50)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"     WHERE LgNumId=@LgNumId;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_LIEUGEOGRAPHIQUE_EntId
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_LIEUGEOGRAPHIQUE_EntId" + Environment.NewLine +
"       @LgEntId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"     WHERE LgEntId=@LgEntId;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_LIEUGEOGRAPHIQUE_EtaId
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_LIEUGEOGRAPHIQUE_EtaId" + Environment.NewLine +
"       @LgEtaId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.LIEUGEOGRAPHIQUE" + Environment.NewLine +
"     WHERE LgEtaId=@LgEtaId;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// LOCATION is written as a bracketed identifier in each procedure body. Four of the
        /// lookups take a varchar(16) or varchar(50) key, and LocSiret takes varchar(14); a
        /// 14-character value passes through unchanged.
        /// </summary>
        private void Create_LOCATION()
        {
            //VIEW octave.LOCATION
            this.EnqueueWithInfo("CREATE VIEW octave.LOCATION" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_LOCATION;");

            //PROC octave.sp_get_LOCATION_EtabId
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LOCATION_EtabId" + Environment.NewLine +
"       @LocEtabId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.[LOCATION]" + Environment.NewLine +
"     WHERE LocEtabId=@LocEtabId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_LOCATION_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LOCATION_Id" + Environment.NewLine +
"       @LocId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.[LOCATION]" + Environment.NewLine +
"     WHERE LocId=@LocId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_LOCATION_Numagrit
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LOCATION_Numagrit" + Environment.NewLine +
"       @LocNumagrit varchar(50)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.[LOCATION]" + Environment.NewLine +
"     WHERE LocNumagrit=@LocNumagrit;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_LOCATION_Siret
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_LOCATION_Siret" + Environment.NewLine +
"       @LocSiret varchar(14)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.[LOCATION]" + Environment.NewLine +
"     WHERE LocSiret=@LocSiret;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_LOCATION_EntId
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_LOCATION_EntId" + Environment.NewLine +
"       @LocEntId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.[LOCATION]" + Environment.NewLine +
"     WHERE LocEntId=@LocEntId;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// Creates two single-key lookups over OPPORTUNITY: one by the 50-character CleRdo key and
        /// one by the 16-character id.
        /// </summary>
        private void Create_OPPORTUNITY()
        {
            //VIEW octave.OPPORTUNITY
            this.EnqueueWithInfo("CREATE VIEW octave.OPPORTUNITY" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_OPPORTUNITY;");

            //PROC octave.sp_get_OPPORTUNITY_CleRdo
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_OPPORTUNITY_CleRdo" + Environment.NewLine +
"       @OppCleRdo varchar(50)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.OPPORTUNITY" + Environment.NewLine +
"     WHERE OppCleRdo=@OppCleRdo;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_OPPORTUNITY_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_OPPORTUNITY_Id" + Environment.NewLine +
"       @OppId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.OPPORTUNITY" + Environment.NewLine +
"     WHERE OppId=@OppId;" + Environment.NewLine +
"END");
        }

        /// <summary>
        /// Each procedure's parameter width follows the column it filters: 100 for the external
        /// code, 50 for the product code, 16 for the id and 15 for the technical identifier.
        /// </summary>
        private void Create_PRODUCT()
        {
            //VIEW octave.PRODUCT
            this.EnqueueWithInfo("CREATE VIEW octave.PRODUCT" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_PRODUCT;");

            //PROC octave.sp_get_PRODUCT_CodeExterne
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_PRODUCT_CodeExterne" + Environment.NewLine +
"       @PrdCodeExterne varchar(100)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.PRODUCT" + Environment.NewLine +
"     WHERE PrdCodeExterne=@PrdCodeExterne;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_PRODUCT_CodeProduit
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_PRODUCT_CodeProduit" + Environment.NewLine +
"       @PrdCodeProduit varchar(50)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.PRODUCT" + Environment.NewLine +
"     WHERE PrdCodeProduit=@PrdCodeProduit;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_PRODUCT_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_PRODUCT_Id" + Environment.NewLine +
"       @PrdId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.PRODUCT" + Environment.NewLine +
"     WHERE PrdId=@PrdId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_PRODUCT_IdentifiantTechnique
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_PRODUCT_IdentifiantTechnique" + Environment.NewLine +
"       @PrdIdentifiantTechnique varchar(15)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.PRODUCT" + Environment.NewLine +
"     WHERE PrdIdentifiantTechnique=@PrdIdentifiantTechnique;" + Environment.NewLine +
"END");
        }

        private void Create_TARIF_PRODUIT()
        {
            //VIEW octave.TARIF_PRODUIT
            this.EnqueueWithInfo("CREATE VIEW octave.TARIF_PRODUIT" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT *" + Environment.NewLine +
"  FROM remote.octagri_TARIF_PRODUIT;");

            //PROC octave.sp_get_TARIF_PRODUIT_ActifCodeProduit
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_TARIF_PRODUIT_ActifCodeProduit" + Environment.NewLine +
"       @Dt datetime," + Environment.NewLine +
"       @TpProduit varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT *" + Environment.NewLine +
"     FROM octave.TARIF_PRODUIT" + Environment.NewLine +
"     WHERE ((((TpDateDebutValidite<=@Dt) AND (TpDateFinValidite IS NULL)) OR ((TpDateDebutValidite<=@Dt) AND (TpDateFinValidite>=@Dt))) AND TpProduit=@TpProduit)" + Environment.NewLine +
"END");

            //PROC octave.sp_get_TARIF_PRODUIT_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_TARIF_PRODUIT_Id" + Environment.NewLine +
"       @TpId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.TARIF_PRODUIT" + Environment.NewLine +
"     WHERE TpId=@TpId;" + Environment.NewLine +
"END");

            //PROC octave.sp_getcol_TARIF_PRODUIT_Produit
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_getcol_TARIF_PRODUIT_Produit" + Environment.NewLine +
"       @TpProduit varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.TARIF_PRODUIT" + Environment.NewLine +
"     WHERE TpProduit=@TpProduit" + Environment.NewLine +
"     ORDER BY TpDateDebutValidite DESC;" + Environment.NewLine +
"END");
        }

        private void Create_V_ENTERPRISE_As_Tiers()
        {
            //VIEW octave.V_ENTERPRISE_As_Tiers
            this.EnqueueWithInfo("CREATE VIEW octave.V_ENTERPRISE_As_Tiers" + Environment.NewLine +
"AS" + Environment.NewLine +
"  SELECT TypeTiers," + Environment.NewLine +
"     \t ExternalTableId," + Environment.NewLine +
"         NumeroTiers," + Environment.NewLine +
"         CodeOctagri AS CodeOctave," + Environment.NewLine +
"         Siren," + Environment.NewLine +
"         Numagrin," + Environment.NewLine +
"         Siret," + Environment.NewLine +
"         Numagrit," + Environment.NewLine +
"         NumDetenteur," + Environment.NewLine +
"         EntCleRDO," + Environment.NewLine +
"         EntCodeInt," + Environment.NewLine +
"         Tel1," + Environment.NewLine +
"         Fax," + Environment.NewLine +
"         Tel2," + Environment.NewLine +
"         Mail," + Environment.NewLine +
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
"         EntFormeJur," + Environment.NewLine +
"         EntFormeJurLibelle," + Environment.NewLine +
"         DtDebActivite," + Environment.NewLine +
"         EntDateCessJur," + Environment.NewLine +
"         EntDateCessEco," + Environment.NewLine +
"         DtFinActivite," + Environment.NewLine +
"         CategorieCheptelBovin," + Environment.NewLine +
"         EntStatFiche," + Environment.NewLine +
"         EntStatFicheLibelle," + Environment.NewLine +
"         Actif," + Environment.NewLine +
"         EntCrDt," + Environment.NewLine +
"         EntCreId," + Environment.NewLine +
"         EntUpD," + Environment.NewLine +
"         EntModId," + Environment.NewLine +
"         EntCodeApe," + Environment.NewLine +
"         EntCodeApeLibelle" + Environment.NewLine +
"  FROM remote.octagri_V_ENTERPRISE_As_Tiers;");

            //PROC octave.sp_get_ENTERPRISE_CodeOctave
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_ENTERPRISE_CodeOctave" + Environment.NewLine +
"       @CodeOctave varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT TOP(1) * FROM octave.V_ENTERPRISE_As_Tiers" + Environment.NewLine +
"     WHERE CodeOctave=@CodeOctave;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_ENTERPRISE_Id
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_ENTERPRISE_Id" + Environment.NewLine +
"       @EntId varchar(16)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT * FROM octave.V_ENTERPRISE_As_Tiers" + Environment.NewLine +
"     WHERE ExternalTableId=@EntId;" + Environment.NewLine +
"END");

            //PROC octave.sp_get_ENTERPRISE_NumDet
            this.EnqueueWithInfo("CREATE PROCEDURE octave.sp_get_ENTERPRISE_NumDet" + Environment.NewLine +
"       @NumDetenteur varchar(12)" + Environment.NewLine +
"AS" + Environment.NewLine +
"BEGIN" + Environment.NewLine +
"     SELECT TOP(1) * FROM octave.V_ENTERPRISE_As_Tiers" + Environment.NewLine +
"     WHERE NumDetenteur=@NumDetenteur;" + Environment.NewLine +
"END");
        }
    }
}
