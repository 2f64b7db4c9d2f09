/*
 * Collects toolbar components in insertion order and exposes them read-only. Add rejects null and
 * any entry whose Key matches one already stored, while AddSeparator appends the shared separator
 * without that check.
 */
namespace caltaVan.Components;

public class ComponentsForToolbarService : IComponentsForToolbarService
{
	private readonly List<ComponentInfo> _components = new List<ComponentInfo>();

	public IReadOnlyList<ComponentInfo> Components => _components;

	public void Add(ComponentInfo componentInfo)
	{
		if (componentInfo == null)
		{
			throw new ArgumentNullException("componentInfo");
		}
		if (_components.Any((ComponentInfo x) => x.Key == componentInfo.Key))
		{
			throw new ArgumentException("Component with same key already exist.", "componentInfo");
		}
		_components.Add(componentInfo);
	}

	public void AddSeparator()
	{
		_components.Add(ComponentInfo.Separator);
	}
}
