/*
 * Receives price quotes from a Solace message router and passes them to the attached
 * PriceQuoteReceivers. initConnector must run before ensureConnected, because connect reads the
 * connection info and system feature it stores. Solace message and session callbacks are queued to
 * the thread pool. Each parsed quote is raised on the connector's own event, merged into
 * priceQuoteDataCache per product, and dispatched to the receivers whose registered set contains
 * its product id. A session up or reconnect event marks the connector ready, rebuilds every topic
 * subscription from the receivers' sets, and notifies the receivers. A down or connect-failed
 * event clears the ready flag.
 */
using System;
using System.Collections;

namespace obmeno.pricefeed.solace
{
	public class SolacePriceQuoteConnector : PriceQuoteConnector
	{
		private SolaceSystems.Solclient.Messaging.IContext context;
		private SolaceSystems.Solclient.Messaging.ISession session;

		private SolaceSystems.Solclient.Messaging.Cache.CacheSessionProperties cacheProps;
		private SolaceSystems.Solclient.Messaging.Cache.ICacheSession cacheSession;

		/// <summary>
		/// Set true only by an UpNotice or Reconnected session event, and false on DownError,
		/// ConnectFailedError or disconnect. Because the connect is non-blocking, connect()
		/// returning does not set it.
		/// </summary>
		private bool isSolaceClientReady = false;

		private System.ComponentModel.IContainer components;
		public event PriceQuoteEventHandler PriceQuoteReceived = null;
		public event PriceQuoteEventHandler PriceQuoteDetailReceived = null;

		protected lib.util.NameValuePairs connectionInfo;
		protected info.OBMENOSystemFeature systemFeature;
		protected info.OBMENOCommonClientSetting clientSetting;
		protected string connectorType;

		public SolacePriceQuoteConnector( System.ComponentModel.IContainer container )
		{
			container.Add(this);
			components = new System.ComponentModel.Container();
		}

		//
		// Public
		//
		public override bool ensureConnected()
		{
			bool reconnected = false;
			// Returns true when a connect attempt was started. The reconnect timer is created at
			// most once, and only if autoReconnect is on.
			if( hasReconnected())
			{
				if (autoReconnect && reconnectTimer == null)
				{
					reconnectTimer = new lib.util.TimerProcess(new ReconnectTimer(this));
					reconnectTimer.start();
				}
				reconnected = true;
			}
			return reconnected;
		}

		private bool hasReconnected()
		{
			bool reconnected = false;
			// A connect is also attempted while an earlier session exists but has not yet reported
			// up.
			if (session == null || !isSolaceClientReady)
			{
				connect();
				reconnected = true;
			}
			return reconnected;
		}

