/*
 * Declares reading today's news as a table and one item's detail by id.
 */
using System.Data;

namespace obmeno.pricefeed {
	public interface IMarketNewsService {

		DataTable getTodayNews();

		string getNewsDetail(string a_news_id);
	}
}
