/*
 * Turns IBankHoldService calls into byte-array exchanges with a BankHoldServiceProxy. Every method
 * packs the current security session and its arguments into an object array and serializes it
 * using the AppInfo compression and encryption flags. It then picks one of the proxy's paired
 * entry points and deserializes the reply with the same flags. Methods that return void still
 * deserialize the reply and drop the value, so a reply that cannot be read still throws from the
 * call. Every method times itself and logs the elapsed milliseconds and both flags in a finally
 * block, so the log line is written on success and on failure alike.
 */
using System;

namespace lib.proxy {
/// <summary>
/// Implementing both interfaces lets this class stand wherever an IBankHoldService or an IService
/// is expected.
/// </summary>
public class BankHoldServiceProxyImpl : obmeno.interfaces.bankhold.IBankHoldService, lib.service.IService {

	private string serviceName;
	private BankHoldServiceProxy service;

	public BankHoldServiceProxyImpl(string a_name, object a_service) {
		this.serviceName = a_name;
		// The cast throws InvalidCastException at construction if a_service is not a
		// BankHoldServiceProxy, so a wrong object fails here instead of on the first call; a null
		// passes and fails later.
		this.service = (BankHoldServiceProxy)a_service;
	}

	private void debugOut(object a_msg, params object[] a_param) {
		lib.util.Library.debugOut(this, a_msg, a_param);
	}

	/// <summary>
	/// Does nothing, because the proxy to call is already supplied through the constructor.
	/// </summary>
	public void connectServerService() {}

