/*
 * Client-side proxy that forwards order operations to a remote OrderFlowManagerProxy stub as byte
 * arrays. Every public operation here except connectServerService follows the same path: it packs
 * AppInfo.CurrentSecuritySession plus its own arguments into an object array, serializes that with
 * Library using the compression and encryption flags from AppInfo, and calls one of two stub
 * methods chosen by those flags. It then deserializes the byte array the stub hands back through
 * an out parameter. The stub is given once at construction and shared by all calls. Each operation
 * logs its elapsed time in a finally block, so the timing line is written whether the call returns
 * or throws.
 */
using System;
using lib.util;
using lib.info;
using obmeno.order;

namespace lib.proxy {
	/// <summary>
	/// Implements IOrderFlowManager through remote calls and is also an IService. Its fields are
	/// set only in the constructor, so the only inputs that can change between calls are the method
	/// arguments and the static AppInfo settings read while a call runs.
	/// </summary>
	public class OrderFlowManagerProxyImpl : IOrderFlowManager , lib.service.IService  {

		private string serviceName;

		/// <summary>
		/// Remote stub that every operation calls. It is set once by the constructor and never
		/// reassigned, so all calls on this instance go to the same stub.
		/// </summary>
		private OrderFlowManagerProxy service;

		/// <summary>
		/// a_service is typed object and cast here, so a value of any other type fails at
		/// construction with InvalidCastException rather than at the first call. A null a_service
		/// passes the cast and only fails when an operation dereferences service.
		/// </summary>
		public OrderFlowManagerProxyImpl(string a_name, object a_service) {
			this.serviceName = a_name;
			this.service = (OrderFlowManagerProxy)a_service;
		}

		/// <summary>
		/// Routes log text through Library.debugOut with this instance as the source. The
		/// operations always pass an empty params array, so the message string carries all the
		/// detail.
		/// </summary>
		private void debugOut(object a_msg, params object[] a_param) {
			Library.debugOut((object)this, a_msg, a_param);
		}

		public void connectServerService() {
		}

