// Namespaces of the models the parts import that hold nothing those files use yet: declared so the
// imports resolve. Types that belong in them go in files of their own.
namespace RalvoLio.Models.ApiGateway { }
namespace RalvoLio.Models.DataClient.Extensions { }
namespace RalvoLio.Models.Extensions { }
namespace RalvoLio.Models.Logging { }
