/*
 * Installs a set of SQL Server stored procedures for three tables: poultry contribution
 * supplements, analytic accounts and budget accounts. FillSqlCommands calls one builder per table,
 * and each builder passes its CREATE PROCEDURE scripts one at a time to EnqueueWithInfo, which is
 * inherited from BaseSqlServerDapperUpdater. Every table gets an Action procedure that inserts,
 * updates or deletes according to a one-letter mode, a lookup by id, and a count of other rows
 * whose validity period overlaps a proposed one. The two account tables also get date-based active
 * lists and counts of FAC_TARIF_ARTICLE rows that reference an account. CREATE PROCEDURE fails
 * when the name already exists, so these scripts need a database where none of these procedures
 * exist yet.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations;

internal partial class Migrate0005To0006 : BaseSqlServerDapperUpdater
{
    /// <summary>
    /// Passes the InterServicesNew database identifier and the service provider to the base
    /// updater; this class keeps no state of its own.
    /// </summary>
    public Migrate0005To0006(IServiceProvider serviceProvider) : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
    }

    /// <summary>
    /// Calls the three table builders in sequence, and this order fixes the order the scripts are
    /// enqueued. No procedure here calls another, so none depends on an earlier one being created
    /// first.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_Procedure_FAC_COMPL_COTISATION_VOLAILLES();
        Create_Procedure_FAC_COMPTE_ANALYTIQUE();
        Create_Procedure_FAC_COMPTE_BUDGETAIRE();
    }

    /// <summary>
    /// Each script is passed on its own because SQL Server requires CREATE PROCEDURE to be the only
    /// statement in its batch, so these procedures cannot be joined into one string.
    /// </summary>
    private void Create_Procedure_FAC_COMPL_COTISATION_VOLAILLES()
    {
        // Mode 'I' inserts a row and returns the new identity through the OUTPUT parameter, using
        // SCOPE_IDENTITY so that an identity produced by a trigger is not picked up. Mode 'U'
        // overwrites every column of the row with the given id, and 'D' deletes that row. Any
        // other mode, including NULL, matches no branch and the procedure does nothing. An update
        // or delete with an unknown id affects zero rows and raises no error.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.Action_FAC_COMPL_COTISATION_VOLAILLES
       @MODE char(1),
       @IDComplCotisVolaille int OUTPUT,
       @CdComplCotisation int,
       @TypeVolaille varchar(4),
       @DtDebPeriode datetime,
       @DtFinPeriode datetime,
       @Quantite decimal(10, 0),
       @CdCategorieAtmVolaille int
AS
BEGIN
     IF (@MODE='I')
            BEGIN
            INSERT INTO dbo.FAC_COMPL_COTISATION_VOLAILLES
                   (CdComplCotisation,
                    TypeVolaille,
                    DtDebPeriode,
                    DtFinPeriode,
                    Quantite,
                    CdCategorieAtmVolaille)
            VALUES
                   (@CdComplCotisation,
                    @TypeVolaille,
                    @DtDebPeriode,
                    @DtFinPeriode,
                    @Quantite,
                    @CdCategorieAtmVolaille);
            SET @IDComplCotisVolaille = SCOPE_IDENTITY();
            END

     IF (@MODE='U')
            UPDATE dbo.FAC_COMPL_COTISATION_VOLAILLES
            SET CdComplCotisation=@CdComplCotisation,
                TypeVolaille=@TypeVolaille,
                DtDebPeriode=@DtDebPeriode,
                DtFinPeriode=@DtFinPeriode,
                Quantite=@Quantite,
                CdCategorieAtmVolaille=@CdCategorieAtmVolaille
            WHERE IDComplCotisVolaille=@IDComplCotisVolaille;

     IF (@MODE='D')
            DELETE FROM dbo.FAC_COMPL_COTISATION_VOLAILLES
            WHERE IDComplCotisVolaille = @IDComplCotisVolaille;

END");

        // Returns the row with the given id, or an empty result set when no such row exists.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_get_FAC_COMPL_COTISATION_VOLAILLES
       @IDComplCotisVolaille int
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPL_COTISATION_VOLAILLES
     WHERE IDComplCotisVolaille=@IDComplCotisVolaille
END");

        // Counts other rows with the same CdComplCotisation and TypeVolaille whose period
        // intersects the proposed one, treating a NULL end as open-ended; any nonzero count means
        // an overlap. A NULL id is replaced by -1 because a <> comparison against NULL is never
        // true and would drop every row from the count. On update, pass the row's own id so it is
        // not counted against itself. Example: a proposed period of days 10 to 20 against a stored
        // row of 15 to 30 gives 15<=20 and 30>=10, so the row counts.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getchevauchement_FAC_COMPL_COTISATION_VOLAILLES
       @IDComplCotisVolaille int,
       @DtDebPeriode datetime,
       @DtFinPeriode datetime,
       @CdComplCotisation int,
       @TypeVolaille varchar(4)
AS
BEGIN

     IF (@IDComplCotisVolaille Is Null) SET @IDComplCotisVolaille=-1;

     IF (@DtFinPeriode is Null)
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPL_COTISATION_VOLAILLES
               WHERE ((IDComplCotisVolaille<>@IDComplCotisVolaille) AND (CdComplCotisation=@CdComplCotisation) AND (TypeVolaille=@TypeVolaille) AND (DtDebPeriode>=@DtDebPeriode))
                  OR ((IDComplCotisVolaille<>@IDComplCotisVolaille) AND (CdComplCotisation=@CdComplCotisation) AND (TypeVolaille=@TypeVolaille) AND (DtFinPeriode>=@DtDebPeriode))
                  OR ((IDComplCotisVolaille<>@IDComplCotisVolaille) AND (CdComplCotisation=@CdComplCotisation) AND (TypeVolaille=@TypeVolaille) AND (DtFinPeriode Is Null))
          END
     ELSE
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPL_COTISATION_VOLAILLES
               WHERE ((IDComplCotisVolaille<>@IDComplCotisVolaille) AND (CdComplCotisation=@CdComplCotisation) AND (TypeVolaille=@TypeVolaille) AND (DtDebPeriode<=@DtFinPeriode) AND (DtFinPeriode>=@DtDebPeriode) )
                  OR ((IDComplCotisVolaille<>@IDComplCotisVolaille) AND (CdComplCotisation=@CdComplCotisation) AND (TypeVolaille=@TypeVolaille) AND (DtDebPeriode<=@DtFinPeriode) AND (DtFinPeriode Is Null))
          END

END");

        // Lists every period of one CdComplCotisation, grouped by TypeVolaille and in date order
        // within each type.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPL_COTISATION_VOLAILLES
       @CdComplCotisation int
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPL_COTISATION_VOLAILLES
     WHERE CdComplCotisation=@CdComplCotisation
     ORDER BY TypeVolaille ASC, DtDebPeriode ASC
END");
    }

    /// <summary>
    /// The analytic and budget builders create procedures of identical shape that differ only in
    /// table and column names.
    /// </summary>
    private void Create_Procedure_FAC_COMPTE_ANALYTIQUE()
    {
        // Uses the same I/U/D dispatch as the poultry Action procedure. On insert the new
        // IdCompteAnalytique comes back through the OUTPUT parameter, and an unrecognised mode
        // leaves the table untouched.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.Action_FAC_COMPTE_ANALYTIQUE
       @MODE char(1),
       @IdCompteAnalytique int OUTPUT,
       @CdComptabilite varchar(3),
       @NumCompte varchar(20),
       @Libelle varchar(100),
       @DtDebValidite datetime,
       @DtFinValidite datetime
AS
BEGIN
     IF (@MODE='I')
            BEGIN
            INSERT INTO dbo.FAC_COMPTE_ANALYTIQUE
                   (CdComptabilite,
                    NumCompte,
                    Libelle,
                    DtDebValidite,
                    DtFinValidite)
            VALUES
                   (@CdComptabilite,
                    @NumCompte,
                    @Libelle,
                    @DtDebValidite,
                    @DtFinValidite)
            SET @IdCompteAnalytique = SCOPE_IDENTITY();
            END

     IF (@MODE='U')
            UPDATE dbo.FAC_COMPTE_ANALYTIQUE
            SET CdComptabilite=@CdComptabilite,
                NumCompte=@NumCompte,
                Libelle=@Libelle,
                DtDebValidite=@DtDebValidite,
                DtFinValidite=@DtFinValidite
            WHERE IdCompteAnalytique=@IdCompteAnalytique;

     IF (@MODE='D')
            DELETE FROM dbo.FAC_COMPTE_ANALYTIQUE
            WHERE IdCompteAnalytique = @IdCompteAnalytique;

END");

        // Returns the account with this NumCompte and CdComptabilite that is valid on @Dt. It must
        // start on or before @Dt and either have no end or end on or after it, so both bounds are
        // inclusive. Example: a row valid from day 1 to day 31 matches a @Dt of 31 but not 32.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_get_FAC_COMPTE_ANALYTIQUE_ActifNumComptabilite
       @Dt datetime,
       @NumCompte varchar(10),
       @CdComptabilite varchar(3)
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_ANALYTIQUE
     WHERE ((((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt))) AND NumCompte=@NumCompte AND CdComptabilite=@CdComptabilite)
END");

        // Fetches one analytic account by its identity, or nothing if the id is unknown.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_get_FAC_COMPTE_ANALYTIQUE_id
       @IdCompteAnalytique int
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_ANALYTIQUE
     WHERE IdCompteAnalytique=@IdCompteAnalytique
END");

        // Runs the same overlap count as the poultry procedure, keyed on NumCompte and
        // CdComptabilite. With no proposed end, every row that starts on or after the start, ends
        // on or after it, or has no end counts. A row from day 1 to day 5 against a start of day
        // 10 does not count.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getchevauchement_FAC_COMPTE_ANALYTIQUE
       @IdCompteAnalytique int,
       @DtDebValidite datetime,
       @DtFinValidite datetime,
       @CdComptabilite varchar(3),
       @NumCompte varchar(10)
AS
BEGIN

     IF (@IdCompteAnalytique Is Null) SET @IdCompteAnalytique=-1;

     IF (@DtFinValidite is Null)
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPTE_ANALYTIQUE
               WHERE ((IdCompteAnalytique<>@IdCompteAnalytique) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite>=@DtDebValidite))
                  OR ((IdCompteAnalytique<>@IdCompteAnalytique) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtFinValidite>=@DtDebValidite))
                  OR ((IdCompteAnalytique<>@IdCompteAnalytique) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtFinValidite Is Null))
          END
     ELSE
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPTE_ANALYTIQUE
               WHERE ((IdCompteAnalytique<>@IdCompteAnalytique) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite<=@DtFinValidite) AND (DtFinValidite>=@DtDebValidite) )
                  OR ((IdCompteAnalytique<>@IdCompteAnalytique) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite<=@DtFinValidite) AND (DtFinValidite Is Null))
          END

END");

        // Lists every account active on @Dt, using the same inclusive rule as the single-account
        // lookup, in no particular order.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_ANALYTIQUE_Actif
       @Dt datetime
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_ANALYTIQUE
     WHERE (((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt)))
END");

        // Applies the same active-on-@Dt filter, limited to one CdComptabilite.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_ANALYTIQUE_ActifComptabilite
       @Dt datetime,
       @CdComptabilite varchar(3)
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_ANALYTIQUE
     WHERE ((((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt))) AND CdComptabilite=@CdComptabilite)
END");

        // Returns all rows whatever their validity, sorted by NumCompte. Since NumCompte is
        // varchar the sort is textual, so '100' comes before '20'.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_ANALYTIQUE_All
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_ANALYTIQUE
     ORDER BY NumCompte ASC
END");

        // Counts FAC_TARIF_ARTICLE rows linked to the account whose validity would fall outside a
        // proposed account window, and returns the count as NbIncoherent. With no window end, only
        // rows starting before @DtDebValidite count. With an end, rows that have no end or end
        // after it also count. Example: a window of days 10 to 20 flags a tariff valid 5 to 15 and
        // an open-ended one starting on day 12, but not one valid 12 to 18.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getIncoherent_FAC_COMPTE_ANALYTIQUE
       @CdCompteAnalytique int,
       @DtDebValidite datetime,
       @DtFinValidite datetime
AS
BEGIN

     DECLARE @Nb AS int;

     IF (@DtFinValidite is Null)
          BEGIN

               SET @Nb = (SELECT COUNT(*)
               FROM dbo.FAC_TARIF_ARTICLE
               WHERE ((CdCompteAnalytique=@CdCompteAnalytique) AND (DtDebValidite<@DtDebValidite)))

          END
     ELSE
          BEGIN

               SET @Nb = (SELECT COUNT(*)
               FROM dbo.FAC_TARIF_ARTICLE
               WHERE ((CdCompteAnalytique=@CdCompteAnalytique) AND (DtDebValidite<@DtDebValidite)) OR ((CdCompteAnalytique=@CdCompteAnalytique) AND ((DtFinValidite IS NULL) OR (DtFinValidite>@DtFinValidite))))

          END

     SELECT @Nb AS NbIncoherent;

END");

        // Returns in NbUsed how many FAC_TARIF_ARTICLE rows reference this analytic account; zero
        // means no tariff row refers to it.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getUsed_FAC_COMPTE_ANALYTIQUE
       @CdCompteAnalytique int
AS
BEGIN

  DECLARE @Nb AS int;

  SET @Nb=(SELECT COUNT(*)
           FROM dbo.FAC_TARIF_ARTICLE
           WHERE CdCompteAnalytique=@CdCompteAnalytique);

  SELECT @Nb AS NbUsed;

END");
    }


    /// <summary>
    /// Mirrors the analytic builder against FAC_COMPTE_BUDGETAIRE and the CdCompteBudgetaire column
    /// of FAC_TARIF_ARTICLE.
    /// </summary>
    private void Create_Procedure_FAC_COMPTE_BUDGETAIRE()
    {
        // Inserts, updates or deletes according to the mode, and returns the new
        // IdCompteBudgetaire through the OUTPUT parameter on insert; any other mode does nothing.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.Action_FAC_COMPTE_BUDGETAIRE
       @MODE char(1),
       @IdCompteBudgetaire int OUTPUT,
       @CdComptabilite varchar(3),
       @NumCompte varchar(10),
       @Libelle varchar(100),
       @DtDebValidite datetime,
       @DtFinValidite datetime
AS
BEGIN
     IF (@MODE='I')
            BEGIN
            INSERT INTO dbo.FAC_COMPTE_BUDGETAIRE
                   (CdComptabilite,
                    NumCompte,
                    Libelle,
                    DtDebValidite,
                    DtFinValidite)
            VALUES
                   (@CdComptabilite,
                    @NumCompte,
                    @Libelle,
                    @DtDebValidite,
                    @DtFinValidite)
            SET @IdCompteBudgetaire = SCOPE_IDENTITY();
            END

     IF (@MODE='U')
            UPDATE dbo.FAC_COMPTE_BUDGETAIRE
            SET CdComptabilite=@CdComptabilite,
                NumCompte=@NumCompte,
                Libelle=@Libelle,
                DtDebValidite=@DtDebValidite,
                DtFinValidite=@DtFinValidite
            WHERE IdCompteBudgetaire=@IdCompteBudgetaire;

     IF (@MODE='D')
            DELETE FROM dbo.FAC_COMPTE_BUDGETAIRE
            WHERE IdCompteBudgetaire = @IdCompteBudgetaire;

END");

        // Returns the budget account with this number and accounting code that is valid on @Dt,
        // with both validity bounds inclusive.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_get_FAC_COMPTE_BUDGETAIRE_ActifNumComptabilite
       @Dt datetime,
       @NumCompte varchar(10),
       @CdComptabilite varchar(3)
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_BUDGETAIRE
     WHERE ((((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt))) AND NumCompte=@NumCompte AND CdComptabilite=@CdComptabilite)
END");

        // Fetches one budget account by its identity, or an empty result set if the id is unknown.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_get_FAC_COMPTE_BUDGETAIRE_id
       @IdCompteBudgetaire int
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_BUDGETAIRE
     WHERE IdCompteBudgetaire=@IdCompteBudgetaire
END");

        // Counts other budget accounts with the same NumCompte and CdComptabilite whose validity
        // intersects the proposed window. A NULL id becomes -1 so that the <> filter keeps every
        // row.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getchevauchement_FAC_COMPTE_BUDGETAIRE
       @IdCompteBudgetaire int,
       @DtDebValidite datetime,
       @DtFinValidite datetime,
       @CdComptabilite varchar(3),
       @NumCompte varchar(10)
AS
BEGIN

     IF (@IdCompteBudgetaire Is Null) SET @IdCompteBudgetaire=-1;

     IF (@DtFinValidite is Null)
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPTE_BUDGETAIRE
               WHERE ((IdCompteBudgetaire<>@IdCompteBudgetaire) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite>=@DtDebValidite))
                  OR ((IdCompteBudgetaire<>@IdCompteBudgetaire) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtFinValidite>=@DtDebValidite))
                  OR ((IdCompteBudgetaire<>@IdCompteBudgetaire) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtFinValidite Is Null))
          END
     ELSE
          BEGIN
               SELECT count(*)
               FROM dbo.FAC_COMPTE_BUDGETAIRE
               WHERE ((IdCompteBudgetaire<>@IdCompteBudgetaire) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite<=@DtFinValidite) AND (DtFinValidite>=@DtDebValidite) )
                  OR ((IdCompteBudgetaire<>@IdCompteBudgetaire) AND (NumCompte=@NumCompte) AND (CdComptabilite=@CdComptabilite) AND (DtDebValidite<=@DtFinValidite) AND (DtFinValidite Is Null))
          END

END");


        // Lists budget accounts that started on or before @Dt and are open-ended or end on or
        // after it.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_BUDGETAIRE_Actif
       @Dt datetime
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_BUDGETAIRE
     WHERE (((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt)))
END");

        // Applies the same active-on-@Dt filter, limited to one CdComptabilite.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_BUDGETAIRE_ActifComptabilite
       @Dt datetime,
       @CdComptabilite varchar(3)
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_BUDGETAIRE
     WHERE ((((DtDebValidite<=@Dt) AND (DtFinValidite IS NULL)) OR ((DtDebValidite<=@Dt) AND (DtFinValidite>=@Dt))) AND CdComptabilite=@CdComptabilite)
END");

        // Returns every budget account whatever its validity, ordered textually by NumCompte.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getcol_FAC_COMPTE_BUDGETAIRE_All
AS
BEGIN
     SELECT *
     FROM dbo.FAC_COMPTE_BUDGETAIRE
     ORDER BY NumCompte ASC
END");

        // Counts tariff rows using this budget account that start before the proposed start. When
        // an end is given, it also counts rows that are open-ended or end after that end. The
        // result comes back as NbIncoherent.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getIncoherent_FAC_COMPTE_BUDGETAIRE
       @CdCompteBudgetaire int,
       @DtDebValidite datetime,
       @DtFinValidite datetime
AS
BEGIN

     DECLARE @Nb AS int;

     IF (@DtFinValidite is Null)
          BEGIN

               SET @Nb = (SELECT COUNT(*)
               FROM dbo.FAC_TARIF_ARTICLE
               WHERE ((CdCompteBudgetaire=@CdCompteBudgetaire) AND (DtDebValidite<@DtDebValidite)))

          END
     ELSE
          BEGIN

               SET @Nb = (SELECT COUNT(*)
               FROM dbo.FAC_TARIF_ARTICLE
               WHERE ((CdCompteBudgetaire=@CdCompteBudgetaire) AND (DtDebValidite<@DtDebValidite)) OR ((CdCompteBudgetaire=@CdCompteBudgetaire) AND ((DtFinValidite IS NULL) OR (DtFinValidite>@DtFinValidite))))

          END

     SELECT @Nb AS NbIncoherent;

END");

        // Returns in NbUsed the number of FAC_TARIF_ARTICLE rows whose CdCompteBudgetaire equals
        // the given value.
        this.EnqueueWithInfo(@"CREATE PROCEDURE dbo.sp_getUsed_FAC_COMPTE_BUDGETAIRE
       @CdCompteBudgetaire int
AS
BEGIN

  DECLARE @Nb AS int;

  SET @Nb=(SELECT COUNT(*)
           FROM dbo.FAC_TARIF_ARTICLE
           WHERE CdCompteBudgetaire=@CdCompteBudgetaire);

  SELECT @Nb AS NbUsed;

END");
    }
}
