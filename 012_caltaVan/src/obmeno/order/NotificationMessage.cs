/*
 * Serializable notification payload: a notify code, language, destination and SMS server number,
 * plus a map of named template fields. Fields are merged into data from a DataRow or a dictionary.
 * For account-opening notices, the missing-document codes are first turned into comma-joined text
 * in three languages and stored under missing_doc_eng, missing_doc_big5 and missing_doc_gb. Then
 * the source fields are merged, and client_acc_name is set last from the name field.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using lib.util;

namespace obmeno.order {
[Serializable]
public class NotificationMessage {
	public string notify_code;
	public string notify_lang;
	public string destination;
	public int    smsServerNo;
	/// <summary>
	/// The dictionary overload adds and overwrites keys without clearing, so repeated loads pile up
	/// fields.
	/// </summary>
	public IDictionary data = new Hashtable();
	
	public void loadDataFields(DataRow a_row) {
		Library.copyDataRow(a_row,data);
	}
	public void loadDataFields(IDictionary a_data) {
		foreach (object key in a_data.Keys) {
			data[key] = a_data[key];
		}
	}
	/// <summary>
	/// Codes "A,B" give one message lookup per code for each of eng, big5 and gb, joined with ", ".
	/// The same free-text other document is then appended to all three texts.
	/// </summary>
	private void translateMissingDoc(string a_missing_doc_codes,string a_other_missing_doc) {
		string _missing_doc_codes = a_missing_doc_codes;
		string _other_missing_doc = a_other_missing_doc;
		
		StringBuilder big5 = new StringBuilder();
		StringBuilder gb = new StringBuilder();
		StringBuilder eng = new StringBuilder();
		if (!(Library.isEmpty(_missing_doc_codes))) {
			string[] codes = _missing_doc_codes.Split(',');
			foreach (string code in codes) {
				Library.joinString(eng,", ",Library.msg("eng","Lookup.CACC_OPEN_MISS_DOC." + code));
				Library.joinString(big5,", ",Library.msg("big5","Lookup.CACC_OPEN_MISS_DOC." + code));
				Library.joinString(gb,", ",Library.msg("gb","Lookup.CACC_OPEN_MISS_DOC." + code));
			}
		}
		Library.joinString(eng,", ",_other_missing_doc);
		Library.joinString(big5,", ",_other_missing_doc);
		Library.joinString(gb,", ",_other_missing_doc);
		data["missing_doc_eng"] = eng.ToString();
		data["missing_doc_big5"] = big5.ToString();
		data["missing_doc_gb"] = gb.ToString();
	}
	
	public void loadOpenClientAccFields(string a_site,DataRow a_row) {
		string missing_doc_codes = null;
		// Both columns are optional; when a column is missing, null is passed on to
		// translateMissingDoc.
		if (a_row.Table.Columns.Contains("missing_doc_codes")) {
			missing_doc_codes =  a_row["missing_doc_codes"].ToString();
		}
		string other_missing_doc = null;
		if (a_row.Table.Columns.Contains("other_missing_doc")) {
			other_missing_doc =  a_row["other_missing_doc"].ToString();
		}
	
		translateMissingDoc(missing_doc_codes,other_missing_doc);
		loadDataFields (a_row);
		// Set after the merge, so it overrides any copied client_acc_name; it stays null when the
		// row has no name column.
		data["client_acc_name"] = null;
		if (a_row.Table.Columns.Contains("name")) {
			data["client_acc_name"] = a_row["name"].ToString();
		}
	}
	public void loadOpenClientAccFields(string a_site,IDictionary a_data) {
		translateMissingDoc(Library.toString(a_data["missing_doc_codes"]),Library.toString(a_data["other_missing_doc"]));
		loadDataFields(a_data);
		data["client_acc_name"] = Library.toString(a_data["name"]);
	}	
}
}
