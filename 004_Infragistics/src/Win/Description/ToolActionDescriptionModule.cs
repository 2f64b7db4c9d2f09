/*
 * Registers tool action description metadata with a context by forwarding to its metadata class.
 */
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontObfuscate()]
	public class ToolActionDescriptionModule
	{
		public static void Register(TypeDescriptionContext context)
		{
			ToolActionDescriptionMetadata.Register(context);
		}
	}
}
