/*
 * Forwards bank-hold calls to a server-side instance of the same type that is looked up by name.
 * Each call takes a serialized request as a byte array and returns the serialized reply through an
 * out parameter. setSecureServiceImpl must run before any operation, because it is the only place
 * that fills the service field; until then every forwarding method throws a
 * NullReferenceException. Each operation comes as a pair, a readable name plus a second entry
 * point such as a908dbcf9a21951e45381be52571cb1de_1, and BankHoldServiceProxyImpl chooses between
 * the two on each call. The _1 and _2 suffixes separate overloads whose payloads differ in
 * argument count.
 */
namespace lib.proxy {
public class BankHoldServiceProxy : lib.remote.AbstractServiceImpl {

  /// <summary>
  /// Target of all forwarding; because it is typed as BankHoldServiceProxy itself, it can only hold
  /// an object of this class or a subclass.
  /// </summary>
  private BankHoldServiceProxy service;

  private void debugOut(object a_msg, params object[] a_param) {
    lib.util.Library.debugOut(this, a_msg, a_param);
  }

  public override void setSecureServiceImpl(string a_service_name) {
    // The cast throws InvalidCastException if the repository returns an object of another type,
    // while a null result passes the cast and only fails at the first forwarded call; calling this
    // again replaces the previous target.
    service = (BankHoldServiceProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
  }

  /// <summary>
  /// Second entry point paired with holdFund_1; both hand the bytes through untouched, so the reply
  /// format is decided entirely by the target.
  /// </summary>
  public virtual void a908dbcf9a21951e45381be52571cb1de_1(byte[] a_data, out byte[] a_return_data) {
    service.a908dbcf9a21951e45381be52571cb1de_1(a_data, out a_return_data);
  }

  public virtual void holdFund_1(byte[] a_data, out byte[] a_return_data) {
    service.holdFund_1(a_data, out a_return_data);
  }

  public virtual void a92a85487c95763a643dc7eff9781d45b_1(byte[] a_data, out byte[] a_return_data) {
    service.a92a85487c95763a643dc7eff9781d45b_1(a_data, out a_return_data);
  }

  public virtual void releaseFund_1(byte[] a_data, out byte[] a_return_data) {
    service.releaseFund_1(a_data, out a_return_data);
  }

  public virtual void aa05c52a10d23a6d3f060c3c30a98551c_1(byte[] a_data, out byte[] a_return_data) {
    service.aa05c52a10d23a6d3f060c3c30a98551c_1(a_data, out a_return_data);
  }

  public virtual void queryBalance_1(byte[] a_data, out byte[] a_return_data) {
    service.queryBalance_1(a_data, out a_return_data);
  }

  public virtual void a4355363d87f9f4c7050824e6b5b7f88e_1(byte[] a_data, out byte[] a_return_data) {
    service.a4355363d87f9f4c7050824e6b5b7f88e_1(a_data, out a_return_data);
  }

  public virtual void releaseOrderHoldFund_1(byte[] a_data, out byte[] a_return_data) {
    service.releaseOrderHoldFund_1(a_data, out a_return_data);
  }

  public virtual void aa6717f089ca5a4697b1cbd738b4cbcb4_1(byte[] a_data, out byte[] a_return_data) {
    service.aa6717f089ca5a4697b1cbd738b4cbcb4_1(a_data, out a_return_data);
  }

  public virtual void releaseAllOsFunds_1(byte[] a_data, out byte[] a_return_data) {
    service.releaseAllOsFunds_1(a_data, out a_return_data);
  }

  /// <summary>
  /// BankHoldServiceProxyImpl sends the _2 variants a three-element payload of session, a_ccy and
  /// a_auto_mode, while the matching _1 entry points further down receive only session and a_ccy.
  /// </summary>
  public virtual void a6156b194e3a7b1d15bf44a335accae63_2(byte[] a_data, out byte[] a_return_data) {
    service.a6156b194e3a7b1d15bf44a335accae63_2(a_data, out a_return_data);
  }

  public virtual void holdAllDebitClientAccHolds_2(byte[] a_data, out byte[] a_return_data) {
    service.holdAllDebitClientAccHolds_2(a_data, out a_return_data);
  }

  public virtual void a6156b194e3a7b1d15bf44a335accae63_1(byte[] a_data, out byte[] a_return_data) {
    service.a6156b194e3a7b1d15bf44a335accae63_1(a_data, out a_return_data);
  }

  public virtual void holdAllDebitClientAccHolds_1(byte[] a_data, out byte[] a_return_data) {
    service.holdAllDebitClientAccHolds_1(a_data, out a_return_data);
  }

  public virtual void a02a5bfbd6ca0b89430e00c5f49173d3b_1(byte[] a_data, out byte[] a_return_data) {
    service.a02a5bfbd6ca0b89430e00c5f49173d3b_1(a_data, out a_return_data);
  }

  public virtual void holdAllDayEndClientAccHolds_1(byte[] a_data, out byte[] a_return_data) {
    service.holdAllDayEndClientAccHolds_1(a_data, out a_return_data);
  }

  public virtual void a1f2b4f49aba88b32777825bebce13dd0_2(byte[] a_data, out byte[] a_return_data) {
    service.a1f2b4f49aba88b32777825bebce13dd0_2(a_data, out a_return_data);
  }

  public virtual void holdOutstandingWAGTD_2(byte[] a_data, out byte[] a_return_data) {
    service.holdOutstandingWAGTD_2(a_data, out a_return_data);
  }

  public virtual void a1f2b4f49aba88b32777825bebce13dd0_1(byte[] a_data, out byte[] a_return_data) {
    service.a1f2b4f49aba88b32777825bebce13dd0_1(a_data, out a_return_data);
  }

  public virtual void holdOutstandingWAGTD_1(byte[] a_data, out byte[] a_return_data) {
    service.holdOutstandingWAGTD_1(a_data, out a_return_data);
  }

} // end of class BankHoldServiceProxy

} // end of namespace lib.proxy
