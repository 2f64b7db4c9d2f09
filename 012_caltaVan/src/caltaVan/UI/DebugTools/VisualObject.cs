namespace caltaVan.UI.DebugTools;

/// <summary>
/// A part of a control that the look tester lists under its own name (a grid column, a tree
/// column set, ...), next to the controls of the form.
/// </summary>
public class VisualObject
{
    public VisualObject(object obj, string name)
    {
        Object = obj;
        Name = name;
    }

    public object Object { get; }

    public string Name { get; }
}
