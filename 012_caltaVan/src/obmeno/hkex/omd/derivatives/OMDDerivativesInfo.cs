/*
 * Defines a class with no members apart from an empty public constructor.
 */
namespace obmeno.hkex.omd.derivatives
{
	/// <summary>
	/// Summary description for OMDDerivativesInfo.
	/// </summary>
	public class OMDDerivativesInfo
	{
		public OMDDerivativesInfo()
		{
		}
	}
}
