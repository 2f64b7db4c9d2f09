/*
 * Registers dock manager pane description metadata with a context by forwarding to its metadata
 * class.
 */
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontObfuscate()]
	public class WebDockManagerPaneDescriptionModule
	{
		public static void Register(TypeDescriptionContext context)
		{
			WebDockManagerPaneDescriptionMetadata.Register(context);
		}
	}
}
