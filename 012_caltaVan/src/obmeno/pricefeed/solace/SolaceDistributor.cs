/*
 * Connects to a Solace message broker, publishes price quotes as direct messages on "price/..."
 * topics, and turns received messages back into PriceQuoteData events. Either connect or
 * cacheConnect must run first, because both build the shared context and session that every later
 * call uses. Only cacheConnect creates the cache session that subscribePriceQuote needs. Broker
 * callbacks run handleMessageEvent, which hands each message to a thread-pool worker; the worker
 * parses the message, raises PriceQuoteReceived and disposes the message. Session events drive the
 * readiness flag, and disconnect releases the session, the context and the factory.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Threading;
using System.ComponentModel;

using SolaceSystems.Solclient.Messaging;
using SolaceSystems.Solclient.Messaging.Cache;
using obmeno.pricefeed;

namespace obmeno.pricefeed.solace
{
    public class SolaceDistributor :  Component, IPriceQuoteDistributor
    {
        /// <summary>
        /// Set by connect or cacheConnect. A later call to either one replaces the context and
        /// session held here.
        /// </summary>
        private IContext context = null;
        private ISession session = null;
        /// <summary>
        /// Stays null unless cacheConnect has run, so subscribePriceQuote needs cacheConnect first.
        /// </summary>
        private ICacheSession cacheSession = null;
        private CacheSessionProperties cacheProps;

        /// <summary>
        /// Becomes true when a session event named UpNotice arrives. With the non-blocking connect,
        /// callers can poll isSolaceReady to learn when the session is up.
        /// </summary>
        private bool isSolaceClientReady = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Control linked_form;

        /// <summary>
        /// Raised on a thread-pool thread, not the caller's or UI thread, once for each received
        /// message that yields quote data. Handlers that touch Windows Forms controls must marshal
        /// the call themselves.
        /// </summary>
        public event PriceQuoteEventHandler PriceQuoteReceived;
        public event PriceQuoteEventHandler PriceQuoteDetailReceived;

        public SolaceDistributor()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        public bool isSolaceReady()
        {
            return this.isSolaceClientReady;
        }

        /// <summary>
        /// Adding the component to the container ties its disposal to the container's lifetime.
        /// </summary>
        public SolaceDistributor(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public void setInvoker(System.Windows.Forms.Control a_form)
        {
            this.linked_form = a_form;
        }

        /// <summary>
        /// Sets up a session that blocks during connect, with console logging at Error level. Up to
        /// 10 reconnect attempts run 3000 ms apart, about 30 s in all, and the library reapplies
        /// subscriptions after a reconnect. Compression level 9 is the highest zlib level.
        /// </summary>
        public void connect(string a_ip, string a_user, string a_vpn, string a_pwd)
        {
            ContextProperties contextProps = new ContextProperties();
            SessionProperties sessionProps = new SessionProperties();

            sessionProps.Host = a_ip;
            sessionProps.UserName = a_user;
            sessionProps.Password = a_pwd;
            sessionProps.VPNName = a_vpn;

            sessionProps.ReconnectRetries = 10;
            sessionProps.ReconnectRetriesWaitInMsecs = 3000;
            sessionProps.ReapplySubscriptions = true;
            sessionProps.CompressionLevel = 9;
            sessionProps.IgnoreDuplicateSubscriptionError = true;

            // The factory must be initialised before CreateContext below, so this call comes
            // first.
            initContext(SolLogLevel.Error);

            context = ContextFactory.Instance.CreateContext(contextProps, null);
            // handleMessageEvent and handleSessionEvent are registered here as the library
            // callbacks for this session.
            session = context.CreateSession(sessionProps, handleMessageEvent, handleSessionEvent);
            
            // Session Capabilities
            if (ReturnCode.SOLCLIENT_OK == session.Connect())
            {
                debugOut("Session successfully connected");
            }

            
            // Logs whether the connected session supports each CapabilityType value.
            foreach (CapabilityType capability in Enum.GetValues(typeof(CapabilityType)))
            {
                debugOut(capability.ToString() + "=" + session.IsCapable(capability));
            }


            
        }

        /// <summary>
        /// Sets up a session that does not block on connect or send and uses Debug-level logging,
        /// then creates the cache session used for subscriptions. Because ConnectBlocking is false,
        /// Connect may return before the session is up, and readiness then shows up through the
        /// UpNotice event.
        /// </summary>
        public void cacheConnect(string a_ip, string a_user, string a_vpn, string a_pwd)
        {
            ContextProperties contextProps = new ContextProperties();
            SessionProperties sessionProps = new SessionProperties();

            sessionProps.Host = a_ip;
            sessionProps.UserName = a_user;
            sessionProps.Password = a_pwd;
            sessionProps.VPNName = a_vpn;

            sessionProps.ReconnectRetries = 3;
            sessionProps.CompressionLevel = 9;
            sessionProps.ConnectBlocking = false;
            sessionProps.BlockWhileConnecting = false;
            sessionProps.GenerateSequenceNumber = true;
            sessionProps.SendBlocking = false;
            // Subscribe calls wait for the broker's confirmation, up to the 5000 ms timeout set
            // below.
            sessionProps.SubscribeBlocking = true;
            sessionProps.SubscribeConfirmTimeoutInMsecs = 5000;
            sessionProps.IgnoreDuplicateSubscriptionError = true;

            // The session is treated as lost after 10 missed keep-alives sent 1000 ms apart, about
            // 10 s. Reconnection then makes up to 20 attempts 3000 ms apart, about 60 s.
            sessionProps.KeepAliveIntervalInMsecs = 1000;
            sessionProps.KeepAliveIntervalsLimit = 10;
            sessionProps.ReconnectRetries = 20;
            sessionProps.ReconnectRetriesWaitInMsecs = 3000;
            
            initContext(SolLogLevel.Debug);

            context = ContextFactory.Instance.CreateContext(contextProps, null);
            session = context.CreateSession(sessionProps, handleMessageEvent, handleSessionEvent);
            
            // Session Capabilities
            if (ReturnCode.SOLCLIENT_OK == session.Connect())
            {
                debugOut("Session successfully connected");
            }

            
            foreach (CapabilityType capability in Enum.GetValues(typeof(CapabilityType)))
            {
                debugOut(capability.ToString() + "=" + session.IsCapable(capability));
            }


            // The cache keeps one message per topic, so a cache request returns only the latest
            // value. Messages older than 72000 s (20 hours) are dropped. A request may wait up to
            // 1,000,000 ms, about 16.7 minutes.
            this.cacheProps = new CacheSessionProperties();
            this.cacheProps.CacheName = "dist_cache";
            this.cacheProps.MaxMessagesPerTopic = 1;
            this.cacheProps.MaxMessageAgeInSecs = 72000;
            this.cacheProps.CacheRequestTimeoutInMsecs = 1000000;
            cacheSession = session.CreateCacheSession(cacheProps);
            
        }

        /// <summary>
        /// Indexes the dictionary with every Stats_Rx value. A dictionary missing any of those keys
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static void PrintRxStats(IDictionary<Stats_Rx, long> stats)
        {
            StringBuilder sb = new StringBuilder();
            Stats_Rx[] statNames = (Stats_Rx[])Enum.GetValues(typeof(Stats_Rx));

            sb.Append("Session Rx stats: ");
            for (int i = 0; i < statNames.Length; i++)
            {
                sb.Append(string.Format("\n\t{0}: {1}", statNames[i], stats[statNames[i]]));
            }
            Console.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Gets the completion of each asynchronous cache request sent by subscribePriceQuote.
        /// </summary>
        private void HandleCacheRequestResponse(object source, CacheRequestEventArgs args)
        {
            // You should ignore this event because the messages are delivered by the HandleMessageEvent event.
            Console.WriteLine("Received an async cache response event: " + args.ToString());
        }


        public void  disconnect()
        {
 	        this.cleanUpContext();
        }

        private void printMessageEvent(object source, MessageEventArgs args)
        {
            IMessage message = args.Message;

            string msg = String.Format("Received message id={0}", message.ADMessageId);
            msg += String.Format("\n\tDeliveryMode: {0}", message.DeliveryMode);
            if (message.Destination != null)
            {
                msg += String.Format("\n\tDestination: {0}", message.Destination.Name);
            }

            if (message.XmlContent != null)
            {
                msg += String.Format("\n\tXmlContent: {0} bytes", message.XmlContent.Length);
            }

            if (message.BinaryAttachment != null)
            {
                msg += String.Format("\n\tBinaryPayload: {0} bytes", message.BinaryAttachment.Length);
            }

            IList<long> consumerIds = message.ConsumerIdList;
            if (consumerIds != null)
            {
                msg += String.Format("\n\tConsumerIds: {0}", consumerIds.ToString());
            }

            debugOut("Received: \n" + message.Dump());
        }


        
        /// <summary>
        /// Queues the message to the thread pool so the library's callback thread returns at once.
        /// The worker then disposes the message, so nothing here may touch args after queueing.
        /// </summary>
        private void handleMessageEvent(object source, MessageEventArgs args)
        {
            try
            {
                ThreadPool.QueueUserWorkItem(threadHandleMessageEvent, args);
            }
            catch (Exception e)
            {
                lib.util.Library.errHandle(this, e);
            }
        }

        

        

        private void threadHandleMessageEvent(object o)
        {
            MessageEventArgs args = (MessageEventArgs)o;
            // This catch reports any failure to the library error handler, and execution still
            // reaches the Dispose call below. Each message is therefore released whether or not
            // parsing succeeds.
            try
            {
                // With no subscriber the message is not parsed at all and is only disposed.
                if (null != this.PriceQuoteReceived)
                {
                
                    // In a topic with more than three '/' segments, segment 2 is the product id
                    // and segment 3 is the field number. For example, "price/a/b/12" gives product
                    // "b" and field 12.
                    string[] topic_strs = args.Message.Destination.Name.Split('/');
                    if (topic_strs.Length > 3)
                    {
                        string fieldSegment = topic_strs[3];
                        try
                        {
                            int fieldNumber = lib.util.Library.toInt(fieldSegment);

                            // The same number is read both as a PQField, for single values, and as
                            // a PQFieldList, to detect the bid/ask queue fields.
                            PQField field = (PQField)fieldNumber;
                            PQFieldList queue = (PQFieldList)fieldNumber;
                            // A field message with no binary attachment produces no event.
                            if (args.Message.BinaryAttachment != null)
                            {
                                if (queue == PQFieldList.OD_ask || queue == PQFieldList.OD_bid 
                                    || queue == PQFieldList.PD_ask || queue == PQFieldList.PD_bid)
                                {
                                    // Queue fields (OD/PD ask and bid) carry a whole queue as
                                    // UTF-8 text and are parsed into a complete PriceQuoteData.
                                    PriceQuoteData data = PriceQuoteData.toPriceQuoteDataBidAskQueue(Encoding.UTF8.GetString(args.Message.BinaryAttachment));
                                    data.product_id = topic_strs[2];
                                    this.PriceQuoteReceived(this, new PriceQuoteEventArgs(data));
                                }
                                else
                                {
                                    // Other fields are sent as one UTF-8 string and go into a
                                    // fresh PriceQuoteData holding just that field.
                                    PriceQuoteData pd = new PriceQuoteData(false);
                                    pd.product_id = topic_strs[2];
                                    string content = Encoding.UTF8.GetString(args.Message.BinaryAttachment);
                                    pd.setValue(field, content, 1);
                                    this.PriceQuoteReceived(this, new PriceQuoteEventArgs(pd));
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            // A field segment that does not convert to a number, or any error
                            // while parsing that field, is only logged, so one bad message does
                            // not stop the others.
                            debugOut("Cannot parse topic message: " + fieldSegment + " : " + e1.Message);
                        }
                    }
                    else
                    {
                        // Topics with three or fewer segments are taken to carry a complete quote
                        // encoded as raw bytes.
                        PriceQuoteData data = PriceQuoteData.toPriceQuoteData(args.Message.BinaryAttachment);
                        this.PriceQuoteReceived(this, new PriceQuoteEventArgs(data));
                    }
                }
            }
            catch (Exception e)
            {
                lib.util.Library.errHandle(this, e);
            }
            // Dispose of the message
            args.Message.Dispose();

        }

        private void handleSessionEvent(object sender, SessionEventArgs args)
        {
            
            debugOut(String.Format("Session Event Received: '{0}' Type: '{1}' Text: '{2}' CorrelationTag: '{3}'",
                  args.Event, args.ResponseCode.ToString(), args.Info, args.CorrelationKey));
            // Compares the event's name as text rather than its enum value. Only UpNotice changes
            // the flag here.
            if (args.Event.ToString().Equals("UpNotice"))
            {
                isSolaceClientReady = true;
            }
        }

        




        public void subscribePriceQuote(string a_product_id)
        {
            string topic_str = null;
            
            if (a_product_id.Contains("HKF:"))
                topic_str = "price/" + a_product_id + "/*";
            else
                topic_str = "price/" + a_product_id;
            
            ITopic topic = ContextFactory.Instance.CreateTopic(topic_str);
            debugOut("About to subscribe to topic" + topic);
            // FlowThru lets live messages pass through while the cache request is still pending.
            // Each request uses id 1 and subscribes to the topic as well, with results reported to
            // HandleCacheRequestResponse.
            CacheLiveDataAction subscribeFlag = CacheLiveDataAction.FlowThru;
            cacheSession.SendCacheRequest(1L, topic, true, subscribeFlag, HandleCacheRequestResponse);
            if (a_product_id.Contains("HKF:"))
            {
                // The wildcard does not match the snapshot topic itself, so it is subscribed too.
                ITopic snapshot_topic = ContextFactory.Instance.CreateTopic("price/" + a_product_id);
                cacheSession.SendCacheRequest(1L, snapshot_topic, true, subscribeFlag, HandleCacheRequestResponse);
                // The return code of this snapshot subscribe is not checked; only the main topic's
                // result below is logged.
                session.Subscribe(snapshot_topic, true);
            }
            ReturnCode result = session.Subscribe(topic, true);
            if (ReturnCode.SOLCLIENT_OK == result)
            {
                debugOut("added topic subscription success " + topic_str);
            }
            else
            {
                debugOut("added topic subscription success failed = " + result);
            }
            
            
        }

        /// <summary>
        /// Builds the same topic names as subscribePriceQuote and removes those subscriptions from
        /// the session.
        /// </summary>
        public void unsubscribePriceQuote(string a_product_id)
        {
            string topic_str = null;
            if (a_product_id.Contains("HKF:"))
                topic_str = "price/" + a_product_id + "/*";
            else
                topic_str = "price/" + a_product_id;
            
            ITopic topic = ContextFactory.Instance.CreateTopic(topic_str);  
            debugOut("About to unsubscribe to topic" + topic);
            if (a_product_id.Contains("HKF:"))
                session.Unsubscribe(ContextFactory.Instance.CreateTopic("price/" + a_product_id), true);
            ReturnCode result = session.Unsubscribe(topic, true);
            if (ReturnCode.SOLCLIENT_OK == result)
            {
                debugOut("delete topic subscription success " + topic_str);
            }
            else
            {
                debugOut("delete topic subscription success failed = " + result);
            }
        }

        /// <summary>
        /// Every outgoing topic is "price/" plus the given suffix. Messages go out in Direct mode
        /// and are marked eligible for broker-side eliding. The message is disposed after Send
        /// whether or not the send succeeded.
        /// </summary>
        private void distributeData(string a_topic_str, byte[] a_data)
        {
            string topic_str = "price/" + a_topic_str;
            ITopic topic = ContextFactory.Instance.CreateTopic(topic_str);
            IMessage message = ContextFactory.Instance.CreateMessage();
            message.Destination = topic;
            message.DeliveryMode = MessageDeliveryMode.Direct;
            message.BinaryAttachment = a_data;

            message.ElidingEligible = true;
            
            ReturnCode result = session.Send(message);
            if (ReturnCode.SOLCLIENT_OK != result)
            {
                debugOut("send failed = " + result);
            }
            message.Dispose();
            

        }

        /// <summary>
        /// When the range covers the whole array, the array is sent as it is; otherwise only the
        /// range is copied out. For example, index 4 and count 10 on a 20-byte array sends a new
        /// 10-byte array. A range past the end makes Array.Copy throw.
        /// </summary>
        public void distributePriceQuoteData(string a_product_id, byte[] a_data, int a_index, int a_count)
        {
            if (a_index == 0 && a_count == a_data.Length)
            {
                this.distributeData(a_product_id, a_data);
            }
            else
            {
                byte[] raw_bytes = new byte[a_count];
                Array.Copy(a_data, a_index, raw_bytes, 0, a_count);
                this.distributeData(a_product_id, raw_bytes);
            }
        }



        

        /// <summary>
        /// Publishes the full quote as raw bytes on "price/&lt;id&gt;". Each non-null field i is
        /// then sent as UTF-8 text on "price/&lt;id&gt;/&lt;i&gt;", so the number of messages sent
        /// depends on how many fields are set.
        /// </summary>
        public void distributePriceQuoteData(PriceQuoteData a_data)
        {
            
            this.distributeData(a_data.product_id, a_data.toRawBytes());
            
            // for publishing the field data
            object[] all_data = a_data.getAllData();
            for (int i = 0; i < all_data.Length; i++)
            {
                object fieldValue = all_data[i];
                if (null != fieldValue)
                {
                    if (fieldValue is String)
                    {
                        string s_val = (string)fieldValue;
                        // Strings that are empty or only whitespace are not published.
                        if (!"".Equals( s_val.Trim() ))
                        {
                            this.distributeData(a_data.product_id + "/" + i.ToString(),   
                            System.Text.Encoding.UTF8.GetBytes((string)fieldValue));
                        }
                    }
                    else
                    {
                        // Values that are not strings are sent as the bid/ask queue text form of
                        // field i.
                        this.distributeData(a_data.product_id + "/" + i.ToString(),
                        System.Text.Encoding.UTF8.GetBytes( a_data.toRawStringBidAskQueue(i) ));
                    }
                }
            }
        }

        /// <summary>
        /// Re-initialises the shared ContextFactory singleton with the given log level, with
        /// library logging sent to the console error stream.
        /// </summary>
        private void initContext(SolLogLevel logLevel)
        {
            ContextFactoryProperties cfp = new ContextFactoryProperties();
            cfp.SolClientLogLevel = logLevel;
            cfp.LogToConsoleError();

            ContextFactory.Instance.Init(cfp);
        }


        private void debugOut(object a_msg, params object[] a_param)
        {
            lib.util.Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Disposes the session before the context that created it, then cleans up the factory.
        /// connect or cacheConnect must run initContext again before any further use.
        /// </summary>
        private void cleanUpContext()
        {
            // Dispose of the session
            if (session != null) session.Dispose();

            // Dispose of the context
            if (context != null) context.Dispose();

            // Clean up the context factory
            ContextFactory.Instance.Cleanup();
        }


        /// <summary>
        /// Carries the quote built by threadHandleMessageEvent to PriceQuoteReceived handlers.
        /// </summary>
        public class PriceQuoteEventArgs : EventArgs
        {
            public PriceQuoteData data = null;
            public PriceQuoteEventArgs(PriceQuoteData a_data)
            {
                this.data = a_data;
            }
        }

        //Declare the delegate (if using non-generic pattern).
        public delegate void PriceQuoteEventHandler(
            Object sender, PriceQuoteEventArgs e);
    }
}