		private void connect()
		{
			// Create the Context
			SolaceSystems.Solclient.Messaging.ContextProperties contextProps = new SolaceSystems.Solclient.Messaging.ContextProperties();

			// Create the Session 
			SolaceSystems.Solclient.Messaging.SessionProperties sessionProps = new SolaceSystems.Solclient.Messaging.SessionProperties();

			IDictionary remarksInfo = ((lib.service.ISecurityService)lib.service.ObjectRepository.getServerService(lib.info.ServiceNames.SECURITY)).getUserRemarks();
			// When the user remarks carry SOLACE_USER, the user name is the lowercased site id, a
			// dash, then the lowercased value: site "AB" with "Trader" gives "ab-trader".
			// Otherwise the system feature user name is used.
			string solace_user = (string)remarksInfo["SOLACE_USER"] == null ? systemFeature.Solace_UserName : lib.info.AppInfo.CurrentSecuritySession.site_id.ToLower() + "-" + ((string)remarksInfo["SOLACE_USER"]).ToLower();
			string solace_password = (string)remarksInfo["SOLACE_PWD"] == null ? systemFeature.Solace_Password : (string)remarksInfo["SOLACE_PWD"];

			// Host and VPN from the connection info take precedence; an empty value falls back to
			// the system feature setting.
			string host = connectionInfo["host"];
			if (lib.util.Library.isEmpty(host))
			{
                host = systemFeature.Solace_Host;
            }

			string vpnName = connectionInfo["vpn"];
			if (lib.util.Library.isEmpty(vpnName))
			{
				vpnName = systemFeature.Solace_VPNName;
			}

			sessionProps.Host = host;
			sessionProps.UserName = solace_user;
			sessionProps.Password = solace_password;
			sessionProps.VPNName = vpnName;
            sessionProps.ReconnectRetries = 3;
            sessionProps.CompressionLevel = 9;

            // Connect returns before the session is up; readiness is reported later through
            // handleSessionEvent.
            sessionProps.ConnectBlocking = false;
            sessionProps.BlockWhileConnecting = false;
            sessionProps.GenerateSequenceNumber = true;
            sessionProps.SendBlocking = false;
            sessionProps.SubscribeBlocking = true;
            sessionProps.SubscribeConfirmTimeoutInMsecs = 5000;
            sessionProps.IgnoreDuplicateSubscriptionError = true;
            sessionProps.KeepAliveIntervalInMsecs = 1000;
            sessionProps.KeepAliveIntervalsLimit = 10;
            // This later assignment of 20 is the retry count in effect, with 3000 ms between
            // attempts.
            sessionProps.ReconnectRetries = 20;
            sessionProps.ReconnectRetriesWaitInMsecs = 3000;

			// Any earlier session and context are disposed before new ones are made, so calling
			// connect again replaces them.
			if (session != null)
			{
				session.Dispose();
				session = null;
			}
			if (context != null)
			{
				context.Dispose();
				context = null;
			}

            initContext(SolaceSystems.Solclient.Messaging.SolLogLevel.Debug);

			// Create the context
			context = SolaceSystems.Solclient.Messaging.ContextFactory.Instance.CreateContext(contextProps, null);

			// create the Session
            session = context.CreateSession(sessionProps, new EventHandler<SolaceSystems.Solclient.Messaging.MessageEventArgs>(handleMessageEvent), new EventHandler<SolaceSystems.Solclient.Messaging.SessionEventArgs>(handleSessionEvent));
			
			// connect the Session
			SolaceSystems.Solclient.Messaging.ReturnCode connectionStatus = session.Connect();

			debugOut("Solace Session status = " + connectionStatus.ToString());

            // The cache session asks the cache named dist_cache for at most one message per topic,
            // no older than 72000 s (20 hours), with a request timeout of 1,000,000 ms.
            cacheProps = new SolaceSystems.Solclient.Messaging.Cache.CacheSessionProperties();
            cacheProps.CacheName = "dist_cache";
            cacheProps.MaxMessagesPerTopic = 1;
            cacheProps.MaxMessageAgeInSecs = 72000;
            cacheProps.CacheRequestTimeoutInMsecs = 1000000;
            cacheSession = session.CreateCacheSession(cacheProps);
		}

		/// <summary>
		/// Only stores the settings; nothing connects until ensureConnected.
		/// </summary>
		public override void initConnector( lib.util.NameValuePairs a_connection_info, string a_connector_type, info.OBMENOCommonClientSetting a_client_setting, info.OBMENOSystemFeature a_feature )
		{
			connectionInfo = a_connection_info;
			connectorType = a_connector_type;
			clientSetting = a_client_setting;
			systemFeature = a_feature;
		}

		// The Solace Messaging Client consumer will respond
		// to a message that is published to the topic subscribed
		private void handleMessageEvent(object source, SolaceSystems.Solclient.Messaging.MessageEventArgs args) 
		{
			try
			{
				// The Solace callback only queues work; parsing and dispatch run on a pool thread.
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(threadHandleMessageEvent), args);
			}
			catch (Exception eErr)
			{
				lib.util.Library.errHandle(this, eErr);
			}
		}

