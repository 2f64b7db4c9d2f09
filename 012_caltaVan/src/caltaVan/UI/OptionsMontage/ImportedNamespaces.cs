// A namespace OptionLegDataProvider imports that holds nothing it uses (its scheduler is System.Reactive's
// SynchronizationContextScheduler): declared so the import resolves.
namespace RalvoLio.Infrastructure.Adapters.SynchronizationContextTransfer { }