	public obmeno.interfaces.bankhold.HoldFundResponse holdFund(obmeno.interfaces.bankhold.HoldFundRequest a_req) {
    // Start time for the log in the finally block; DateTime.Now is read again there, so the logged
    // figure covers serialization, the remote call and deserialization together.
    DateTime now = DateTime.Now;
		try {

			// Element order is the contract with the receiving side: session first, then the
			// request. The same two flags are read again when decoding the reply, so they must not
			// change while a call is in progress.
			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_req }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			// Filled only through the out parameter of whichever proxy method runs below.
			byte[] retbt = null;
			// With compression on, isCallingPlainTextNameRemoteCall picks holdFund_1 when true and
			// a908dbcf9a21951e45381be52571cb1de_1 when false. With compression off, that flag is
			// ignored and holdFund_1 is always used. For example, compressed=true with plain=false
			// goes to the second entry point, while compressed=false with plain=false still goes
			// to holdFund_1.
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdFund_1(bt, out retbt);
				} else {
					service.a908dbcf9a21951e45381be52571cb1de_1(bt, out retbt);
				}
			} else {
				service.holdFund_1(bt, out retbt);
			}
			// The cast throws InvalidCastException if the reply decodes to another type; any
			// exception here or earlier still passes through the finally block before reaching the
			// caller.
			return (obmeno.interfaces.bankhold.HoldFundResponse)lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			// Example: a 12.5 ms call with compression on and encryption off logs "run holdFund
			// t=12.5;c/e=True/False", because bool.ToString yields True or False.
			debugOut("run holdFund t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Same sequence as holdFund, routed to releaseFund_1 or a92a85487c95763a643dc7eff9781d45b_1
	/// and cast to ReleaseFundResponse.
	/// </summary>
	public obmeno.interfaces.bankhold.ReleaseFundResponse releaseFund(obmeno.interfaces.bankhold.ReleaseFundRequest a_req) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_req }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.releaseFund_1(bt, out retbt);
				} else {
					service.a92a85487c95763a643dc7eff9781d45b_1(bt, out retbt);
				}
			} else {
				service.releaseFund_1(bt, out retbt);
			}
			return (obmeno.interfaces.bankhold.ReleaseFundResponse)lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run releaseFund t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Same sequence as holdFund, routed to queryBalance_1 or aa05c52a10d23a6d3f060c3c30a98551c_1
	/// and cast to BankAccountEnquiryResponse.
	/// </summary>
	public obmeno.interfaces.bankhold.BankAccountEnquiryResponse queryBalance(obmeno.interfaces.bankhold.BankAccountEnquiryRequest a_req) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_req }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.queryBalance_1(bt, out retbt);
				} else {
					service.aa05c52a10d23a6d3f060c3c30a98551c_1(bt, out retbt);
				}
			} else {
				service.queryBalance_1(bt, out retbt);
			}
			return (obmeno.interfaces.bankhold.BankAccountEnquiryResponse)lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run queryBalance t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Sends session and a_order_id as a two-element array to releaseOrderHoldFund_1 or
	/// a4355363d87f9f4c7050824e6b5b7f88e_1. The reply is deserialized and its value dropped, so a
	/// reply that fails to decode still throws here.
	/// </summary>
	public void releaseOrderHoldFund(string a_order_id) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_order_id }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.releaseOrderHoldFund_1(bt, out retbt);
				} else {
					service.a4355363d87f9f4c7050824e6b5b7f88e_1(bt, out retbt);
				}
			} else {
				service.releaseOrderHoldFund_1(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run releaseOrderHoldFund t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Two-element payload of session and a_ccy, routed to releaseAllOsFunds_1 or
	/// aa6717f089ca5a4697b1cbd738b4cbcb4_1; the decoded reply is discarded.
	/// </summary>
	public void releaseAllOsFunds(string a_ccy) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.releaseAllOsFunds_1(bt, out retbt);
				} else {
					service.aa6717f089ca5a4697b1cbd738b4cbcb4_1(bt, out retbt);
				}
			} else {
				service.releaseAllOsFunds_1(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run releaseAllOsFunds t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Sends the three-element payload session, a_ccy, a_auto_mode to the _2 entry points, which
	/// keeps it apart from the one-argument overload below that uses _1.
	/// </summary>
	public void holdAllDebitClientAccHolds(string a_ccy, bool a_auto_mode) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy, a_auto_mode }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdAllDebitClientAccHolds_2(bt, out retbt);
				} else {
					service.a6156b194e3a7b1d15bf44a335accae63_2(bt, out retbt);
				}
			} else {
				service.holdAllDebitClientAccHolds_2(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run holdAllDebitClientAccHolds t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}
	/// <summary>
	/// Two-element payload to holdAllDebitClientAccHolds_1 or a6156b194e3a7b1d15bf44a335accae63_1;
	/// its log line reads exactly like the two-argument overload's, so the log does not show which
	/// one ran.
	/// </summary>
	public void holdAllDebitClientAccHolds(string a_ccy) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdAllDebitClientAccHolds_1(bt, out retbt);
				} else {
					service.a6156b194e3a7b1d15bf44a335accae63_1(bt, out retbt);
				}
			} else {
				service.holdAllDebitClientAccHolds_1(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run holdAllDebitClientAccHolds t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Two-element payload of session and a_ccy, routed to holdAllDayEndClientAccHolds_1 or
	/// a02a5bfbd6ca0b89430e00c5f49173d3b_1.
	/// </summary>
	public void holdAllDayEndClientAccHolds(string a_ccy) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdAllDayEndClientAccHolds_1(bt, out retbt);
				} else {
					service.a02a5bfbd6ca0b89430e00c5f49173d3b_1(bt, out retbt);
				}
			} else {
				service.holdAllDayEndClientAccHolds_1(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run holdAllDayEndClientAccHolds t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

	/// <summary>
	/// Three-element payload routed to holdOutstandingWAGTD_2 or
	/// a1f2b4f49aba88b32777825bebce13dd0_2, mirroring the two-argument holdAllDebitClientAccHolds.
	/// </summary>
	public void holdOutstandingWAGTD(string a_ccy, bool a_auto_mode) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy, a_auto_mode }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdOutstandingWAGTD_2(bt, out retbt);
				} else {
					service.a1f2b4f49aba88b32777825bebce13dd0_2(bt, out retbt);
				}
			} else {
				service.holdOutstandingWAGTD_2(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run holdOutstandingWAGTD t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}
	/// <summary>
	/// Two-element payload routed to holdOutstandingWAGTD_1 or a1f2b4f49aba88b32777825bebce13dd0_1;
	/// it logs the same text as the overload above.
	/// </summary>
	public void holdOutstandingWAGTD(string a_ccy) {
    DateTime now = DateTime.Now;
		try {

			byte[] bt = lib.util.Library.serializeToByteArray(new object[] { lib.info.AppInfo.CurrentSecuritySession,a_ccy }, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			byte[] retbt = null;
			if (lib.info.AppInfo.isRemotingDataCompressed) {
				if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall) {
					service.holdOutstandingWAGTD_1(bt, out retbt);
				} else {
					service.a1f2b4f49aba88b32777825bebce13dd0_1(bt, out retbt);
				}
			} else {
				service.holdOutstandingWAGTD_1(bt, out retbt);
			}
			lib.util.Library.deserializeFromByteArray(retbt, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);

		} finally {
			debugOut("run holdOutstandingWAGTD t="+ ((TimeSpan)(DateTime.Now - now)).TotalMilliseconds.ToString() + ";c/e=" +lib.info.AppInfo.isRemotingDataCompressed.ToString()+ "/"+lib.info.AppInfo.isRemotingDataEncrypted.ToString());
		}
	}

} // end of class BankHoldServiceProxyImpl

} // end of namespace lib.proxy
