namespace RalvoLio.DataClient.Types
{
    public enum MessageErrors
    {
        /// <summary>
        /// The first six codes count up from 0, so ERR_PAYMENT is 5.
        /// </summary>
        ERR_NOERR,     // no error, general ok
        ERR_NOHOSTS,   // no suitable host for incoming connection
        ERR_BADCREDENTIALS, // login or password is not registered at server
        ERR_PASSWORD,		// given password is incorrect
        ERR_CONCURRENT,     // concurent session while simultaneous connect is not allowed
        ERR_PAYMENT,		// payment required request was rejected by server

        ERR_BADREQUEST = 16,	// client requested something illegal
        /// <summary>
        /// ERR_CHANNEL follows as 19, and ERR_WRONG_ORDERSIDE is 24; the block ends right before
        /// ERR_BADPOINTER at 25.
        /// </summary>
        ERR_BYTESPENDING = 18,// this connection reaches limit to a queue of messages to a client.
                              // this error is non-fatal - it is sent to client before disconnect
        ERR_CHANNEL,	// means datafeed is down or disconnected.
        ERR_MANYSYMBOLS,	// too many symbols addded to request at once
        ERR_ALREADYHAVE,	// symbol was already added
        ERR_DISCONNECT,		// this error can be returned in a DisconnectClient callback of Internal API
        ERR_LAYOUTNOTSAVED, // previous content is not loaded yet
        ERR_WRONG_ORDERSIDE, // unknown order side
        ERR_BADPOINTER = 25,		// incorrect application handle
        ERR_UNSUPPORTEDCMD = 32, // request of illegal facility

        ERR_NOAGREEMENTS = 43,  //  subscriber is not eligible to receive data from external data vendors
        ERR_ORDER_NOT_COMPLIANT = 44  // order rejected by backoffice agent
    }
}
