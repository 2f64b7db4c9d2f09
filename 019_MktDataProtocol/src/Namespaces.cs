// Namespaces of this part that the other parts import; their types stand elsewhere or are not
// shipped.
namespace MktDataProtocol.DiffSubs { }
