/*
 * Pairs a Name string with a typed Value, with one class per value type: string, double, ulong,
 * DateTime and Guid. Each constructor only stores its two arguments, and both properties stay
 * settable afterwards. None of the classes overrides ToString or equality, so two items with the
 * same name and value are still distinct objects and compare unequal.
 */
using System;

namespace caltaVan.Extenders
{
    public class ComboStringItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public ComboStringItem(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }

    public class ComboDoubleItem
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public ComboDoubleItem(string name, double value)
        {
            this.Name = name;
            this.Value = value;
        }
    }

    public class ComboULongItem
    {
        public string Name { get; set; }
        public ulong Value { get; set; }

        public ComboULongItem(string name, ulong value)
        {
            Name = name;
            Value = value;
        }
    }

    public class ComboDateTimeItem
    {
        public string Name { get; set; }
        public DateTime Value { get; set; }

        public ComboDateTimeItem(string name, DateTime value)
        {
            Name = name;
            Value = value;
        }
    }

    public class ComboGuidItem
    {
        public string Name { get; set; }
        public Guid Value { get; set; }

        public ComboGuidItem(string name, Guid value)
        {
            Name = name;
            Value = value;
        }
    }
}