		/// <summary>
		/// Sends an order action and blocks until the stub answers. The reply is deserialized, but
		/// its value is dropped because this operation returns nothing.
		/// </summary>
		public void performOrderAction(OrderAction a_action) {
    // Taken before serialization, so the logged time covers packing, the remote call and
    // unpacking. DateTime.Now is wall-clock time, so a clock change during the call skews the
    // figure.
    DateTime startTime = DateTime.Now;
    try {
        // The security session is always element 0 and the caller's arguments follow in order, so
        // here the payload is [session, action]. The same two AppInfo flags are passed again when
        // the reply is read.
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_action }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        // Stub choice: with compression on, isCallingPlainTextNameRemoteCall picks between the
        // plainly named method and the other stub method. With compression off, the plainly named
        // one is used whatever that flag says. For example, compressed=true with plainText=false
        // calls a9835df9c0a657d251c26625096c5add2_1, while compressed=false with plainText=false
        // calls performOrderAction_1.
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.performOrderAction_1(arg_param0, out result);
            } else {
                service.a9835df9c0a657d251c26625096c5add2_1(arg_param0, out result);
            }
        } else {
            // Reached for both values of isCallingPlainTextNameRemoteCall, so the other stub
            // method is only ever called when compression is on.
            service.performOrderAction_1(arg_param0, out result);
        }
        // Called even though the result is discarded, so any exception raised while reading the
        // reply still reaches the caller. The finally block then logs a line such as "run
        // performOrderAction t=12.5;c/e=True/False".
        Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run performOrderAction t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Same round trip and payload as performOrderAction, but the reply has to deserialize to a
		/// boxed bool.
		/// </summary>
		public bool performBatchOrderActionAndReturnResult(OrderAction a_action) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_action }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.performBatchOrderActionAndReturnResult_1(arg_param0, out result);
            } else {
                service.a744615a7ed947edbe4910b243530c43c_1(arg_param0, out result);
            }
        } else {
            service.performBatchOrderActionAndReturnResult_1(arg_param0, out result);
        }
        // Unboxing cast: a null reply throws NullReferenceException and a reply of any other type
        // throws InvalidCastException. Either exception propagates to the caller after the finally
        // block has logged the time.
        return (bool)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run performBatchOrderActionAndReturnResult t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends the action as [session, action] and returns the reply as DSOrders instead of
		/// discarding it.
		/// </summary>
		public DSOrders performOrderActionAndReturnOrder(OrderAction a_action) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_action }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.performOrderActionAndReturnOrder_1(arg_param0, out result);
            } else {
                service.abc9ee639bb4c5ea4ed66f76cab5b1e8f_1(arg_param0, out result);
            }
        } else {
            service.performOrderActionAndReturnOrder_1(arg_param0, out result);
        }
        // Reference cast: a null reply is returned to the caller as null rather than throwing,
        // whereas a reply of another type throws InvalidCastException.
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run performOrderActionAndReturnOrder t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Same payload as the other action calls; only the stub pair and the result type differ.
		/// </summary>
		public OrderActionPerformedResult performOrderActionAndReturnResult(OrderAction a_action) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_action }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        // The flags are not cached. isRemotingDataCompressed is read from AppInfo for
        // serialization, for this branch, for deserialization and again for the log, so each step
        // uses the value current at that moment.
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.performOrderActionAndReturnResult_1(arg_param0, out result);
            } else {
                service.ae4c9347ab926a7d528b717bc576f1641_1(arg_param0, out result);
            }
        } else {
            service.performOrderActionAndReturnResult_1(arg_param0, out result);
        }
        // A null reply comes back as null; a reply of another type throws InvalidCastException.
        return (OrderActionPerformedResult)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run performOrderActionAndReturnResult t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends a_order_no unchanged in slot 1. This proxy does no check on it, so null or empty
		/// strings go to the serializer and the stub as given.
		/// </summary>
		public DSOrders findOrderByExchangeNo(string a_order_no) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderByExchangeNo_1(arg_param0, out result);
            } else {
                service.a8eeb8a5fdfc1bed32799cf09f116016f_1(arg_param0, out result);
            }
        } else {
            service.findOrderByExchangeNo_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByExchangeNo t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Overload with three caller arguments. Its stub names end in _3, matching the count of
		/// caller arguments after the session; the one-argument calls use _1 and the no-argument
		/// cache call uses _0.
		/// </summary>
		public DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value) {
    DateTime startTime = DateTime.Now;
    try {
        // a_fields and a_value travel as two separate arrays in slots 2 and 3. This proxy neither
        // checks that they have equal length nor pairs them up.
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no, a_fields, a_value }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderByExchangeNoAndOtherFieldValue_3(arg_param0, out result);
            } else {
                // Shares its stub prefix with the four-argument overload below, and only the _3
                // suffix tells the two apart. A rename of one stub therefore needs the same care
                // on the other.
                service.a59aeaab2664b61fd0175dc9fbf7a6ce7_3(arg_param0, out result);
            }
        } else {
            service.findOrderByExchangeNoAndOtherFieldValue_3(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByExchangeNoAndOtherFieldValue t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Adds a_num_of_days as a boxed int in slot 4. No range check is made here, so zero or
		/// negative values are sent as given.
		/// </summary>
		public DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value, int a_num_of_days) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no, a_fields, a_value, a_num_of_days }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                // The _4 stubs are the ones paired with this five-element payload; the _3 stubs
                // above take the four-element one.
                service.findOrderByExchangeNoAndOtherFieldValue_4(arg_param0, out result);
            } else {
                service.a59aeaab2664b61fd0175dc9fbf7a6ce7_4(arg_param0, out result);
            }
        } else {
            service.findOrderByExchangeNoAndOtherFieldValue_4(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByExchangeNoAndOtherFieldValue t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// findOrderByNo and getOrderByNo send an identical payload, [session, number], and differ
		/// only in which stub pair they call. Any difference in their results therefore comes from
		/// the remote side.
		/// </summary>
		public DSOrders findOrderByNo(string a_order_no) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                // Plain-name stub; the other stub method for this operation is
                // a0f30a0578e4afd98d2c144d73e8b3c09_1.
                service.findOrderByNo_1(arg_param0, out result);
            } else {
                service.a0f30a0578e4afd98d2c144d73e8b3c09_1(arg_param0, out result);
            }
        } else {
            service.findOrderByNo_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByNo t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends a_order_id in slot 1 and casts the reply to DSOrders. The choice is between
		/// findOrderById_1 and ae4c8f9a0387184b2ca472115da37a3fa_1, made the same way as in the
		/// other operations.
		/// </summary>
		public DSOrders findOrderById(string a_order_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderById_1(arg_param0, out result);
            } else {
                service.ae4c8f9a0387184b2ca472115da37a3fa_1(arg_param0, out result);
            }
        } else {
            service.findOrderById_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderById t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends a_ref in slot 1 with no check on it and returns the reply as DSOrders, or null if
		/// the reply is null.
		/// </summary>
		public DSOrders findOrderByReference(string a_ref) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_ref }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderByReference_1(arg_param0, out result);
            } else {
                service.a6045854e98414335f9f2e2124923074d_1(arg_param0, out result);
            }
        } else {
            service.findOrderByReference_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByReference t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// a_id is sent as a single string, and this proxy does not split it into separate parts
		/// before sending.
		/// </summary>
		public DSOrders findOrderByOrderAndAmendId(string a_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderByOrderAndAmendId_1(arg_param0, out result);
            } else {
                service.a52bbe25820ae43c7d05cb434be3ab756_1(arg_param0, out result);
            }
        } else {
            service.findOrderByOrderAndAmendId_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByOrderAndAmendId t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Same payload shape as findOrderByOrderAndAmendId; only the stub pair differs.
		/// </summary>
		public DSOrders findOrderByAmendId(string a_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.findOrderByAmendId_1(arg_param0, out result);
            } else {
                service.a343fe93b034a880fb6a2ac960425e839_1(arg_param0, out result);
            }
        } else {
            service.findOrderByAmendId_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run findOrderByAmendId t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Payload is the same as findOrderByExchangeNo; the two differ only in the stubs they
		/// call.
		/// </summary>
		public DSOrders getOrderByExchangeNo(string a_order_no) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getOrderByExchangeNo_1(arg_param0, out result);
            } else {
                service.abb5a643c1d4788cdc1900e80ebf80534_1(arg_param0, out result);
            }
        } else {
            service.getOrderByExchangeNo_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getOrderByExchangeNo t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Payload is the same as findOrderByNo; see that method for how the two relate here.
		/// </summary>
		public DSOrders getOrderByNo(string a_order_no) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getOrderByNo_1(arg_param0, out result);
            } else {
                service.a73b130e8207470b37cacf6105d808dc9_1(arg_param0, out result);
            }
        } else {
            service.getOrderByNo_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getOrderByNo t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends [session, a_order_id]; the cast below returns null for a null reply and throws
		/// InvalidCastException for a reply of another type.
		/// </summary>
		public DSOrders getOrderById(string a_order_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getOrderById_1(arg_param0, out result);
            } else {
                service.aaec3e15b06f6616c7b95dcd26b199f36_1(arg_param0, out result);
            }
        } else {
            service.getOrderById_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getOrderById t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Payload is the same as findOrderByReference; only the stub pair differs.
		/// </summary>
		public DSOrders getOrderByReference(string a_ref) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_ref }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getOrderByReference_1(arg_param0, out result);
            } else {
                service.a36e576f0f7c6c7341ffa3dfb2474fa5b_1(arg_param0, out result);
            }
        } else {
            service.getOrderByReference_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getOrderByReference t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Apart from a_order_no, the only data sent is AppInfo.CurrentSecuritySession in slot 0;
		/// this proxy adds nothing else that identifies a user.
		/// </summary>
		public DSOrders getUserOrderByNo(string a_order_no) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_no }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getUserOrderByNo_1(arg_param0, out result);
            } else {
                service.a81d8ce6bc913caeae48e4ab5ccaa9d73_1(arg_param0, out result);
            }
        } else {
            service.getUserOrderByNo_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getUserOrderByNo t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Payload is the same as getOrderById; only the stub pair differs, so any user filtering
		/// happens remotely.
		/// </summary>
		public DSOrders getUserOrderById(string a_order_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.getUserOrderById_1(arg_param0, out result);
            } else {
                service.a75927637305951da2bd63bfbe6d598ca_1(arg_param0, out result);
            }
        } else {
            service.getUserOrderById_1(arg_param0, out result);
        }
        return (DSOrders)Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run getUserOrderById t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Calls the removeOrderCacheByOrderId stub pair with one id and returns nothing. It still
		/// waits for the reply and deserializes it, so from the caller's side the call is
		/// synchronous.
		/// </summary>
		public void removeOrderCacheByOrderId(string a_order_id) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.removeOrderCacheByOrderId_1(arg_param0, out result);
            } else {
                service.a4082a85a95997c56374915c5ae866c66_1(arg_param0, out result);
            }
        } else {
            service.removeOrderCacheByOrderId_1(arg_param0, out result);
        }
        Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run removeOrderCacheByOrderId t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		/// <summary>
		/// Sends the whole array as one element, so n ids cost one round trip instead of n calls to
		/// removeOrderCacheByOrderId. An empty array is still sent and still costs a round trip.
		/// </summary>
		public void removeOrderCacheByOrderIds(string[] a_order_ids) {
    DateTime startTime = DateTime.Now;
    try {
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_order_ids }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.removeOrderCacheByOrderIds_1(arg_param0, out result);
            } else {
                service.a0899bb4b41dbd16ddcc7b57709fb2428_1(arg_param0, out result);
            }
        } else {
            service.removeOrderCacheByOrderIds_1(arg_param0, out result);
        }
        Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run removeOrderCacheByOrderIds t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

		public void removeTradingLineCache() {
    DateTime startTime = DateTime.Now;
    try {
        // The payload holds only the session, a one-element array, which is why the stubs for this
        // operation carry the _0 suffix.
        byte[] arg_param0 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        byte[] result;
        if (AppInfo.isRemotingDataCompressed) {
            if (AppInfo.isCallingPlainTextNameRemoteCall) {
                service.removeTradingLineCache_0(arg_param0, out result);
            } else {
                service.ace888729daf3a8e09c99dde5212b5c00_0(arg_param0, out result);
            }
        } else {
            service.removeTradingLineCache_0(arg_param0, out result);
        }
        // Even this argument-less call ends with a timing line that shows its elapsed milliseconds
        // and the c/e flags.
        Library.deserializeFromByteArray(result, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
    } finally {
            (this).debugOut((object)("run removeTradingLineCache t="
            + (DateTime.Now-startTime).TotalMilliseconds.ToString()
            + ";c/e="  + AppInfo.isRemotingDataCompressed.ToString() 
            + "/"  + AppInfo.isRemotingDataEncrypted.ToString()), new object[0]);
    }
		}

	}
}
