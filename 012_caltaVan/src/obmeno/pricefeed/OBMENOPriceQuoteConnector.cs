/*
 * Keeps a client socket connection to a price quote host: it frames outgoing text commands with a
 * length header, and turns incoming messages into PriceQuoteData that goes to the events and to
 * the registered PriceQuoteReceiver objects. Each receiver lists the product ids it wants, and
 * refreshReceiverFilter merges those lists into registeredProducts, sending REGISTER and
 * UNREGISTER commands for the difference. A per-product cache holds the latest merged quote for
 * every id seen. When ensureConnected finds a new connection it logs in, optionally turns on
 * compression, restarts the keep-alive timer, re-registers every receiver's products and raises
 * the reconnect notifications.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Net.Sockets;

using lib.util;
using lib.streaming;
using obmeno.info;

namespace obmeno.pricefeed
{
	public class PriceQuoteConnector : SocketConnector
	{
		/// <summary>
		/// Secret passed with the current time to Library.createValidToken to build the LOGIN value
		/// sent on every new connection.
		/// </summary>
		public string loginTokenKey; 

		public event PriceQuoteReceiverEventHandler MessageReceived = null; // PriceQuoteData data received from host
		public event PriceQuoteReceiverEventHandler Disconnected = null; // PriceQuoteData data receiver disconnected from host
		public event PriceQuoteReceiverEventHandler Reconnected = null; // PriceQuoteData connection reconnected

		/// <summary>
		/// Holds PriceQuoteReceiver objects; every pass over it in this class is locked on the list
		/// itself, except the one in refreshReceiverFilter.
		/// </summary>
		protected IList quoteReceivers = new ArrayList();
		/// <summary>
		/// Used as a set: keys are the product ids last sent to the host and values are always
		/// null.
		/// </summary>
		protected IDictionary registeredProducts = new Hashtable(); 
		/// <summary>
		/// Also used as a set of exchange codes; updatePriceQuote filters against it once
		/// _exchangeRegistered is true.
		/// </summary>
		private IDictionary registeredExchanges = new Hashtable();

		/// <summary>
		/// Maps product id to a cloned PriceQuoteData that later messages for the same id are
		/// merged into.
		/// </summary>
		protected IDictionary priceQuoteDataCache = new Hashtable();
		public bool isPriceQuoteDataCached = true; 

		public bool compressedPriceQuoteData;
		/// <summary>
		/// Threshold for refreshReceiverFilter; a non-forced refresh only runs once more than this
		/// many products are registered.
		/// </summary>
		public int maxPriceQuoteDataCacheSize;

		private bool _autoReconnect;

		protected TimerProcess reconnectTimer;
		private bool _sendPQWithLongVol;
		private bool _exchangeRegistered = false;

		private HeaderMessageSocketReader reader;
		private System.ComponentModel.IContainer components;
		public bool isNoDelaySent;

		public PriceQuoteConnector(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public PriceQuoteConnector()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		/// <summary>
		/// Wires a HeaderMessageSocketReader into the base class, so every framed message and
		/// socket loss reaches the two reader handlers below.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			reader = new HeaderMessageSocketReader(components);
			reader.MessageReceived += new lib.streaming.HeaderMessageSocketReaderEventHandler(this.reader_MessageReceived);
			reader.SocketDisconnected += new lib.streaming.HeaderMessageSocketReaderEventHandler(this.reader_SocketDisconnected);
			this.socketReader = reader;
		}

		protected override void Dispose( bool disposing )
		{
			debugOut("dispose price quote connector");

			// Receivers are told not to refresh the filter on removal, so tearing down does not
			// send UNREGISTER traffic through a closing socket.
			this.setAllReceiversAutoRefreshFilterWhenRemove(false);

			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// The keep-alive timer is ended after the base dispose so it does not keep calling
			// ensureConnected on this object.
			if( this.reconnectTimer != null ) this.reconnectTimer.endProcess();
		}

		public void setAllReceiversAutoRefreshFilterWhenRemove(bool a_flag) {
			foreach(PriceQuoteReceiver each_receiver in this.quoteReceivers) {
					each_receiver.autoRefreshFilterWhenRemove = a_flag;
			}
		}

		protected virtual void debugOut(object a_msg, params object[] a_param) {
			Library.debugOut(this, a_msg, a_param);
		}

		[DefaultValue(false)]
		public bool autoReconnect
		{
			get { return this._autoReconnect; }
			set { this._autoReconnect = value; }
		}

		[DefaultValue(false)]
		public bool sendPQWithLongVol
		{
			get { return this._sendPQWithLongVol; }
			set { this._sendPQWithLongVol = value; }
		}

		/// <summary>
		/// Reconnects if needed, then sends one frame: the ASCII command prefixed by its byte
		/// length written into reader.headerSize bytes, e.g. "KA=0" is 4 bytes so the header
		/// encodes 4.
		/// </summary>
		protected virtual void sendToHost(string a_command) {
			this.ensureConnected();
			byte[] command_data = Encoding.ASCII.GetBytes(a_command);
			byte[] header_size = Library.convertNumberToByteArray(command_data.Length, this.reader.headerSize);
			// Locking on the connector keeps frames from different threads from interleaving on
			// the socket.
			lock(this) {
				base.sendMessage(Library.mergeBytes(new byte[][] {header_size, command_data}));
			}
		}

		/// <summary>
		/// Builds every frame into one buffer and writes it with a single send; an empty array
		/// sends nothing and does not even reconnect.
		/// </summary>
		protected virtual void sendToHost(params string [] a_commands) {
			if (a_commands.Length == 0) return;
			this.ensureConnected();
			using (MemoryStream ms = new MemoryStream()) {
				foreach (string a_command in a_commands) {
					byte[] command_data = Encoding.ASCII.GetBytes(a_command);
					byte[] header_size = Library.convertNumberToByteArray(command_data.Length, this.reader.headerSize);
					ms.Write(header_size, 0, header_size.Length);
					ms.Write(command_data, 0, command_data.Length);
				}
				lock(this) {
					base.sendMessage(ms.ToArray());
				}	
			}
		}

		/// <summary>
		/// Without a parent control the callback runs at once on the socket reader's thread; with
		/// one, BeginInvoke queues it on the control's UI thread and returns without waiting.
		/// </summary>
		public void invokeReceiverDelegate(WaitCallback a_receiver_func, object a_param) {
			if (this.parentControl == null) {
				a_receiver_func(a_param);
			} else {
				this.parentControl.BeginInvoke(a_receiver_func, new object []{a_param});
			}
		}

		/// <summary>
		/// Decompresses if needed, parses the PriceQuoteData once, updates the cache, raises
		/// MessageReceived, then passes the same data object to each receiver that registered its
		/// product id.
		/// </summary>
		private void reader_MessageReceived(object sender, lib.streaming.HeaderMessageSocketReaderEventArgs e) {
			byte[] buffer = e.message;
			try {
				if (this.compressedPriceQuoteData) {
					buffer = Library.decompressByteArray(buffer);
				}

				PriceQuoteData data = null;;
				if (this.isPriceQuoteDataCached) {
					// When caching is on, the data is parsed here first, because the cache lookup
					// needs product_id.
					if (data == null) data = PriceQuoteData.toPriceQuoteData(buffer);
					PriceQuoteData cached_data = (PriceQuoteData) this.priceQuoteDataCache[data.product_id];			
					if (cached_data == null) {
						// The first quote for a product is cloned, so the cached copy is not the
						// object handed to handlers and receivers.
						cached_data = (PriceQuoteData) Library.cloneObject(data);
						this.priceQuoteDataCache[data.product_id] = cached_data;
					} else {
						cached_data.updateFromPriceQuoteData(data);
					}
				}

				if (this.MessageReceived != null) {
					if (data == null) data = PriceQuoteData.toPriceQuoteData(buffer);
					this.MessageReceived(this, new PriceQuoteReceiverEventArgs(data));
				}
				
				if (this.quoteReceivers.Count > 0) {
					lock(this.quoteReceivers) {
						foreach (PriceQuoteReceiver receiver in this.quoteReceivers) {
							// A failure for one receiver is logged and does not stop the rest from
							// being notified.
							try {
								if (data == null) data = PriceQuoteData.toPriceQuoteData(buffer);
								if (receiver.getRegisteredProducts().Contains(data.product_id)) {
									this.invokeReceiverDelegate(receiver.funcOnMsgReceived, data);
								}
							} catch (Exception ex) {
								Library.errHandle(this, ex);
							}
						}
					}
				}

			} catch (System.Exception ex) {
				Library.errHandle(this, ex);
				this.debugOut("Unexpected message error, price quote socket disconnected, error message = " + Encoding.UTF8.GetString(buffer));
				this.disconnect(); 
			}
		}

		/// <summary>
		/// Raises Disconnected with null data, then calls each receiver's funcOnDisconnected with
		/// the same delegate routing used for messages.
		/// </summary>
		private void reader_SocketDisconnected(object sender, lib.streaming.HeaderMessageSocketReaderEventArgs e) {

			if (Disconnected != null) {
				Disconnected(this, new PriceQuoteReceiverEventArgs(null));
			}
			
			if (this.quoteReceivers.Count > 0) {
				lock(this.quoteReceivers) {
					foreach (PriceQuoteReceiver receiver in this.quoteReceivers) {
						try {
							this.invokeReceiverDelegate(receiver.funcOnDisconnected, null);
						} catch (System.Exception ex) {
							Library.errHandle(this, ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the base call reports a fresh connection; in that case the
		/// session is set up again before any other caller's command goes out.
		/// </summary>
		public override bool ensureConnected() {
			bool is_reconnected = false;
						
			if (base.ensureConnected()) {
				this.debugOut("Socket reconnected");

                // When isNoDelaySent is set, a TCP-level socket option is turned on right after
                // connecting and before login is sent.
                if (this.isNoDelaySent) {
				    this.socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);
                }
				
				// Login must be the first command on a new connection; compression is asked for
				// right after it, when enabled.
				sendToHost(PriceQuoteRegisterCommand.Login + "=" + Library.createValidToken(DateTime.Now, this.loginTokenKey));
				if (compressedPriceQuoteData) {
					sendToHost(PriceQuoteRegisterCommand.Compress + "=Y"); // 1 ways compression 
				}
				if (this.autoReconnect && this.reconnectTimer == null) {
					this.reconnectTimer = new TimerProcess(new ReconnectTimer(this)); 
					this.reconnectTimer.start(); 
				}
				// Clearing the set before a forced refresh makes every product any receiver wants
				// count as new, so all of them are registered again on the new socket.
				this.registeredProducts.Clear();
				this.refreshReceiverFilter(true);	

				if (Reconnected != null) {
					Reconnected(this, new PriceQuoteReceiverEventArgs(null));
				}
				
				if (this.quoteReceivers.Count > 0) {
					lock(this.quoteReceivers) {
						foreach (PriceQuoteReceiver receiver in this.quoteReceivers) {
							try {
								this.invokeReceiverDelegate(receiver.funcOnReconnected, null);
							} catch (System.Exception ex) {
								Library.errHandle(this, ex);
							}
						}
					}
				}
				is_reconnected = true;
			}
			return is_reconnected;
		}

		public void refreshReceiverFilter() {
			this.refreshReceiverFilter(false);
		}

		/// <summary>
		/// Computes the diff between registeredProducts and the union of receiver products.
		/// Example: registered {A,B}, receivers want {B,C}: C is sent as REGISTER,
		/// registeredProducts becomes {B,C}, A is sent as UNREGISTER and its cached quote is
		/// removed.
		/// </summary>
		protected virtual void refreshReceiverFilter(bool a_force_register) {
			// Without force, a refresh with max 50 and 40 registered products is skipped, so
			// unused products stay registered until the count grows past the limit.
			if (a_force_register || this.registeredProducts.Count > this.maxPriceQuoteDataCacheSize) {
				// Clone registered products for subtraction
				IDictionary temp_products = new Hashtable(this.registeredProducts);

				// Ignore previously register item 
				IDictionary new_products = new Hashtable(); 
				List<string> registerCommand = new List<string>(); 
				foreach (PriceQuoteReceiver quoteReceiver in this.quoteReceivers) {
					foreach (string product_id in quoteReceiver.getRegisteredProducts().Keys) {
						//add to final product registry
						new_products[product_id] = null; 
						if (!this.registeredProducts.Contains(product_id)) {
							registerCommand.Add(product_id); 
						}
						//remove from unregister list
						temp_products.Remove(product_id);
					}
				}

				//send registry command
				this.registerProduct(registerCommand.ToArray()); 
				// registerProduct has just written the new ids into the old dictionary; this
				// replaces it with the exact union so dropped ids are gone from the set.
				this.registeredProducts = new_products;
				

				// Unregister remaining products
				List<string> unregisterCommand = new List<string>();
				StringBuilder unregisteredProductsSB = new StringBuilder(); 
				foreach (string product_id in temp_products.Keys) {
					Library.joinString(unregisteredProductsSB, ",", product_id);
					//remove product from price quote data cache
					this.priceQuoteDataCache.Remove(product_id);
					//create command
					unregisterCommand.Add(PriceQuoteRegisterCommand.Unregister + "=" + product_id);
				}
				if(unregisteredProductsSB.Length > 0) {
					this.debugOut("unregister product " + unregisteredProductsSB.ToString()); 
				}
				//send command
				this.sendToHost(unregisterCommand.ToArray()); 
			} else {
				this.debugOut("ignore unregister as registered count " + this.registeredProducts.Count + " is smaller than cache size " + this.maxPriceQuoteDataCacheSize); 
			}

		}

		/// <summary>
		/// Sends a keep-alive command whose value is a fixed "0".
		/// </summary>
		public void sendKeepAlive() {
			this.sendToHost(PriceQuoteRegisterCommand.KeepAlive + "=0");	// Dummy value
		}

		public bool isProductRegistered(string a_product_id) {
			return this.registeredProducts.Contains(a_product_id);
		}

		public void requestAllQuotes() {
			this.sendToHost(PriceQuoteRegisterCommand.RequestAllQuotes + "=ALL");
		}

		/// <summary>
		/// Adds each id to registeredProducts and sends all REGISTER commands in one batch;
		/// duplicates are sent again, and an empty call sends nothing.
		/// </summary>
		public virtual void registerProduct(params string[] a_product_ids) {
			List<string> registerCommand = new List<string>();
			StringBuilder registeredProductsSB = new StringBuilder(); 
			for (int i = 0; i < a_product_ids.Length; i++) {
				Library.joinString(registeredProductsSB, ",", a_product_ids[i]);
				this.registeredProducts[a_product_ids[i]] = null;
				registerCommand.Add(PriceQuoteRegisterCommand.Register + "=" + a_product_ids[i]);
			}
			if(registeredProductsSB.Length > 0) {
				this.debugOut("register product " + registeredProductsSB.ToString());
			}
			//send command
			if(registerCommand.Count > 0) {
				this.sendToHost(registerCommand.ToArray()); 
			}
		}

		/// <summary>
		/// Any non-empty call turns on exchange filtering in updatePriceQuote for the rest of this
		/// connector's life.
		/// </summary>
		public void registerExchange(params string[] a_exchange_ids) {
			List<string> registerCommand = new List<string>();
			foreach(string each_exchange_code in a_exchange_ids) {
				this.debugOut("register exchange " + each_exchange_code);
				registeredExchanges[each_exchange_code] = null;
				//create commands
				registerCommand.Add(PriceQuoteRegisterCommand.RegisterExchange + "=" + each_exchange_code);
			}
			//send commands
			if(registerCommand.Count > 0) {
				this.sendToHost(registerCommand.ToArray());
				this._exchangeRegistered = true;
			}
		}

		public virtual void requestProductQuote(string a_product_id) {
			this.debugOut("request product quote " + a_product_id);
			this.sendToHost(PriceQuoteRegisterCommand.RequestQuotes + "=" + a_product_id);
		}

		/// <summary>
		/// Once any exchange is registered, quotes whose exchange_code is not in that set are
		/// silently dropped; otherwise the quote is sent in long-volume or normal raw form per
		/// sendPQWithLongVol.
		/// </summary>
		public void updatePriceQuote(PriceQuoteData a_pq_data) {
			if(this._exchangeRegistered) {
				if(!(registeredExchanges.Contains(a_pq_data.exchange_code))) {
					return; 
				}
			}
			if(this._sendPQWithLongVol) {
				this.sendToHost(PriceQuoteRegisterCommand.PriceQuoteUpdate + "=" + a_pq_data.toLongVolRawString());
			} else {
				this.sendToHost(PriceQuoteRegisterCommand.PriceQuoteUpdate + "=" + a_pq_data.toRawString());
			}
		}

		/// <summary>
		/// Returns null for a product that has no cached quote or was dropped by an unregister.
		/// </summary>
		public PriceQuoteData getPriceQuoteDataCache(string a_product_id) {
			return (PriceQuoteData) this.priceQuoteDataCache[a_product_id];
		}

		public void addPriceQuoteReceiver(PriceQuoteReceiver a_receiver) {
			lock(this.quoteReceivers) {
				this.debugOut("register quote receiver");
				this.quoteReceivers.Add(a_receiver);
			}
		}

		/// <summary>
		/// With a_refresh_filter, the refresh is non-forced, so it may be skipped under the cache
		/// size threshold.
		/// </summary>
		public void removePriceQuoteReceiver(PriceQuoteReceiver a_receiver, bool a_refresh_filter) {
			lock(this.quoteReceivers) {
				this.debugOut("remove quote receiver");
				this.quoteReceivers.Remove(a_receiver);
			}
			if (a_refresh_filter) {
				this.refreshReceiverFilter();
			}
		}

		/// <summary>
		/// Hands this connector's setup to another one: the registered set and quote cache become
		/// the same dictionary objects, shared by both, while the receiver list is new and empty
		/// and the timer is cleared so the target can start its own.
		/// </summary>
		public void copyFields(PriceQuoteConnector a_connector) {
			a_connector.parentControl = this.parentControl;
			a_connector.quoteReceivers = new ArrayList();
			a_connector.registeredProducts = this.registeredProducts;

			a_connector.MessageReceived += this.MessageReceived;
			a_connector.Disconnected += this.Disconnected;
			a_connector.Reconnected += this.Reconnected;
			a_connector._autoReconnect = this._autoReconnect;
			a_connector.reconnectTimer = null; 
			a_connector.priceQuoteDataCache = this.priceQuoteDataCache;
		}

		/// <summary>
		/// Iterates over a copy of the list while pointing each receiver at the new connector, so
		/// changes to the live list during the loop cannot break the enumeration.
		/// </summary>
		public void transferReceivers(PriceQuoteConnector a_new_connector) {
			IList quote_receivers = new ArrayList();

			foreach (object each_receiver in this.quoteReceivers) {
				quote_receivers.Add(each_receiver);
			}

			foreach (PriceQuoteReceiver receiver in quote_receivers) {
				receiver.quoteConnector = a_new_connector; 
			}
		}

		/// <summary>
		/// A "host" entry given as name:port wins; otherwise, only for type "PF", the feature's
		/// server is used, split on ':' if it has a port, else combined with the setting's
		/// distribution port.
		/// </summary>
		public virtual void initConnector(NameValuePairs a_connection_info, String a_connector_type, OBMENOCommonClientSetting a_client_setting, OBMENOSystemFeature a_feature) {
			this.maxPriceQuoteDataCacheSize = a_feature.PriceQuoteDataClientCacheSize;
			this.compressedPriceQuoteData = a_feature.CompressPriceQuoteData;
			this.loginTokenKey = a_client_setting.ServerSetting.PriceQuoteLoginTokenKey; 
			string pq_host = a_connection_info["host"];
		
			if (!Library.isEmpty(pq_host)) {
				string [] pq_host_param = pq_host.Split(':');
				this.hostName = pq_host_param[0];
				this.portNo = Library.toInt(pq_host_param[1]);
			} else if (a_connector_type == "PF") {
				if (!Library.isEmpty(a_feature.PriceQuoteServer) && a_feature.PriceQuoteServer.Contains(":")) {
					String[] pq_host_tokens = a_feature.PriceQuoteServer.Split(':');
					this.hostName = pq_host_tokens[0]; 
					this.portNo = Library.toInt(pq_host_tokens[1]); 
				}
				else {
					this.hostName = a_feature.PriceQuoteServer;
					this.portNo = a_client_setting.ServerSetting.PortQuoteDistribution;
				}
			}
		}

		#region invoke receiver function
		/// <summary>
		/// Unlike the inline raises above, these helpers catch and log handler exceptions so a
		/// failing subscriber does not reach the caller.
		/// </summary>
		protected void onReconnected() {
			if (Reconnected != null) {
				try {
					Reconnected(this, new PriceQuoteReceiverEventArgs(null));
				} catch (Exception ex) {
					Library.errHandle(this, ex);
				}
			}
		}

		protected void onDisconnected() {
			if (Disconnected != null) {
				try {
					Disconnected(this, new PriceQuoteReceiverEventArgs(null));
				} catch (Exception ex) {
					Library.errHandle(this, ex);
				}
			}
		}

		protected void onMessageReceived(PriceQuoteData a_data) {
			if (MessageReceived != null) {
				try {
					MessageReceived(this, new PriceQuoteReceiverEventArgs(a_data));
				} catch (Exception ex) {
					Library.errHandle(this, ex);
				}
			}
		}

		protected Boolean hasMessageReceivedHandler() {
			return (MessageReceived != null);
		}
		#endregion

		/// <summary>
		/// Timer task that runs every 60 seconds: it tries a keep-alive and then calls
		/// ensureConnected, so a failed keep-alive is logged and still leads to a reconnect
		/// attempt.
		/// </summary>
		public class ReconnectTimer : ITimerProcess {
			private PriceQuoteConnector connector;

			public ReconnectTimer(PriceQuoteConnector a_connector) {
				this.connector = a_connector;
			}

			public void run() {
				try {
					this.connector.sendKeepAlive();						
				} catch (Exception e) {
					Library.errHandle(this, e);
				}
				this.connector.ensureConnected();
			}

			public int getInterval() {
				return 60 * 1000;		// 1 minutes		
			}
		}

		/// <summary>
		/// Starts at most one timer, and only when autoReconnect is true; ensureConnected does the
		/// same after a fresh connection.
		/// </summary>
		public void startReconnectTimer() {
			if (this.autoReconnect && this.reconnectTimer == null) {
				this.reconnectTimer = new TimerProcess(new ReconnectTimer(this));
				this.reconnectTimer.start();
			}
		}
	}


	public class PriceQuoteDataCommand { 
		public const string Quote = "QUOTE"; 
		public const string ProductMasterChanged = "PRO_CHG"; 
	}


	public class PriceQuoteRegister { 
		public const String AllProducts = "***ALL***"; 
	}

	/// <summary>
	/// Command names placed before "=" in each framed text command sent to the host.
	/// </summary>
	public class PriceQuoteRegisterCommand {
		public const String KeepAlive = "KA"; 
		public const String Register = "REGISTER";
		public const String RequestQuotes = "REQUEST";
		public const string RequestAllQuotes = "REQUEST_ALL"; 
		public const string RequestFullOrderBookActions = "REQUEST_FULL_ACTIONS"; 
		public const String Unregister = "UNREGISTER";
		public const String Compress = "COMPRESS"; 
		public const String PriceQuoteUpdate = "QUOTE_UPD";
		public const String Login = "LOGIN";
		public const string Chart = "CHART";
		public const string RegisterExchange = "REGISTER_EX";
	}
}
