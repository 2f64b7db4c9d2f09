/*
 * Plain field container for an IPO product: identifying strings, nullable timestamps from
 * subscription start through funding, allotment and listing, and nullable decimal prices, rates
 * and charges.
 */
using System;

namespace obmeno.data
{
	/// <summary>
	/// Summary description for ProductIPO.
	/// </summary>
	public class ProductIPO
	{
		public string id;
		public string exchange_code;
		public string product_code;
		public string name;
		public string other_names ;
		public string loan_pool_code;
		public string eipo;
		public string remark;
		public string ccy;
		/// <summary>
		/// Share count and price range are kept as text, so no numeric parsing or checking happens
		/// here.
		/// </summary>
		public string issued_shares;
		public string issue_price_range;
		public string create_user;

		/// <summary>
		/// Nullable dates and decimals let an unset value be told apart from a zero or default one.
		/// </summary>
		public System.DateTime? start_time ;
		public System.DateTime? close_time ;
		public System.DateTime? app_close_time ;
		public System.DateTime? margin_close_time ;
		public System.DateTime? allot_date ;
		public System.DateTime? listing_date ;
		public System.DateTime? create_time ;
		public System.DateTime? check_fund_start_time ;
		public System.DateTime? hold_fund_start_time ;
		public System.DateTime? hold_fund_end_time ;

		public decimal? allot_price ;                  
		public decimal? app_price;                     
		public decimal? interest_rate;                 
		public decimal? interest_day;                  
		public decimal? max_margin_ratio;              
		public decimal? charge;                        
		public decimal? loan_charge;                   
		public decimal? app_cost_rate;                 
	}
}
