/*
 * Forwards fundamentals lookups to the IFundamentalsRestService resolved once from the service
 * container when the instance is created; results, including null, pass through unchanged.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
using RalvoLio.DataClient;

namespace RalvoLio.DataClient.Fundamentals
{
    public class InstrumentFundamentsService : IInstrumentFundamentsService
    {
        private readonly IFundamentalsRestService _fundamentalsRestService = ServicesProvider.Services.GetRequiredService<IFundamentalsRestService>();

        public Task<InstrumentFundamentalsModel> FundamentalsFor(string instrumentId) {
            return _fundamentalsRestService.GetEquityFundamentals(instrumentId);
        }
    }
}
