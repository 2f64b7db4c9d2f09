namespace Infragistics.Controls.Toolbar
{
	/// <summary>
	/// Class which defines an action for a tool that is based on a menu.
	/// </summary>
	public abstract class ToolActionMenuActionInfo : ToolActionInfo
	{
		/// <summary>
		/// Gets or sets actions.
		/// </summary>
		public ToolActionInfo[] Actions {get;set;}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ToolActionMenuActionInfo()
		{			
		}
	}
}
