/*
 * Defines an application exception that also carries a client account id and a second
 * AppException. It keeps both across serialization by storing each under its own field name after
 * the base data.
 */
using lib.exception;
using lib.util;
using System;
using System.Runtime.Serialization;

namespace obmeno.exception
{
    [Serializable]
    public class BatchOrderException : AppException
    {   
        public String client_acc_id;
        public  AppException appException;
        public BatchOrderException(String message) : base(message)
        {
        }

        protected BatchOrderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the two values GetObjectData stored. The names must match those used
            // there, or GetValue throws.
            this.appException = (AppException)info.GetValue(nameof(appException), typeof(AppException));
            this.client_acc_id = (String)info.GetValue(nameof(client_acc_id), typeof(String));
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(appException), this.appException);
            info.AddValue(nameof(client_acc_id), this.client_acc_id);
        }
    }
}
