/*
 * Redefines the octave views ACTOR and PRODUCT over synonyms in the remote schema, then drops the
 * muse view SUIVI_MAJ_MUSE and the remote synonym muse_SUIVI_MAJ_MUSE.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations;

internal class Migrate0010To0011 : BaseSqlServerDapperUpdater
{
    public Migrate0010To0011(IServiceProvider serviceProvider) : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
    }

    protected override void FillSqlCommands()
    {
        EnqueueWithInfo("""
							ALTER VIEW octave.ACTOR
							AS
							  SELECT ActId,
							         ActName,
							         ActFstName,
							         ActFunction,
							         ActCode,
							         ActMail,
							         ActWinLogin,
							         NomPrenom,
							         ActCreId,
							         ActCrDt,
							         ActModId,
							         ActUpD
							  FROM remote.octagri_ACTOR;
							""");

        // Unlike ACTOR's explicit column list, SELECT * is expanded when the view is altered, so
        // columns added later to the source stay hidden until the view is altered or refreshed
        // again.
        EnqueueWithInfo("""
							ALTER VIEW octave.PRODUCT
							AS
							  SELECT *
							  FROM remote.octagri_PRODUCT;
							""");

        EnqueueDropView("muse", "SUIVI_MAJ_MUSE", true);

        EnqueueDropSynonym("remote", "muse_SUIVI_MAJ_MUSE", true);
    }
}
