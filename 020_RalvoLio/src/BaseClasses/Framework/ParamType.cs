namespace BaseClasses.Framework
{
    /// <summary>
    /// The kind of value an application parameter takes.
    /// </summary>
    public enum ParamType
    {
        String = 0,
        Integer = 1,
        Double = 2,
        Boolean = 3,
        DateTime = 4,
    }
}
