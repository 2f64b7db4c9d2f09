using System;
using System.Runtime.Serialization;

namespace lib.exception
{
    /// <summary>
    /// An error with a message key and its values; the text is looked up per language
    /// (lib.util.Library.msg). A value that starts with "=" is itself a key.
    /// </summary>
    [Serializable]
    public class AppException : Exception
    {
        private readonly string reskey;
        private readonly string[] values;

        public AppException(string a_reskey, params string[] a_values)
            : base(a_reskey)
        {
            reskey = a_reskey;
            values = a_values ?? new string[0];
        }

        protected AppException(SerializationInfo info, StreamingContext context)
        {
            reskey = info.GetString("reskey");
            values = (string[])info.GetValue("values", typeof(string[]));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("reskey", reskey);
            info.AddValue("values", values);
        }

        public string getReskey()
        {
            return reskey;
        }

        public string[] getValues()
        {
            return values;
        }

        public virtual string getLocalizedExceptionMessage(string a_language)
        {
            return lib.util.Library.msg(a_language, reskey, values);
        }

        public override string Message => getLocalizedExceptionMessage("eng");
    }

    /// <summary>An AppException the user may accept and go on.</summary>
    [Serializable]
    public class AppWarningException : AppException
    {
        public AppWarningException(string a_reskey, params string[] a_values)
            : base(a_reskey, a_values)
        {
        }

        protected AppWarningException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
