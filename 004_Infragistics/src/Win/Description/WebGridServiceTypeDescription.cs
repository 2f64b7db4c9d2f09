/*
 * Describes a grid service as a grid reference, a CRUD service object and a column moving service
 * description, with each setter storing the value and reporting the property's name through
 * MarkDirty. Type is virtual and reports "WebGridServiceType".
 */
using System;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontHide()]
	[DontObfuscate()]
	public class WebGridServiceTypeDescription : Description
	{
		public WebGridServiceTypeDescription()
		{
		}

		private WebGridTypeDescription _grid;
		[ClientName("grid")]
		public WebGridTypeDescription Grid
		{
			get { return this._grid; }
			set
			{
				this._grid = value;
				this.MarkDirty("Grid");
			}
		}

		private object _crudService;
		[ClientName("crudService")]
		public object CrudService
		{
			get { return this._crudService; }
			set
			{
				this._crudService = value;
				this.MarkDirty("CrudService");
			}
		}

		/// <summary>
		/// The name passed to MarkDirty is "Cms", matching the property rather than its client name
		/// "cms".
		/// </summary>
		private WebColumnMovingServiceDescription _cms;
		[ClientName("cms")]
		public WebColumnMovingServiceDescription Cms
		{
			get { return this._cms; }
			set
			{
				this._cms = value;
				this.MarkDirty("Cms");
			}
		}

		public virtual string Type { get { return "WebGridServiceType"; } }
	}
}
