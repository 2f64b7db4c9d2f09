/*
 * Connects to a Solace message broker and exchanges chart price data over topics under "chart/".
 * The connect or cacheConnect method initializes the API, then creates a context and a session
 * whose message and session callbacks come back into this class; cacheConnect also builds the
 * cache session that subscribePriceChartRequest uses. Each incoming message is handed to a
 * thread-pool worker, which splits the topic name. The worker raises PriceChartDataReceived for
 * "chart/data/..." topics and PriceChartRequestReceived for "chart/request/subscribe" or
 * "chart/request/unsubscribe", and answers subscribe requests with a serialized history list.
 * subscribePriceChart sends such a request and parses the reply, and distributePriceChartData
 * publishes data; history lists travel as a count followed by "|"-separated raw rows.
 */
using System;
using System.Collections;
using System.Text;
using SolaceSystems.Solclient.Messaging;
using lib.util;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using obmeno.pricefeed;
using SolaceSystems.Solclient.Messaging.Cache;
using System.ComponentModel;
using SolaceSystems.Solclient.Messaging.SDT;

namespace obmeno.pricefeed.solace
{
    public class SolaceChartDistributor : System.ComponentModel.Component
    {
        /// <summary>
        /// Replaced on every connect or cacheConnect call; cleanUpContext disposes whichever
        /// context and session are current.
        /// </summary>
        private IContext context;
        private ISession session;

        private CacheSessionProperties cacheProps;
        /// <summary>
        /// Assigned only by cacheConnect, so subscribePriceChartRequest needs cacheConnect to have
        /// run first.
        /// </summary>
        private ICacheSession cacheSession;

        /// <summary>
        /// Set to true only by handleSessionEvent on an UpNotice event and never set back to false
        /// in this class.
        /// </summary>
        private bool isSolaceClientReady = false;
        private System.ComponentModel.IContainer components;

        Control linked_form;

        public SolaceChartDistributor()
        {
            InitializeComponent();
        }

        public bool isSolaceReady()
        {
            return isSolaceClientReady;
        }



        public SolaceChartDistributor(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public void setInvoker(System.Windows.Forms.Control a_form)
        {
            linked_form = a_form;
        }

        /// <summary>
        /// Opens a session with default blocking behaviour and logs the session's capabilities;
        /// ready state is reported separately through handleSessionEvent.
        /// </summary>
        public void connect(string a_ip, string a_user, string a_vpn, string a_pwd)
        {
            ContextProperties contextProps = new ContextProperties();
            SessionProperties sessionProps = new SessionProperties();
            sessionProps.Host = a_ip;
            sessionProps.UserName = a_user;
            sessionProps.Password = a_pwd;
            sessionProps.VPNName = a_vpn;
            // The session retries reconnecting three times, and ReapplySubscriptions restores
            // topic subscriptions after a reconnect.
            sessionProps.ReconnectRetries = 3;
            sessionProps.ReapplySubscriptions = true;
            sessionProps.CompressionLevel = 9;
            // Subscribing to a topic that is already subscribed is not treated as an error.
            sessionProps.IgnoreDuplicateSubscriptionError = true;

            // Initialize the API.
            initContext(SolLogLevel.Error);
            // Create the context.
            context = ContextFactory.Instance.CreateContext(contextProps, null);
            // Create and connect the session.

            session = context.CreateSession(sessionProps, handleMessageEvent, handleSessionEvent);
            if (session.Connect() == ReturnCode.SOLCLIENT_OK)
            {
                debugOut("Session successfully connected");
            }

            // Logs, for every CapabilityType value, whether this session supports it.
            foreach (CapabilityType capability in Enum.GetValues(typeof(CapabilityType)))
            {
                debugOut(capability.ToString() + "=" + session.IsCapable(capability));
            }
        }

        /// <summary>
        /// Like connect, but with non-blocking connect and send, blocking subscribe and Debug-level
        /// API logging, and it also creates the cache session.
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
            // With non-blocking connect the Connect call can return before the link is up, so
            // isSolaceReady is the signal to wait on.
            sessionProps.ConnectBlocking = false;
            sessionProps.BlockWhileConnecting = false;
            sessionProps.GenerateSequenceNumber = true;
            sessionProps.SendBlocking = false;
            sessionProps.SubscribeBlocking = true;
            // 5 * 1000 gives a 5000 ms wait for each subscription confirmation.
            sessionProps.SubscribeConfirmTimeoutInMsecs = 5 * 1000;
            sessionProps.IgnoreDuplicateSubscriptionError = true;
            // Initialize the API
            initContext(SolLogLevel.Debug);
            // Create the context.
            context = ContextFactory.Instance.CreateContext(contextProps, null);

            // Create and connect the session.
            session = context.CreateSession(sessionProps, handleMessageEvent, handleSessionEvent);


            if (session.Connect() == ReturnCode.SOLCLIENT_OK)
            {
                debugOut("Session successfully connected");
            }

            foreach (CapabilityType capability in Enum.GetValues(typeof(CapabilityType)))
            {
                debugOut(capability.ToString() + "=" + session.IsCapable(capability));
            }

            //cache setting
            cacheProps = new CacheSessionProperties();
            cacheProps.CacheName = "dist_cache";
            // The cache keeps one message per topic for at most 3600 s (one hour); cache requests
            // wait up to 1,000,000 ms.
            cacheProps.MaxMessagesPerTopic = 1;
            cacheProps.MaxMessageAgeInSecs = 3600;
            cacheProps.CacheRequestTimeoutInMsecs = 1000000;
            cacheSession = session.CreateCacheSession(cacheProps);            

        }