		private void threadHandleMessageEvent(object o)
		{
			SolaceSystems.Solclient.Messaging.MessageEventArgs args = (SolaceSystems.Solclient.Messaging.MessageEventArgs)o;
			try
			{
				String[] topics = args.Message.Destination.Name.Split('/');

				PriceQuoteData data = null;
				// With more than three topic segments, segment 2 is the product id and segment 3 a
				// numeric field index, read both as PQField and PQFieldList. The four queue
				// entries parse the attachment as a bid/ask queue. Any other field stores the
				// attachment text as that one field's value. With no attachment, data stays null
				// and nothing is cached or dispatched. Parse errors are only logged.
				if (topics.Length > 3)
				{
					string valueType = topics[3];
					
					// assume full topics
					try
					{
						int field_index = lib.util.Library.toInt(valueType);
						PQField pqfield = (PQField)field_index;
						PQFieldList pqfield_list = (PQFieldList)field_index;
						if (args.Message.BinaryAttachment != null)
						{
							if (pqfield_list == PQFieldList.OD_ask || pqfield_list == PQFieldList.OD_bid || pqfield_list == PQFieldList.PD_ask || pqfield_list == PQFieldList.PD_bid)
							{
								data = PriceQuoteData.toPriceQuoteDataBidAskQueue(System.Text.Encoding.UTF8.GetString(args.Message.BinaryAttachment));
								data.product_id = topics[2];
								onMessageReceived(data);
							}
							else
							{
								// send price only
								data = new PriceQuoteData(false);
								data.product_id = topics[2];
								string pvalue = System.Text.Encoding.UTF8.GetString(args.Message.BinaryAttachment);
								data.setValue(pqfield, pvalue, decimal.One);
								onMessageReceived(data);
							}
						}
					}
					catch (Exception eErr)
					{
						debugOut("Cannot parse topic message: " + valueType + " : " + eErr.Message);
					}
				}
				else
				{
					// send full price quote
					data = PriceQuoteData.toPriceQuoteData(args.Message.BinaryAttachment);
					// The connector's own event is raised before the cache update and the dispatch
					// to receivers.
					onMessageReceived(data);
				}

				if (data != null)
				{
					PriceQuoteData compressed_data = data;

					// cache
					lock (this.priceQuoteDataCache)
					{
						// The first quote for a product is cloned into the cache; later quotes for
						// that product are merged into the cached object.
						PriceQuoteData priceQuoteDataCache = (PriceQuoteData)this.priceQuoteDataCache[compressed_data.product_id];
						if (priceQuoteDataCache == null)
						{
							priceQuoteDataCache = (PriceQuoteData)lib.util.Library.cloneObject(compressed_data);
							this.priceQuoteDataCache[compressed_data.product_id] = priceQuoteDataCache;
						}
						else
						{
							priceQuoteDataCache.updateFromPriceQuoteData(compressed_data);
						}
					}
					
					// dispatch to client
					if (quoteReceivers.Count > 0)
					{
						lock (quoteReceivers)
						{
							foreach (PriceQuoteReceiver quoteReceiver in quoteReceivers)
							{
								try
								{
									// getRegisteredProducts copies the receiver's set, so each
									// message is matched against a snapshot of that receiver's
									// registrations.
									if (quoteReceiver.getRegisteredProducts().Contains(compressed_data.product_id))
									{
										invokeReceiverDelegate(quoteReceiver.funcOnMsgReceived, compressed_data);
									}
								}
								catch (Exception eErr)
								{
									lib.util.Library.errHandle(this, eErr);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				lib.util.Library.errHandle(this, e);
			}
			// The message is disposed after processing, also when an exception was caught above.
			args.Message.Dispose();
		}

		private void handleSessionEvent(object sender, SolaceSystems.Solclient.Messaging.SessionEventArgs args)
		{
			try
			{
				System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(threadHandleSessionEvent), args);
			}
			catch (Exception eErr)
			{
				lib.util.Library.errHandle(this, eErr);
			}
		}

		private void threadHandleSessionEvent(object o)
		{
			SolaceSystems.Solclient.Messaging.SessionEventArgs args = (SolaceSystems.Solclient.Messaging.SessionEventArgs)o;
			debugOut(String.Format("Session Event Received: '{0}' Type: '{1}' Text: '{2}' CorrelationTag: '{3}'",args.Event,args.ResponseCode,args.Info,args.CorrelationKey));
			// if the Session Event type is Up or Reconnect, the session is ready to use
			if (args.Event == SolaceSystems.Solclient.Messaging.SessionEvent.UpNotice || 
				args.Event == SolaceSystems.Solclient.Messaging.SessionEvent.Reconnected)
			{
				debugOut("Session Connected");
				isSolaceClientReady = true;
				// Clearing the connector's set makes the forced refresh treat every receiver
				// product as new, so all of them are subscribed again on the new session.
				registeredProducts.Clear();
				refreshReceiverFilter(true);
				if (quoteReceivers.Count > 0)
				{
					lock (quoteReceivers)
					{
						foreach (PriceQuoteReceiver o2 in quoteReceivers)
						{
							try
							{
								// Receivers are told through their reconnect delegates first, then
								// the connector's own reconnect event fires.
								invokeReceiverDelegate(o2.funcOnReconnected, null);
							}
							catch (Exception eErr)
							{
								lib.util.Library.errHandle(this, eErr);
							}
						}
					}
				}
				onReconnected();
			}
			else if (args.Event == SolaceSystems.Solclient.Messaging.SessionEvent.DownError || 
				args.Event == SolaceSystems.Solclient.Messaging.SessionEvent.ConnectFailedError)
			{
				debugOut("Session Disconnected");
				isSolaceClientReady = false;
				onDisconnected();
			}
		}

		protected override void refreshReceiverFilter(bool a_force_register)
		{
			// Without force, the filter is rebuilt only when the connector's set has grown past
			// maxPriceQuoteDataCacheSize; for example, with a maximum of 100, a set of 101
			// triggers it.
			if (a_force_register || registeredProducts.Count > maxPriceQuoteDataCacheSize)
			{
				// Starts as a copy of the current set. Every id still wanted by a receiver is
				// removed from it, so what remains afterward are the ids to drop.
				IDictionary newRegisteredProducts = new Hashtable(registeredProducts);
				
				// calculate the receiver filter
				IDictionary pqReceiverFilter = new Hashtable();
				// new product id list
				System.Collections.Generic.List<string> productIds = new System.Collections.Generic.List<string>();
				foreach (PriceQuoteReceiver quoteReceiver in quoteReceivers)
				{
					foreach (string product_id in quoteReceiver.getRegisteredProducts().Keys)
					{
						pqReceiverFilter[product_id] = null;

						// register product id if not exists
						if (!registeredProducts.Contains(product_id))
						{
							productIds.Add(product_id);
						}

						// remove from the newRegisteredProduct if the product id still not used
						newRegisteredProducts.Remove(product_id);
					}
				}
				
				// register new product id
				registerProduct(productIds.ToArray());
				// The set becomes exactly the union of all receivers' products.
				registeredProducts = pqReceiverFilter;

				// unregister all product id that is not used
				System.Collections.Generic.List<string> removedProductIds = new System.Collections.Generic.List<string>();
				foreach (string product_id in newRegisteredProducts.Keys)
				{
					// Dropped products also lose their cached quote.
					lock (priceQuoteDataCache)
					{
						priceQuoteDataCache.Remove(product_id);
					}
					removedProductIds.Add(product_id);
				}
				unregisterProduct(removedProductIds.ToArray());
			}
		}

		public override void registerProduct(params string[] a_product_ids)
		{
			foreach (string product_id in a_product_ids)
			{
				debugOut("register product " + product_id);
				// The id is recorded before subscribing, so it stays registered even if the
				// subscription throws. The failure is only logged, with the SDK's last error info.
				registeredProducts[product_id] = null;
				try
				{
					subscribePriceQuote(product_id);
				}
				catch (Exception eErr)
				{
					SolaceSystems.Solclient.Messaging.SDKErrorInfo errorInfo = SolaceSystems.Solclient.Messaging.ContextFactory.Instance.GetLastSDKErrorInfo();
					debugOut(errorInfo.ToString());
					debugOut("failed to register product " + product_id);
					debugOut(eErr.ToString());
				}
			}
		}

		protected void unregisterProduct(params string[] a_product_ids)
		{
			foreach (string product_id in a_product_ids)
			{
				debugOut("unregister product " + product_id);
				registeredProducts.Remove(product_id);
				try
				{
					// Without a ready session the id is only removed locally; no unsubscribe is
					// sent.
					if (isSolaceClientReady)
					{
						unsubscribePriceQuote(product_id);
					}
				}
				catch (Exception)
				{
					debugOut("failed to unregister product " + product_id);
				}
			}
		}

		public override void requestProductQuote(string a_product_id)
		{
			subscribePriceQuote(a_product_id);
		}

		protected void subscribePriceQuote(string a_product_id)
		{
			string topicString;

			if (a_product_id.Contains("HKF:"))
            {
				topicString = "price/" + a_product_id + "/*";
            }
			else
            {
				topicString = "price/" + a_product_id;
			}

			SolaceSystems.Solclient.Messaging.ITopic topic = SolaceSystems.Solclient.Messaging.ContextFactory.Instance.CreateTopic(topicString);
			debugOut("About to subscribe to topic" + topic.ToString());

            SolaceSystems.Solclient.Messaging.Cache.CacheLiveDataAction cacheLiveDataAction = SolaceSystems.Solclient.Messaging.Cache.CacheLiveDataAction.FlowThrough;
			// A cache request for the topic is sent before the live subscription. With
			// FlowThrough, live messages are delivered while the request is outstanding.
			cacheSession.SendCacheRequest(1, topic, true, cacheLiveDataAction, new EventHandler<SolaceSystems.Solclient.Messaging.Cache.CacheRequestEventArgs>(HandleCacheRequestResponse));

			// subscribe
			SolaceSystems.Solclient.Messaging.ReturnCode returnCode = session.Subscribe(topic, true);
			if (returnCode != SolaceSystems.Solclient.Messaging.ReturnCode.SOLCLIENT_OK)
			{
				debugOut("topic subscription status = " + returnCode.ToString() + ", " + topicString);
			}
		}

		protected void unsubscribePriceQuote(string a_product_id)
		{
			string topicString;

			// Must build the same topic string as subscribePriceQuote, or the unsubscribe would
			// not match the subscription.
			if (a_product_id.Contains("HKF:"))
			{
				topicString = "price/" + a_product_id + "/*";
			}
			else
			{
				topicString = "price/" + a_product_id;
			}

			// unsubscribe
			SolaceSystems.Solclient.Messaging.ITopic topic = SolaceSystems.Solclient.Messaging.ContextFactory.Instance.CreateTopic(topicString);
			debugOut("About to unsubscribe to topic" + topic.ToString());
			SolaceSystems.Solclient.Messaging.ReturnCode returnCode = session.Unsubscribe(topic, true);
			if (returnCode != SolaceSystems.Solclient.Messaging.ReturnCode.SOLCLIENT_OK)
			{
				debugOut("delete topic subscription success failed = " + returnCode.ToString());
			}
		}

		// initializes the SolaceSystems.Solclient.Messaging.ContextFactory which 
		// is used to create a SolaceSystems.Solclient.Messaging.Context
		private void initContext(SolaceSystems.Solclient.Messaging.SolLogLevel logLevel)
		{
			SolaceSystems.Solclient.Messaging.ContextFactoryProperties cfp = new SolaceSystems.Solclient.Messaging.ContextFactoryProperties();
			cfp.SolClientLogLevel = logLevel;
			// SDK log output at the chosen level goes to the console error stream.
			cfp.LogToConsoleError();
			SolaceSystems.Solclient.Messaging.ContextFactory.Instance.Init(cfp);
		}

		public override bool isConnected()
		{
			return isSolaceClientReady;
		}

		// disconnect the Session
		public override void disconnect()
		{
			// After this the session is null and not ready, so the next ensureConnected builds a
			// new context and session.
			cleanUpContext();
			isSolaceClientReady = false;
			session = null;
			context = null;
		}

		// dispose the Context and Session properly
		private void cleanUpContext()
		{
			if (session != null)
			{
				session.Dispose();
			}
			if (context != null)
			{
				context.Dispose();
			}
			try
			{
				// Any exception from the factory cleanup is ignored.
				SolaceSystems.Solclient.Messaging.ContextFactory.Instance.Cleanup();
			}
			catch (Exception)
			{}
		}

		protected override void Dispose( bool disposing )
		{
			debugOut("Solace dispose price quote connector");
			// The session is torn down before the base disposal, and the reconnect timer is ended
			// last.
			disconnect();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			if (reconnectTimer != null)
			{
				reconnectTimer.endProcess();
			}
		}

		protected override void sendToHost(string a_command)
		{
			// Commands are only logged; nothing is sent over Solace.
			debugOut("Price Quote Command missed: " + a_command);
		}

		protected override void sendToHost(params string[] a_commands)
		{
			foreach (string cmd in a_commands)
			{
				debugOut("Price Quote Command missed: " + cmd);
			}
		}

		private void HandleCacheRequestResponse(object source, SolaceSystems.Solclient.Messaging.Cache.CacheRequestEventArgs args)
		{
		}

		protected virtual void debugOut(object a_msg, params object[] a_param)
		{
			string msg;

			if (a_msg != null)
				msg = a_msg.ToString();
			else
				msg = null;

			// Every log line is prefixed with the connector type passed to initConnector.
			lib.util.Library.debugOut(this, connectorType + ": " + msg, a_param);
		}

		public class PriceQuoteEventArgs : EventArgs
		{
			public PriceQuoteData data = null;

			public PriceQuoteEventArgs(PriceQuoteData a_data)
			{
				data = a_data;
			}
		}

		public delegate void PriceQuoteEventHandler(object sender, PriceQuoteEventArgs e);
	}
}
