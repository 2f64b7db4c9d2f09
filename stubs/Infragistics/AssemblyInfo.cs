// Stands in for the Infragistics library (no registry serves it): the project's own copies of
// Infragistics classes (parts 003-018) override and read members that the library keeps internal,
// so those members are internal here too and visible to the project's library.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Trader.Common")]
