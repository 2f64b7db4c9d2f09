/*
 * Pairs a firm name with a count of untaken priority items, filled through either constructor.
 */
namespace RalvoLio.Models.Risk
{
    public class UntakenPriorityForFirm
    {
        public UntakenPriorityForFirm()
        {
        }

        public UntakenPriorityForFirm(int untakenPriorityCount, string firm)
        {
            UntakenPriorityCount = untakenPriorityCount;
            Firm = firm;
        }



        public int UntakenPriorityCount { get; set; }
        public string Firm { get; set; }
    }
}
