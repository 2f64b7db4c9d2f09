using System;
using System.Windows.Forms;

namespace caltaVan.UI.OptionsMontage;

/// <summary>How a property's grid cells are aligned.</summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class DisplayAlignmentAttribute(DataGridViewContentAlignment alignment) : Attribute
{
    public DataGridViewContentAlignment Alignment { get; } = alignment;
}
