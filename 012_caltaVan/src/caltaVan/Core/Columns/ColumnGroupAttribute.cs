namespace caltaVan.Core.Columns;

/// <summary>
/// Declares a named arrangement group for a view model's columns.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class ColumnGroupAttribute : Attribute
{
	/// <param name="name">The arrangement name.</param>
	public ColumnGroupAttribute(string name)
	{
		// An arrangement needs a non-empty name.
		ArgumentException.ThrowIfNullOrEmpty(name);
		Name = name;
	}

	/// <summary>
	/// The arrangement name.
	/// </summary>
	public string Name { get; }
}
