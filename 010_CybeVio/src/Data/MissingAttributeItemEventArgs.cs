/*
 * Carries the id, name and value of an attribute item; each is set once by the constructor and is
 * read-only afterwards.
 */
using System;

namespace CybeVio.Data;

public class MissingAttributeItemEventArgs : EventArgs
{
    public string Id { get; }
    public string Name { get; }
    public string Value { get; }

    public MissingAttributeItemEventArgs(string id, string name, string value)
    {
        Id = id;
        Name = name;
        Value = value;
    }
}
