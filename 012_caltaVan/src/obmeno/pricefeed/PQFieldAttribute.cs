/*
 * Holds a field name and a flag telling whether that field is a list of fields.
 */
namespace obmeno.pricefeed
{
	public class PQFieldAttribute
	{
		public bool isListOfField;
		public string fieldName = string.Empty;
		
		public PQFieldAttribute(string a_name,bool a_is_field_list)
		{
			this.fieldName = a_name;
			this.isListOfField = a_is_field_list;
		}
	}
}