        /// <summary>
        /// Indexes the dictionary once for every Stats_Rx value, so a dictionary missing any value
        /// throws KeyNotFoundException.
        /// </summary>
        public static void PrintRxStats(IDictionary<Stats_Rx, long> stats)
        {
            StringBuilder builder = new StringBuilder();
            Stats_Rx[] rxStats = ((Stats_Rx[])Enum.GetValues(typeof(Stats_Rx)));
            builder.Append("Session Rx stats: ");
            for (int i = 0; i < rxStats.Length; i++)
            {
                builder.Append(string.Format("\n\t{0}: {1}", rxStats[i], stats[rxStats[i]]));
            }
            Console.WriteLine(builder.ToString());
        }

        /// <summary>
        /// Callback for the asynchronous cache request sent by subscribePriceChartRequest; it only
        /// logs the event.
        /// </summary>
        private void HandleCacheRequestResponse(object source, CacheRequestEventArgs args)
        {
            Console.WriteLine("Received an async cache response event: " + args.ToString());
        }

        public void disconnect()
        {
            cleanUpContext();
        }

        private void printMessageEvent(object source, MessageEventArgs args)
        {
            IMessage message = args.Message;
            String msg = string.Format("Received message id={0}", message.ADMessageId);
            msg += string.Format("\n\tDeliveryMode: {0}", message.DeliveryMode);
            if (message.Destination != null)
            {
                msg += string.Format("\n\tDestination: {0}", message.Destination.Name);
            }
            if (message.XmlContent != null)
            {
                msg += string.Format("\n\tXmlContent: {0} bytes", message.XmlContent.Length);
            }
            if (message.BinaryAttachment != null)
            {
                msg += string.Format("\n\tBinaryPayload: {0} bytes", message.BinaryAttachment.Length);
            }
            IList<long> consumerIds = message.ConsumerIdList;
            if (consumerIds != null)
            {
                msg += string.Format("\n\tConsumerIds: {0}", consumerIds.ToString());
            }
            debugOut("Received: \n" + message.Dump());
        }

        /// <summary>
        /// Runs on the API's callback thread and only queues work, so slow handlers do not hold up
        /// message delivery; queued items can run concurrently and out of order.
        /// </summary>
        private void handleMessageEvent(object source, MessageEventArgs args)
        {
            try
            {
                System.Threading.ThreadPool.QueueUserWorkItem(threadHandleMessageEvent, args);
            }
            catch (System.Exception e)
            {
                Library.errHandle(this, e);
            }
        }

