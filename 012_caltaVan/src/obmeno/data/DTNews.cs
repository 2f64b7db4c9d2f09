/*
 * Holds news items in a six-column DataTable that the constructor sets up. Items arrive either as
 * rows copied from another table or as separate values. Each add ends with AcceptChanges, so no
 * row is left in a pending state.
 */
using System;
using System.Data;

namespace obmeno.data
{
	/// <summary>
	/// Summary description for DTNews.
	/// </summary>
	[Serializable]
	public class DTNews
	{
		private DataTable _data = new DataTable() ;

		public DTNews()
		{
			data.Columns.Add("id", typeof(string));
			data.Columns.Add("news_header", typeof( string ));
			data.Columns.Add("news_detail", typeof( string ));
			data.Columns.Add("news_source", typeof( string ));
			data.Columns.Add("news_time", typeof( System.DateTime ));
			data.Columns.Add("create_time", typeof( System.DateTime ));
		}

		public DataTable data { get { return _data ; } }

		private void debugOut( object a_msg, params object[] a_param)
		{ lib.util.Library.debugOut(this, a_msg, a_param) ;	}

		public void addNews( DataTable a_table )
		{
			foreach( DataRow row in a_table.Rows )
			{
				DataRow new_row = data.NewRow() ;
				lib.util.Library.copyDataRow(row, new_row) ;
				data.Rows.Add( new_row ) ;
			}
			// AcceptChanges runs once, after the loop, and marks all the copied rows as unchanged
			// together.
			data.AcceptChanges() ;
		}

		public void addNews( string a_id, string a_header, string a_detail, string a_source, System.DateTime a_news_time,
												System.DateTime a_create_time )
		{
			DataRow row = data.NewRow() ;

			row["id"] = a_id ;
			// A header longer than 255 characters is logged and then cut to its first 255. For
			// example, a 300-character header keeps characters 0 to 254. A null header passes
			// through as it is.
			if( a_header != null && a_header.Length > 255  )
			{
				debugOut("header trimmed = " + a_header ) ;
				a_header = a_header.Substring(0,255) ;
			}
			row["news_header"] = a_header ;
			row["news_detail"] = a_detail;
			row["news_source"] = a_source;
			row["news_time"] = a_news_time;
			row["create_time"] = a_create_time;
			data.Rows.Add( row ) ;
			data.AcceptChanges() ;
		}

	}
}
