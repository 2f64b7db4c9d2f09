/*
 * Holds the column names and the two quote tables, dtAsk and dtBid, that back the ask and bid
 * grids; the constructor fills each with a fixed set of rows that the Level II update routines
 * then overwrite in place rather than adding to.
 */
using System.Data;
using caltaVan.Entities;

namespace caltaVan.LevelII
{
    public partial class LevelIIFormOld : LevelIIForm
    {
        #region Fields

        // Column names
        private const string MMID = "MMID";
        private const string Ask = "Ask";
        private const string Bid = "Bid";
        private const string SizeText = "Size";
        private const string Feed = "Feed";

        private HelpBubbleEngine.HelpBubbleEngine _helpBubbleEngine;
        private bool updateMakerRow;
        private bool isMultiFeed;
        private short secondRowUpdate;
        private DataTable dtAsk = new DataTable();
        private DataTable dtBid = new DataTable();

        #endregion Fields

        #region Properties

        private HelpGuidance HelpGuidance { get; }

        #endregion Properties
    }
}
