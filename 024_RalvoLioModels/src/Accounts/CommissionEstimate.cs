/*
 * Holds an estimated commission, fees and a message, with a bracketed one-line text form.
 */
namespace RalvoLio.Models.Accounts
{
    public class CommissionEstimate
    {
        public double Commission { get; set; }
        public double Fees { get; set; }
        public string Message { get; set; }
        public override string ToString()
        {
            return $"{nameof(Commission)}:[{Commission}]" +
                   $" {nameof(Fees)}:[{Fees}]" +
                   $" {nameof(Message)}:[{Message}]";
        }
    }
}
