/*
 * MarketNewsServiceProxyImpl turns each typed news call into a serialized byte array, sends it
 * through a MarketNewsServiceProxy, and deserializes the reply into the typed result. Each request
 * is an object array whose first element is AppInfo.CurrentSecuritySession, followed by the call's
 * arguments. Compression and encryption follow AppInfo's flags on both the request and the reply.
 * MarketNewsServiceProxy only forwards bytes to the object ObjectRepository returns for the name
 * given to setSecureServiceImpl, which must be bound before calls arrive. Each call logs its
 * elapsed time.
 */
using System;
using System.Data;

using INSTANT.Library.Security;
using lib.remote;
using lib.service;
using lib.util;
using lib.info;
using lib.proxy;

namespace lib.proxy
{
    public class MarketNewsServiceProxyImpl : obmeno.pricefeed.IMarketNewsService, IService
    {
        private string serviceName;
        private MarketNewsServiceProxy service;
        public MarketNewsServiceProxyImpl(string a_name, object a_service)
        {
            this.serviceName = a_name;
            // The cast makes a service of the wrong type fail here at construction rather than on
            // the first call.
            this.service = (MarketNewsServiceProxy)a_service;
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        #region IService members
        public void connectServerService() { }
        #endregion
        #region IMarketNewsService members

        public DataTable getTodayNews()
        {
            DateTime begin = DateTime.Now;
            try
            {
                byte[] data, return_data;
                // Both this call and the deserialization below read the same AppInfo flags, which
                // decide how the request is packed and how the reply is unpacked.
                data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return_data = null;

                // Picks the entry point: the hex-named method is used only when data is compressed
                // and isCallingPlainTextNameRemoteCall is false. Every other combination calls
                // getTodayNews_0, for example compressed=false with either setting.
                if (AppInfo.isRemotingDataCompressed)
                {
                    if (AppInfo.isCallingPlainTextNameRemoteCall)
                    {
                        this.service.getTodayNews_0(data, out return_data);
                    }
                    else
                    {
                        this.service.a54911ac8e177441a278f514896ad06b0_0(data, out return_data);
                    }
                }
                else
                {
                    this.service.getTodayNews_0(data, out return_data);
                }
                // A null reply stays null; a reply that deserializes to another type throws
                // InvalidCastException.
                return (DataTable)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                // Runs even when the call throws, so failures are timed too; a call taking 12.5 ms
                // with compression on and encryption off logs "run getTodayNews
                // t=12.5;c/e=True/False".
                debugOut("run getTodayNews t=" + (DateTime.Now - begin).TotalMilliseconds.ToString() + ";c/e=" + (AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()));
            }
        }
        public string getNewsDetail(string a_news_id)
        {
            DateTime begin = DateTime.Now;
            try
            {
                byte[] data, return_data;
                // The news id is the second element after the session, matching the _1 suffix of
                // the target name, which counts the arguments sent after the session.
                data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_news_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return_data = null;

                if (AppInfo.isRemotingDataCompressed)
                {
                    if (AppInfo.isCallingPlainTextNameRemoteCall)
                    {
                        this.service.getNewsDetail_1(data, out return_data);
                    }
                    else
                    {
                        this.service.ac529c6bc9a98c80fb8f0fd8a7a7afd4d_1(data, out return_data);
                    }
                }
                else
                {
                    this.service.getNewsDetail_1(data, out return_data);
                }
                return (string)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                debugOut("run getNewsDetail t=" + (DateTime.Now - begin).TotalMilliseconds.ToString() + ";c/e=" + (AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()));
            }
        }

        #endregion
    }

    public class MarketNewsServiceProxy : AbstractServiceImpl
    {
        private MarketNewsServiceProxy service;

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }
        public override void setSecureServiceImpl(string a_service_name)
        {
            // Until this binds a target, every forwarding method below throws
            // NullReferenceException.
            this.service = (MarketNewsServiceProxy)ObjectRepository.getServerSecureService(a_service_name);
        }
        #region secureRemoteServiceCall
        public virtual void a54911ac8e177441a278f514896ad06b0_0(byte[] a_data, out byte[] a_return_data) { this.service.a54911ac8e177441a278f514896ad06b0_0(a_data, out a_return_data); }
        public virtual void getTodayNews_0(byte[] a_data, out byte[] a_return_data) { this.service.getTodayNews_0(a_data, out a_return_data); }
        public virtual void ac529c6bc9a98c80fb8f0fd8a7a7afd4d_1(byte[] a_data, out byte[] a_return_data) { this.service.ac529c6bc9a98c80fb8f0fd8a7a7afd4d_1(a_data, out a_return_data); }
        public virtual void getNewsDetail_1(byte[] a_data, out byte[] a_return_data) { this.service.getNewsDetail_1(a_data, out a_return_data); }
        #endregion
    }
}
