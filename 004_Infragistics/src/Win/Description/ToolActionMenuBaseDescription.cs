/*
 * Describes the abstract base for tool actions that hold a menu of nested actions, adding an
 * Actions array to ToolActionDescription and marking it dirty on each set. Its metadata class
 * copies the base tool action entries into its own static dictionary before adding Actions, and
 * registers that dictionary under "ToolActionMenuBase" with no constructor, as the description
 * class is abstract.
 */
using System;
using System.Collections.Generic;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontHide()]
	[DontObfuscate()]
	public abstract class ToolActionMenuBaseDescription : ToolActionDescription
	{
		public ToolActionMenuBaseDescription()
		{
		}

		private ToolActionDescription[] _actions;
		[ClientName("actions")]
		public ToolActionDescription[] Actions
		{
			get { return this._actions; }
			set
			{
				// Only replacing the whole array marks Actions dirty; writing into an element of
				// the stored array does not pass through this setter.
				this._actions = value;
				this.MarkDirty("Actions");
			}
		}

		public override string Type { get { return "ToolActionMenuBase"; } }
	}

	public class ToolActionMenuBaseDescriptionMetadata
	{
		private static System.Collections.Generic.Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (null == _metadata)
			{
				_metadata = new System.Collections.Generic.Dictionary<string, string>();
				FillMetadata(_metadata);
			}



			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);
		}
		internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
		{
			// Inherited entries go in first, so Actions is added alongside them.
			ToolActionDescriptionMetadata.FillMetadata(metadata);
			metadata["Actions"] = "Collection:ToolAction:ToolActionCollection:ToolAction";
		}
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);



			context.Register("ToolActionMenuBase", _metadata);
		}
	}
}
