/*
 * Holds the default exchange code "HKF" as a constant for derivatives code.
 */
namespace obmeno.hkex.omd.derivatives
{
	/// <summary>
	/// Summary description for OMDDerivativesConstant.
	/// </summary>
	public class OMDDerivativesConstant
	{
		public const string DEFAULT_EXCHANGE = "HKF";

		public OMDDerivativesConstant()
		{
		}
	}
}
