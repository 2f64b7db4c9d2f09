namespace caltaVan.Default_Form_Colors
{
	/// <summary>
	/// Which of a <see cref="Entities.SetupColor"/>'s two colours a setting applies to.
	/// </summary>
	public enum ColorType
	{
		ForeColor,
		BackColor,
		Both
	}
}
