/*
 * Adapts any object implementing IOAPIController into a lib.service.IService by holding it and
 * forwarding each interface method with the same arguments and return value. Unlike the proxy
 * classes, it does no serialization, adds no security session and does no timing or logging. Calls
 * run directly on the host. The methods are virtual, so a subclass can intercept chosen operations
 * and inherit plain delegation for the rest.
 */
#pragma warning disable 618
using System.Data;
using obmeno.hkex.oapi;
using obmeno.order;
using obmeno.pricefeed;

namespace lib.proxy
{
   public class OAPIControllerBridgeImpl : obmeno.hkex.oapi.IOAPIController , lib.service.IService
   {
      obmeno.hkex.oapi.IOAPIController host ;
      /// <summary>
      /// The cast throws InvalidCastException when a_host does not implement IOAPIController. A
      /// null host is accepted, and every later call then throws NullReferenceException.
      /// </summary>
      public OAPIControllerBridgeImpl( object a_host )
      {
         this.host = (obmeno.hkex.oapi.IOAPIController) a_host ;
      }
      private void debugOut( object a_msg , params object[] a_param )
      {
         lib.util.Library.debugOut(this, a_msg, a_param);
      }

      /// <summary>
      /// Does nothing, because the host is handed in through the constructor.
      /// </summary>
      public void connectServerService(  )
      {
      }

      public virtual DataTable initSetting(  )
      {
         return this.host.initSetting(  );
      }

      public virtual void startOAPI( string a_code , obmeno.hkex.oapi.OAPIStartupOption a_option )
      {
         this.host.startOAPI( a_code , a_option );
      }

      public virtual void stopOAPI( string a_code )
      {
         this.host.stopOAPI( a_code );
      }

      public virtual DataTable findOAPIInfo( string a_code )
      {
         return this.host.findOAPIInfo( a_code );
      }

      public virtual void sendQuoteRequest( string a_product_id )
      {
         this.host.sendQuoteRequest( a_product_id );
      }

      public virtual void sendQuoteRequest( string a_product_id , string a_bs , decimal a_qty )
      {
         this.host.sendQuoteRequest( a_product_id , a_bs , a_qty );
      }

      public virtual string sendPriceQuotation( bool a_mass_quote , obmeno.hkex.oapi.OAPIPriceQuotation[] a_quotes )
      {
         return this.host.sendPriceQuotation( a_mass_quote , a_quotes );
      }

      public virtual void login( string a_oapi_code , string a_user , string a_password , string a_new_password )
      {
         this.host.login( a_oapi_code , a_user , a_password , a_new_password );
      }

      public virtual void logout( string a_oapi_code )
      {
         this.host.logout( a_oapi_code );
      }

      public virtual void changePwd( string a_oapi_code , string a_old_password , string a_new_password )
      {
         this.host.changePwd( a_oapi_code , a_old_password , a_new_password );
      }

      public virtual void loadPriceQuoteDataFromDb( string a_exchange )
      {
         this.host.loadPriceQuoteDataFromDb( a_exchange );
      }

      public virtual void refreshPriceQuoteFromDb( string a_exchange , obmeno.pricefeed.PQField[] a_fields )
      {
         this.host.refreshPriceQuoteFromDb( a_exchange , a_fields );
      }
   }
}
