using System.Threading.Tasks;

namespace RalvoLio.DataClient.Fundamentals {
    /// <summary>
    /// Loads and caches instrument fundamentals from the REST server.
    /// </summary>
    public interface IFundamentalsRestService {
        Task<InstrumentFundamentalsModel?> GetEquityFundamentals(string instrument);
        InstrumentFundamentalsModel? FundamentalsForSymbol(string instrument);
        void ClearData();
    }

    /// <summary>
    /// Gives the fundamentals of an instrument.
    /// </summary>
    public interface IInstrumentFundamentsService {
        Task<InstrumentFundamentalsModel> FundamentalsFor(string instrumentId);
    }
}