        private void threadHandleMessageEvent(object o)
        {
            // The message is disposed at the end of this worker, not in handleMessageEvent,
            // because the worker still reads it after the callback returns.
            MessageEventArgs args = (MessageEventArgs)o;
            try
            {
                // The leading "/" makes keys[0] empty so topic levels start at index 1, e.g.
                // "chart/data/X/1mi" gives ["", "chart", "data", "X", "1mi"].
                string[] keys = ("/" + args.Message.Destination.Name).Split('/');
                // keys[3] and keys[4] are read without a length check; a shorter topic throws
                // IndexOutOfRangeException, which the catch below passes to Library.errHandle.
                if (keys[1] == "chart" && keys.Length > 2)
                {
                    if (keys[2] == "data" && PriceChartDataReceived != null)
                    {
                        // The payload is decoded as UTF-8 text and parsed as one ChartHistoryData
                        // row, the format written by distributePriceChartData.
                        PriceChartDataEventArgs arg = new PriceChartDataEventArgs(keys[3], keys[4], ChartHistoryData.toChartHistoryData(Encoding.UTF8.GetString(args.Message.BinaryAttachment)));
                        PriceChartDataReceived(this, arg);
                    }
                    if (keys[2] == "request" && PriceChartRequestReceived != null)
                    {
                        if (keys[3] == "subscribe" || keys[3] == "unsubscribe")
                        {
                            PriceChartRequestEventArgs arg = new PriceChartRequestEventArgs();
                            // Fields are read in the order subscribePriceChart writes them:
                            // product, interval, start time, end time, record limit.
                            ISDTContainer received_container = SDTUtils.GetContainer(args.Message);
                            if (received_container is IStreamContainer)
                            {

                                if (keys[3] == "subscribe")
                                {
                                    arg.requestType = keys[3];
                                    IStreamContainer map = (IStreamContainer)received_container;

                                    arg.productId = map.GetString();
                                    arg.intervalId = map.GetString();
                                    // Times must match "yyyy-MM-dd HH:mm:ss" exactly; with a null
                                    // provider the current culture is used, and a mismatch throws
                                    // FormatException, caught below.
                                    arg.startTime = DateTime.ParseExact(map.GetString(), "yyyy-MM-dd HH:mm:ss", null);
                                    arg.endTime = DateTime.ParseExact(map.GetString(), "yyyy-MM-dd HH:mm:ss", null);
                                    arg.maxRec = map.GetInt16();
                                    // Create the reply message.
                                    ArrayList list = PriceChartRequestReceived(this, arg);
                                    IMessage replyMsg = ContextFactory.Instance.CreateMessage();
                                    replyMsg.BinaryAttachment = Encoding.UTF8.GetBytes(convertHistoryListToString(list));
                                    // SendReply addresses the reply to the original request
                                    // message, which unblocks the requester's SendRequest.
                                    ReturnCode returnCode = session.SendReply(args.Message, replyMsg);
                                    if (returnCode != ReturnCode.SOLCLIENT_OK)
                                    {
                                        debugOut("send reply to request failed " + returnCode.ToString());
                                    }
                                    replyMsg.Dispose();
                                }
                                else if (keys[3] == "unsubscribe")
                                {
                                    arg.requestType = keys[3];
                                    IStreamContainer map = (IStreamContainer)received_container;

                                    arg.productId = map.GetString();
                                    arg.intervalId = map.GetString();
                                    // Unsubscribe requests get no reply, and the handler's return
                                    // value is discarded.
                                    PriceChartRequestReceived(this, arg);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Library.errHandle(this, e);
            }

            // Runs after the catch as well, so the message is disposed whether or not handling
            // failed.
            args.Message.Dispose();
        }

        private void handleSessionEvent(object sender, SessionEventArgs args)
        {
            debugOut(String.Format("Session Event Received: '{0}' Type: '{1}' Text: '{2}' CorrelationTag: '{3}'",
                    args.Event, args.ResponseCode, args.Info, args.CorrelationKey));
            // Compares the enum's name as text; only UpNotice changes state here.
            if (args.Event.ToString() == "UpNotice")
            {
                isSolaceClientReady = true;
            }
        }

        public void subscribePriceChartRequest()
        {
            string topicString = "chart/request/*";
            ITopic topic = ContextFactory.Instance.CreateTopic(topicString);
            debugOut("About to subscribe to topic" + topic.ToString());
            CacheLiveDataAction action = CacheLiveDataAction.FlowThru | CacheLiveDataAction.QueueMinMessages;
            cacheSession.SendCacheRequest(1, topic, true, action, HandleCacheRequestResponse);
            ReturnCode result = session.Subscribe(topic, true);
            if (result == ReturnCode.SOLCLIENT_OK)
            {
                debugOut("added topic subscription success " + topicString);
            }
            else
            {
                debugOut("added topic subscription failed = " + result.ToString());
            }
        }

        /// <summary>
        /// Sends a blocking subscribe request and returns the parsed history list, or null when
        /// sending fails or no reply arrives.
        /// </summary>
        public ArrayList subscribePriceChart(string a_product, string a_start, string a_end)
        {
            ArrayList list = null;
            // Set up the message to subscribe.
            IMessage sendMsg = session.CreateMessage();
            IMessage reply = null;
            // Field order must match the reads in threadHandleMessageEvent.
            IStreamContainer map = SDTUtils.CreateStream(sendMsg, 4);
            map.AddString(a_product);
            map.AddString("1mi");//always ignore and send 1 min
            map.AddString(a_start);
            map.AddString(a_end);
            // A limit of 1440 one-minute records covers at most 24 hours.
            map.AddInt16((short)1440);
            map.Close();

            ITopic topic = ContextFactory.Instance.CreateTopic("chart/request/subscribe");
            sendMsg.Destination = topic;

            // Send
            ReturnCode result = session.SendRequest(sendMsg, out reply, 1000);
            if (result == ReturnCode.SOLCLIENT_OK && reply != null)
            {
                // Parsed with convertStringToHistoryList, the inverse of
                // convertHistoryListToString used on the replying side.
                list = convertStringToHistoryList(Encoding.UTF8.GetString(reply.BinaryAttachment));
                debugOut("subscribe Price Chart " + a_product + " success");
            }
            else
            {
                debugOut("subscribe Price Chart " + a_product + " failed = " + result.ToString());
            }
            return list;
        }

        public void distributePriceChartData(string a_product, string a_interval, ChartHistoryData a_data)
        {
            // Product and interval become topic levels 3 and 4, which receivers read back as
            // keys[3] and keys[4]; a "/" inside either would shift those levels.
            string topicString = "chart/data/" + a_product + "/" + a_interval;
            ITopic topic = ContextFactory.Instance.CreateTopic(topicString);
            // Set up the message to publish.
            IMessage sendMsg = ContextFactory.Instance.CreateMessage();
            sendMsg.Destination = topic;
            // Direct delivery sends the message without broker persistence.
            sendMsg.DeliveryMode = MessageDeliveryMode.Direct;
            // Content
            sendMsg.BinaryAttachment = Encoding.UTF8.GetBytes(a_data.toRawString());
            sendMsg.ElidingEligible = true; // Messages can be replaced by subsequent messages
            // with the same message key.
            ReturnCode result = session.Send(sendMsg);
            if (result != ReturnCode.SOLCLIENT_OK)
            {
                debugOut("distribute chart data failed = " + result.ToString());
            }
            sendMsg.Dispose();
        }

        /// <summary>
        /// Called on every connect or cacheConnect, so the last call sets the API log level; log
        /// output goes to the console error stream.
        /// </summary>
        private void initContext(SolLogLevel logLevel)
        {
            // Context Factory must be initialized before any Context creation.
            ContextFactoryProperties cfp = new ContextFactoryProperties();
            cfp.SolClientLogLevel = logLevel;
            cfp.LogToConsoleError();
            // Initialize the ContextFactory
            ContextFactory.Instance.Init(cfp);
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Disposes the session before its context and only then releases the API, the reverse of
        /// the order in which they were created.
        /// </summary>
        private void cleanUpContext()
        {
            // Dispose Session first
            if (session != null)
            {
                session.Dispose();
            }
            // Dispose Context
            if (context != null)
            {
                context.Dispose();
            }
            // Close the API
            ContextFactory.Instance.Cleanup();
        }

        /// <summary>
        /// Writes the count followed by "|" and one raw row per entry, e.g. two entries give
        /// "2|row1|row2", and an empty list gives "0".
        /// </summary>
        private string convertHistoryListToString(ArrayList l_list)
        {
            StringBuilder output = new StringBuilder();
            output.Append(l_list.Count);

            foreach (object entry in l_list)
            {
                output.Append('|');
                ChartHistoryData data = (ChartHistoryData)entry;
                output.Append(data.toRawString());
            }
            return output.ToString();
        }

        /// <summary>
        /// Skips element 0 (the count) and parses every later element; the count itself is not
        /// checked against the number of rows.
        /// </summary>
        private System.Collections.ArrayList convertStringToHistoryList(string a_raw_str)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            // An input with no "|", such as "0", returns an empty list.
            if (a_raw_str.IndexOf('|') >= 0)
            {
                string[] rows = a_raw_str.Split('|');
                for (int i = 1; i < rows.Length; i++)
                {
                    ChartHistoryData data = ChartHistoryData.toChartHistoryData(rows[i]);
                    list.Add(data);
                }
            }
            return list;
        }

        /// <summary>
        /// Carries one chart data row received on "chart/data/{product}/{interval}".
        /// </summary>
        public class PriceChartDataEventArgs : System.EventArgs
        {
            public ChartHistoryData data;
            public string product;
            public string interval;
            public PriceChartDataEventArgs(string a_product, string a_interval, ChartHistoryData a_data)
            {
                product = a_product;
                interval = a_interval;
                data = a_data;

            }
        }

        /// <summary>
        /// Filled from a request's SDT stream; only requestType, productId and intervalId are set
        /// for unsubscribe requests.
        /// </summary>
        public class PriceChartRequestEventArgs : System.EventArgs
        {
            public string requestType;

            public string productId;
            public DateTime startTime;
            public DateTime endTime;
            public string intervalId;
            /// <summary>
            /// Filled from a 16-bit stream value, so it never exceeds 32767.
            /// </summary>
            public int maxRec;

            public PriceChartRequestEventArgs()
            {
            }
        }
        public delegate void PriceChartDataEventHandler(object sender, PriceChartDataEventArgs e);
        /// <summary>
        /// Returns the history rows that threadHandleMessageEvent serializes as the reply to a
        /// subscribe request.
        /// </summary>
        public delegate ArrayList PriceChartRequestEventHandler(object sender, PriceChartRequestEventArgs e);

        public event PriceChartDataEventHandler PriceChartDataReceived;
        /// <summary>
        /// Handlers run on thread-pool threads, not on the UI thread.
        /// </summary>
        public event PriceChartRequestEventHandler PriceChartRequestReceived;
    }
}
