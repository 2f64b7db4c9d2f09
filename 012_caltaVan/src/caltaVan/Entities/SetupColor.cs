/*
 * Stores a named pair of foreground and background colors, along with an optional identifying
 * object and a ColorType. ColorType defaults to Both.
 */
using System;
using System.Drawing;

namespace caltaVan.Entities
{
	[Serializable()]
	public sealed class SetupColor
	{
		public SetupColor(string name, Color foreColor, Color backColor, object identificationObject = null, Default_Form_Colors.ColorType colorType = Default_Form_Colors.ColorType.Both)
		{
			this.ForeColor = foreColor;
			this.BackColor = backColor;
			this.ColorType = colorType;
			this.Name = name;
			this.IdentificationObject = identificationObject;
		}

		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Default_Form_Colors.ColorType ColorType { get; set; }
		public string Name { get; set; }
		public object IdentificationObject { get; set; }
		/// <summary>
		/// The fallback to an empty string means a null Name still displays as blank text instead
		/// of returning null.
		/// </summary>
		public override string ToString()
		{
			return Name ?? string.Empty;
		}
	}
}
