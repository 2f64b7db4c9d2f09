/*
 * Passes remote cache requests through to another CacheServiceProxy instance, which it looks up by
 * service name, and never changes the bytes. setSecureServiceImpl must run first. It fetches the
 * target from ObjectRepository.getServerSecureService and stores it in the one service field that
 * every other method reads. Each public method takes an input byte array and returns a byte array
 * through an out parameter, handing both straight to the target's method of the same name.
 * Encoding, caching and error handling therefore all happen in the target. Methods come in
 * adjacent pairs, one hex-named and one readable, that share a trailing number but never call each
 * other.
 */
using lib.remote;
using lib.service;
using lib.util;

namespace lib.proxy {
/// <summary>
/// Every public method is virtual, so a subclass can replace a single forward and inherit the rest.
/// The target field is typed as this same class. A call on the target therefore runs whatever
/// override the target's runtime type supplies. If the target is a plain CacheServiceProxy, the
/// call forwards once more through that instance's own service field.
/// </summary>
public class CacheServiceProxy : AbstractServiceImpl {

  /// <summary>
  /// Target of every forwarding method. It stays null until setSecureServiceImpl assigns it, and
  /// any forward made before then throws NullReferenceException when it dereferences this field.
  /// The field is not readonly, so a later setSecureServiceImpl call redirects all calls that
  /// follow it.
  /// </summary>
  private CacheServiceProxy service;
  
  /// <summary>
  /// Sends a debug message to Library.debugOut with this instance as the source and passes the
  /// message and its format arguments as given. Because of params, a call with no extra arguments
  /// delivers an empty array, not null.
  /// </summary>
  private void debugOut( object a_msg, params object[] a_param ) {
    Library.debugOut( this, a_msg, a_param );
  }
  
  /// <summary>
  /// Looks up the target by name and casts it to CacheServiceProxy. If the repository returns an
  /// object of another type, the cast throws InvalidCastException here, before any forwarding. If
  /// it returns null, the cast succeeds and the field becomes null, so the failure shows up only on
  /// the first forwarded call. A forward already running keeps the reference it read, even if this
  /// method replaces the target meanwhile.
  /// </summary>
  public override void setSecureServiceImpl( string a_service_name ) {
    this.service = (CacheServiceProxy)ObjectRepository.getServerSecureService( a_service_name );
  }
    /// <summary>
    /// First of the hex-named forwards. Like every method below it, it hands the same array
    /// reference to the target without copying or checking it. Null or empty input reaches the
    /// target unchanged, and if the target modifies the array the caller sees the change.
    /// </summary>
    public virtual void a7d958bedc6613961b1041078dcd08483_0(byte[] a_data, out byte[] a_return_data) {
        // Passing the caller's out parameter on as out meets C#'s rule that it be assigned before
        // return. Nothing here catches, so if the target throws, the exception reaches the caller
        // and no result is delivered.
        service.a7d958bedc6613961b1041078dcd08483_0(a_data, out a_return_data);
    }
    /// <summary>
    /// Readable-named partner of the method above. Both end in _0, yet each forwards to its own
    /// same-named target method, so changing one leaves the other's route untouched.
    /// </summary>
    public virtual void removeCaccTradeAllocationAction_0(byte[] a_data, out byte[] a_return_data) {
        service.removeCaccTradeAllocationAction_0(a_data, out a_return_data);
    }
    /// <summary>
    /// Trailing numbers vary from pair to pair, here _2. This class attaches no meaning to them;
    /// they are only part of the method name it forwards to.
    /// </summary>
    public virtual void af9b60e7df3af9d98ac2e913db4aa53e2_2(byte[] a_data, out byte[] a_return_data) {
        service.af9b60e7df3af9d98ac2e913db4aa53e2_2(a_data, out a_return_data);
    }
    /// <summary>
    /// Lookups like this one reach the target with no local cache in between. The proxy keeps no
    /// state beyond the target field, so the target answers every call.
    /// </summary>
    public virtual void getProductGroupLimits_2(byte[] a_data, out byte[] a_return_data) {
        service.getProductGroupLimits_2(a_data, out a_return_data);
    }
    public virtual void a8d46fcebc0a55dfcd60f8bfd50bc9a27_1(byte[] a_data, out byte[] a_return_data) {
        service.a8d46fcebc0a55dfcd60f8bfd50bc9a27_1(a_data, out a_return_data);
    }
    public virtual void getAEGroupLimits_1(byte[] a_data, out byte[] a_return_data) {
        service.getAEGroupLimits_1(a_data, out a_return_data);
    }
    public virtual void aea961007c0d915c3b08725ce30cb30a6_1(byte[] a_data, out byte[] a_return_data) {
        service.aea961007c0d915c3b08725ce30cb30a6_1(a_data, out a_return_data);
    }
    public virtual void removeAEGroupCache_1(byte[] a_data, out byte[] a_return_data) {
        // Remove calls also forward unchanged. Nothing is cached in this class, so the only cache
        // they can affect is whatever the target keeps, and no local entry needs clearing
        // alongside.
        service.removeAEGroupCache_1(a_data, out a_return_data);
    }
    public virtual void a3f71100c2d9bf7e6ea5e9494a56ba0a5_1(byte[] a_data, out byte[] a_return_data) {
        service.a3f71100c2d9bf7e6ea5e9494a56ba0a5_1(a_data, out a_return_data);
    }
    public virtual void getTradingGroup_1(byte[] a_data, out byte[] a_return_data) {
        // The proxy imposes no order between a get and its matching remove. A remove followed by a
        // get is just two independent forwards, and any reload behaviour belongs to the target.
        service.getTradingGroup_1(a_data, out a_return_data);
    }
    public virtual void a470b736bbf3a2e755438f56562b4ac09_1(byte[] a_data, out byte[] a_return_data) {
        service.a470b736bbf3a2e755438f56562b4ac09_1(a_data, out a_return_data);
    }
    public virtual void removeTradingGroupCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeTradingGroupCache_1(a_data, out a_return_data);
    }
    public virtual void aa4b83a1425fa435c5577faaad1ef1500_0(byte[] a_data, out byte[] a_return_data) {
        service.aa4b83a1425fa435c5577faaad1ef1500_0(a_data, out a_return_data);
    }
    public virtual void getHKExBrokerQuoteColor_0(byte[] a_data, out byte[] a_return_data) {
        // Has the same shape as every other forward: one array in, one array out, with no
        // conversion for each method. Because the target is typed as this class, a new forward can
        // only call a method this class itself declares, which in practice means one that forwards
        // to its own name.
        service.getHKExBrokerQuoteColor_0(a_data, out a_return_data);
    }
    public virtual void ad31ce7c883fe150dc0e4c03c727a0cf8_0(byte[] a_data, out byte[] a_return_data) {
        service.ad31ce7c883fe150dc0e4c03c727a0cf8_0(a_data, out a_return_data);
    }
    public virtual void removeHKExBrokerQuoteColor_0(byte[] a_data, out byte[] a_return_data) {
        service.removeHKExBrokerQuoteColor_0(a_data, out a_return_data);
    }
    public virtual void a3999aef93b5ae24deebe9db1023367f6_1(byte[] a_data, out byte[] a_return_data) {
        service.a3999aef93b5ae24deebe9db1023367f6_1(a_data, out a_return_data);
    }
    public virtual void getDefaultLimitsParam_1(byte[] a_data, out byte[] a_return_data) {
        service.getDefaultLimitsParam_1(a_data, out a_return_data);
    }
    /// <summary>
    /// Shares the _3 suffix with the update forward below, but the two reach different target
    /// methods and neither one's result feeds the other.
    /// </summary>
    public virtual void a3448967ce71c6f8805427d6ac2c5658a_3(byte[] a_data, out byte[] a_return_data) {
        service.a3448967ce71c6f8805427d6ac2c5658a_3(a_data, out a_return_data);
    }
    public virtual void updateCaccDataCache_3(byte[] a_data, out byte[] a_return_data) {
        // Even this update returns through a_return_data, not void, so callers receive whatever
        // the target produces. The proxy does not inspect that output for success or failure.
        service.updateCaccDataCache_3(a_data, out a_return_data);
    }
    public virtual void a3c9ec708aa541b1b7fe9ad2f203483b6_1(byte[] a_data, out byte[] a_return_data) {
        service.a3c9ec708aa541b1b7fe9ad2f203483b6_1(a_data, out a_return_data);
    }
    public virtual void getRoutingGroupDetails_1(byte[] a_data, out byte[] a_return_data) {
        // Routing-group details pass through here as opaque bytes. Any lookup key has to travel
        // inside a_data, since that is the method's only input.
        service.getRoutingGroupDetails_1(a_data, out a_return_data);
    }
    public virtual void a95a25f45d4dc172cb1decb516c52e71b_1(byte[] a_data, out byte[] a_return_data) {
        service.a95a25f45d4dc172cb1decb516c52e71b_1(a_data, out a_return_data);
    }
    public virtual void removeRoutingGroupDetailsCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeRoutingGroupDetailsCache_1(a_data, out a_return_data);
    }
    public virtual void a149b4e3965e2b3f0b84b615217913fb7_1(byte[] a_data, out byte[] a_return_data) {
        service.a149b4e3965e2b3f0b84b615217913fb7_1(a_data, out a_return_data);
    }
    public virtual void getLoanPool_1(byte[] a_data, out byte[] a_return_data) {
        // The loan-pool lookup and its remove further down each make exactly one forward. Clearing
        // the pool through the remove changes nothing in this object.
        service.getLoanPool_1(a_data, out a_return_data);
    }
    public virtual void ab1fc6bfdcc5674b750876e93e1491542_1(byte[] a_data, out byte[] a_return_data) {
        service.ab1fc6bfdcc5674b750876e93e1491542_1(a_data, out a_return_data);
    }
    public virtual void removeLoanPoolCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeLoanPoolCache_1(a_data, out a_return_data);
    }
    public virtual void a21890c4b473b18a2071ed3f25cd447d8_1(byte[] a_data, out byte[] a_return_data) {
        service.a21890c4b473b18a2071ed3f25cd447d8_1(a_data, out a_return_data);
    }
    public virtual void findCaccDiscretionaryGroup_1(byte[] a_data, out byte[] a_return_data) {
        // Find and get forwards are handled identically here. Any difference between them, such as
        // how a missing entry is reported, is decided by the target alone.
        service.findCaccDiscretionaryGroup_1(a_data, out a_return_data);
    }
    public virtual void a4410029d6b0f69a8ca3a901ef380534e_1(byte[] a_data, out byte[] a_return_data) {
        service.a4410029d6b0f69a8ca3a901ef380534e_1(a_data, out a_return_data);
    }
    public virtual void findCaccSubAcc_1(byte[] a_data, out byte[] a_return_data) {
        service.findCaccSubAcc_1(a_data, out a_return_data);
    }
    public virtual void a0293b21cb49200b2f7ac558e4162a99e_3(byte[] a_data, out byte[] a_return_data) {
        service.a0293b21cb49200b2f7ac558e4162a99e_3(a_data, out a_return_data);
    }
    public virtual void findCaccProductGroup_3(byte[] a_data, out byte[] a_return_data) {
        // The _3 suffix is the only thing in the signature that sets this apart from the other
        // find forwards. Parameters and return channel are the same byte arrays.
        service.findCaccProductGroup_3(a_data, out a_return_data);
    }
    public virtual void a101a7ce47cee5bae8faa9467c7823fcb_1(byte[] a_data, out byte[] a_return_data) {
        service.a101a7ce47cee5bae8faa9467c7823fcb_1(a_data, out a_return_data);
    }
    public virtual void findClientAccById_1(byte[] a_data, out byte[] a_return_data) {
        // The findClientAccBy forwards differ only in which target method they call. Whatever an
        // account is looked up by must be encoded in a_data, so the proxy cannot tell these
        // requests apart by their payload.
        service.findClientAccById_1(a_data, out a_return_data);
    }
    public virtual void a8b13c647cfbf9059580eeb456af74fa1_1(byte[] a_data, out byte[] a_return_data) {
        service.a8b13c647cfbf9059580eeb456af74fa1_1(a_data, out a_return_data);
    }
    public virtual void findClientAccByCode_1(byte[] a_data, out byte[] a_return_data) {
        service.findClientAccByCode_1(a_data, out a_return_data);
    }
    public virtual void a7e9fd68006a4d408accd15bccc6f1982_1(byte[] a_data, out byte[] a_return_data) {
        service.a7e9fd68006a4d408accd15bccc6f1982_1(a_data, out a_return_data);
    }
    public virtual void findClientAccByMobile_1(byte[] a_data, out byte[] a_return_data) {
        service.findClientAccByMobile_1(a_data, out a_return_data);
    }
    public virtual void af64180e531132a43afb76780eecac401_1(byte[] a_data, out byte[] a_return_data) {
        service.af64180e531132a43afb76780eecac401_1(a_data, out a_return_data);
    }
    public virtual void findClientAccByEmail_1(byte[] a_data, out byte[] a_return_data) {
        service.findClientAccByEmail_1(a_data, out a_return_data);
    }
    public virtual void a6ed3fb05965808035d3d734038ea7a82_1(byte[] a_data, out byte[] a_return_data) {
        service.a6ed3fb05965808035d3d734038ea7a82_1(a_data, out a_return_data);
    }
    public virtual void getClientAccById_1(byte[] a_data, out byte[] a_return_data) {
        // The getClientAccBy forwards match the find forwards above in shape, yet each is routed
        // separately. Redirecting one never affects its find counterpart.
        service.getClientAccById_1(a_data, out a_return_data);
    }
    public virtual void a9d2109ef96e52ff51a2de51448e06b5f_1(byte[] a_data, out byte[] a_return_data) {
        service.a9d2109ef96e52ff51a2de51448e06b5f_1(a_data, out a_return_data);
    }
    public virtual void getClientAccByCode_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientAccByCode_1(a_data, out a_return_data);
    }
    public virtual void a114f3ff121f9b531b5d98db4b4ee07a5_1(byte[] a_data, out byte[] a_return_data) {
        service.a114f3ff121f9b531b5d98db4b4ee07a5_1(a_data, out a_return_data);
    }
    public virtual void getClientAccByIVRSCode_1(byte[] a_data, out byte[] a_return_data) {
        // Like its neighbours, it forwards whatever array it is given. A malformed or empty code
        // reaches the target unchanged and the target decides the outcome.
        service.getClientAccByIVRSCode_1(a_data, out a_return_data);
    }
    public virtual void a5edb8f0f7abbcd94f01f821afc033b0f_1(byte[] a_data, out byte[] a_return_data) {
        service.a5edb8f0f7abbcd94f01f821afc033b0f_1(a_data, out a_return_data);
    }
    public virtual void getClientAccByInternetCode_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientAccByInternetCode_1(a_data, out a_return_data);
    }
    public virtual void aeeeb9b6659e7edc8993ff06353a8f563_1(byte[] a_data, out byte[] a_return_data) {
        service.aeeeb9b6659e7edc8993ff06353a8f563_1(a_data, out a_return_data);
    }
    public virtual void getClientAccByMobile_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientAccByMobile_1(a_data, out a_return_data);
    }
    public virtual void a22050439960e26d5d72ee35bf167b9be_1(byte[] a_data, out byte[] a_return_data) {
        service.a22050439960e26d5d72ee35bf167b9be_1(a_data, out a_return_data);
    }
    public virtual void getClientAccByEmail_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientAccByEmail_1(a_data, out a_return_data);
    }
    public virtual void ae0ca786d058f04d17ec23ec2f41d38ae_1(byte[] a_data, out byte[] a_return_data) {
        service.ae0ca786d058f04d17ec23ec2f41d38ae_1(a_data, out a_return_data);
    }
    public virtual void getUserClientAccById_1(byte[] a_data, out byte[] a_return_data) {
        // The user-scoped client-account forwards behave exactly like the unscoped ones above. Any
        // per-user filtering happens in the target, not here.
        service.getUserClientAccById_1(a_data, out a_return_data);
    }
    public virtual void ae1d72882d9c7a90f75e8337f1ce672c6_1(byte[] a_data, out byte[] a_return_data) {
        service.ae1d72882d9c7a90f75e8337f1ce672c6_1(a_data, out a_return_data);
    }
    public virtual void getUserClientAccByCode_1(byte[] a_data, out byte[] a_return_data) {
        service.getUserClientAccByCode_1(a_data, out a_return_data);
    }
    public virtual void a08d59561223314c068f621abb7822aa9_1(byte[] a_data, out byte[] a_return_data) {
        service.a08d59561223314c068f621abb7822aa9_1(a_data, out a_return_data);
    }
    public virtual void getCaccBankAcc_1(byte[] a_data, out byte[] a_return_data) {
        service.getCaccBankAcc_1(a_data, out a_return_data);
    }
    /// <summary>
    /// This hex name appears again below with _1 instead of _2. The two are separate methods that
    /// differ only in the suffix, and both have identical signatures. A caller that uses the wrong
    /// suffix therefore reaches the other forward without any compile error or runtime check here.
    /// </summary>
    public virtual void a5fa4c3d0652f19518c87b7823482c6f8_2(byte[] a_data, out byte[] a_return_data) {
        service.a5fa4c3d0652f19518c87b7823482c6f8_2(a_data, out a_return_data);
    }
    public virtual void getCaccLimits_2(byte[] a_data, out byte[] a_return_data) {
        // getCaccLimits exists with both _2 and _1. Each pairs with the hex-named forward that
        // carries the same suffix, and the suffix alone picks which target method runs.
        service.getCaccLimits_2(a_data, out a_return_data);
    }
    public virtual void a313d2764e5d3fd864e7aef525f7fc69f_2(byte[] a_data, out byte[] a_return_data) {
        service.a313d2764e5d3fd864e7aef525f7fc69f_2(a_data, out a_return_data);
    }
    public virtual void getCaccRatio_2(byte[] a_data, out byte[] a_return_data) {
        service.getCaccRatio_2(a_data, out a_return_data);
    }
    public virtual void a4c6d2d863c03baba15d3b63ad4c2060f_2(byte[] a_data, out byte[] a_return_data) {
        service.a4c6d2d863c03baba15d3b63ad4c2060f_2(a_data, out a_return_data);
    }
    public virtual void getCaccStringData_2(byte[] a_data, out byte[] a_return_data) {
        // String data comes back as raw bytes like every other result. Any text encoding is agreed
        // between caller and target; this layer never decodes it.
        service.getCaccStringData_2(a_data, out a_return_data);
    }
    public virtual void a5fa4c3d0652f19518c87b7823482c6f8_1(byte[] a_data, out byte[] a_return_data) {
        service.a5fa4c3d0652f19518c87b7823482c6f8_1(a_data, out a_return_data);
    }
    public virtual void getCaccLimits_1(byte[] a_data, out byte[] a_return_data) {
        service.getCaccLimits_1(a_data, out a_return_data);
    }
    public virtual void aa9743842017533121e8a95480fc2065c_1(byte[] a_data, out byte[] a_return_data) {
        service.aa9743842017533121e8a95480fc2065c_1(a_data, out a_return_data);
    }
    public virtual void getCaccRemarks_1(byte[] a_data, out byte[] a_return_data) {
        service.getCaccRemarks_1(a_data, out a_return_data);
    }
    public virtual void a0ba9a74faf8b4ec42706c9e4ca77560c_3(byte[] a_data, out byte[] a_return_data) {
        service.a0ba9a74faf8b4ec42706c9e4ca77560c_3(a_data, out a_return_data);
    }
    public virtual void findCaccProductInfoByCode_3(byte[] a_data, out byte[] a_return_data) {
        // Product-info-by-code has a _3 form here and a separate findProductInfoByCode_2 further
        // down. They are independent forwards and this class does not relate them.
        service.findCaccProductInfoByCode_3(a_data, out a_return_data);
    }
    public virtual void aac3ee1d0988df036e0a3e3f8268c98af_0(byte[] a_data, out byte[] a_return_data) {
        service.aac3ee1d0988df036e0a3e3f8268c98af_0(a_data, out a_return_data);
    }
    public virtual void removeAllClientAccCache_0(byte[] a_data, out byte[] a_return_data) {
        // Takes a_data like all the others even though no single entry is named. The array is
        // still forwarded as given; the proxy neither drops nor replaces it.
        service.removeAllClientAccCache_0(a_data, out a_return_data);
    }
    public virtual void ad413a5386bd5b53674e4a9639b9824b2_1(byte[] a_data, out byte[] a_return_data) {
        service.ad413a5386bd5b53674e4a9639b9824b2_1(a_data, out a_return_data);
    }
    public virtual void removeClientAccCache_1(byte[] a_data, out byte[] a_return_data) {
        // Forwards a removal for client accounts. The all-entries remove above is a different
        // target method, so calling one never triggers the other here.
        service.removeClientAccCache_1(a_data, out a_return_data);
    }
    public virtual void a9e2c2fb911ce376171cbe4f0f6c1d4dc_1(byte[] a_data, out byte[] a_return_data) {
        service.a9e2c2fb911ce376171cbe4f0f6c1d4dc_1(a_data, out a_return_data);
    }
    public virtual void findCaccCovered_1(byte[] a_data, out byte[] a_return_data) {
        service.findCaccCovered_1(a_data, out a_return_data);
    }
    public virtual void af89eb74ac0093f3e310af5022e0da811_1(byte[] a_data, out byte[] a_return_data) {
        service.af89eb74ac0093f3e310af5022e0da811_1(a_data, out a_return_data);
    }
    public virtual void findUserCache_1(byte[] a_data, out byte[] a_return_data) {
        // User lookups go to the target like the rest. No user context is added by this class, so
        // anything identifying the user must already be in a_data.
        service.findUserCache_1(a_data, out a_return_data);
    }
    public virtual void a99a15eab44c24ba5b0b08f473c6af071_1(byte[] a_data, out byte[] a_return_data) {
        service.a99a15eab44c24ba5b0b08f473c6af071_1(a_data, out a_return_data);
    }
    public virtual void getUserLimits_1(byte[] a_data, out byte[] a_return_data) {
        service.getUserLimits_1(a_data, out a_return_data);
    }
    public virtual void ace1b41ca199bce4f9d85b9e9030ab69a_1(byte[] a_data, out byte[] a_return_data) {
        service.ace1b41ca199bce4f9d85b9e9030ab69a_1(a_data, out a_return_data);
    }
    public virtual void removeUserCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeUserCache_1(a_data, out a_return_data);
    }
    public virtual void a43381e642a78c1839b69c9703a4e654f_2(byte[] a_data, out byte[] a_return_data) {
        service.a43381e642a78c1839b69c9703a4e654f_2(a_data, out a_return_data);
    }
    public virtual void checkUserManagedCacc_2(byte[] a_data, out byte[] a_return_data) {
        // A check result comes back in a_return_data like any lookup. Nothing here turns a
        // negative answer into an exception or the reverse.
        service.checkUserManagedCacc_2(a_data, out a_return_data);
    }
    public virtual void afe82b8c3e1a6e98248488a68dfc0d527_2(byte[] a_data, out byte[] a_return_data) {
        service.afe82b8c3e1a6e98248488a68dfc0d527_2(a_data, out a_return_data);
    }
    public virtual void getUserCache_2(byte[] a_data, out byte[] a_return_data) {
        service.getUserCache_2(a_data, out a_return_data);
    }
    public virtual void ab300da46af02e4fbe2f2a35a35e3beab_1(byte[] a_data, out byte[] a_return_data) {
        service.ab300da46af02e4fbe2f2a35a35e3beab_1(a_data, out a_return_data);
    }
    public virtual void findProductInfoById_1(byte[] a_data, out byte[] a_return_data) {
        // The by-id and by-code product forms carry different suffixes, _1 and _2, but identical
        // signatures here, so the proxy treats them the same apart from the target name.
        service.findProductInfoById_1(a_data, out a_return_data);
    }
    public virtual void a793d41773f2e9c63a50593639be05324_2(byte[] a_data, out byte[] a_return_data) {
        service.a793d41773f2e9c63a50593639be05324_2(a_data, out a_return_data);
    }
    public virtual void findProductInfoByCode_2(byte[] a_data, out byte[] a_return_data) {
        service.findProductInfoByCode_2(a_data, out a_return_data);
    }
    public virtual void aa72a54f8c420a1e1eaade0847af085a8_1(byte[] a_data, out byte[] a_return_data) {
        service.aa72a54f8c420a1e1eaade0847af085a8_1(a_data, out a_return_data);
    }
    public virtual void getProductLimits_1(byte[] a_data, out byte[] a_return_data) {
        // Product limits are fetched through the target on every call. Each call is independent,
        // and nothing read here is kept for the next request.
        service.getProductLimits_1(a_data, out a_return_data);
    }
    public virtual void a973004f88379fecb2b048ca508d1321e_1(byte[] a_data, out byte[] a_return_data) {
        service.a973004f88379fecb2b048ca508d1321e_1(a_data, out a_return_data);
    }
    public virtual void removeProductInfoCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeProductInfoCache_1(a_data, out a_return_data);
    }
    public virtual void a64b4fe54932d7fe4aee05973f99a4d0b_1(byte[] a_data, out byte[] a_return_data) {
        service.a64b4fe54932d7fe4aee05973f99a4d0b_1(a_data, out a_return_data);
    }
    public virtual void findAccType_1(byte[] a_data, out byte[] a_return_data) {
        // Account-type find, get, limits and remove forward to four separate target methods. The
        // proxy holds nothing that links them.
        service.findAccType_1(a_data, out a_return_data);
    }
    public virtual void a1709b1bf5f3013858a669294f483a752_1(byte[] a_data, out byte[] a_return_data) {
        service.a1709b1bf5f3013858a669294f483a752_1(a_data, out a_return_data);
    }
    public virtual void getAccType_1(byte[] a_data, out byte[] a_return_data) {
        service.getAccType_1(a_data, out a_return_data);
    }
    public virtual void a975ac70dac92158d8bfa1ad0112c0d4b_1(byte[] a_data, out byte[] a_return_data) {
        service.a975ac70dac92158d8bfa1ad0112c0d4b_1(a_data, out a_return_data);
    }
    public virtual void getAccTypeLimits_1(byte[] a_data, out byte[] a_return_data) {
        service.getAccTypeLimits_1(a_data, out a_return_data);
    }
    public virtual void a83cc99445678c897f0149ef54d5529fd_1(byte[] a_data, out byte[] a_return_data) {
        service.a83cc99445678c897f0149ef54d5529fd_1(a_data, out a_return_data);
    }
    public virtual void removeAccTypeCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeAccTypeCache_1(a_data, out a_return_data);
    }
    public virtual void a6c7380bf62ec3393d42bcb9cf1208e3d_1(byte[] a_data, out byte[] a_return_data) {
        service.a6c7380bf62ec3393d42bcb9cf1208e3d_1(a_data, out a_return_data);
    }
    public virtual void findAECache_1(byte[] a_data, out byte[] a_return_data) {
        service.findAECache_1(a_data, out a_return_data);
    }
    public virtual void a42e4e8d76029858bd1b7b8533d062a3f_1(byte[] a_data, out byte[] a_return_data) {
        service.a42e4e8d76029858bd1b7b8533d062a3f_1(a_data, out a_return_data);
    }
    public virtual void removeAECache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeAECache_1(a_data, out a_return_data);
    }
    public virtual void a8e3db8d5038e8d928d8c94fcf159cf71_1(byte[] a_data, out byte[] a_return_data) {
        service.a8e3db8d5038e8d928d8c94fcf159cf71_1(a_data, out a_return_data);
    }
    public virtual void findExchange_1(byte[] a_data, out byte[] a_return_data) {
        // Each exchange lookup and each matching remove further down is routed on its own.
        // Clearing channel info, for example, goes through only removeExchangeChannelInfoCache_2
        // and touches no other forward here.
        service.findExchange_1(a_data, out a_return_data);
    }
    public virtual void afd8b33c99ee819b57590fe71dce56dcf_1(byte[] a_data, out byte[] a_return_data) {
        service.afd8b33c99ee819b57590fe71dce56dcf_1(a_data, out a_return_data);
    }
    public virtual void getExchange_1(byte[] a_data, out byte[] a_return_data) {
        service.getExchange_1(a_data, out a_return_data);
    }
    public virtual void a18ce33127063745744ee0a5ce92223ac_2(byte[] a_data, out byte[] a_return_data) {
        service.a18ce33127063745744ee0a5ce92223ac_2(a_data, out a_return_data);
    }
    public virtual void getExchangeChannelInfo_2(byte[] a_data, out byte[] a_return_data) {
        service.getExchangeChannelInfo_2(a_data, out a_return_data);
    }
    public virtual void a08990b6c88473723c6d688244f65a6dd_2(byte[] a_data, out byte[] a_return_data) {
        service.a08990b6c88473723c6d688244f65a6dd_2(a_data, out a_return_data);
    }
    public virtual void getExchangeOrderType_2(byte[] a_data, out byte[] a_return_data) {
        service.getExchangeOrderType_2(a_data, out a_return_data);
    }
    public virtual void a2ce9ac500dc7095d120354877bb9c938_1(byte[] a_data, out byte[] a_return_data) {
        service.a2ce9ac500dc7095d120354877bb9c938_1(a_data, out a_return_data);
    }
    public virtual void getExchangeCharges_1(byte[] a_data, out byte[] a_return_data) {
        service.getExchangeCharges_1(a_data, out a_return_data);
    }
    public virtual void ac313b0b8b98555f492d8b97b96d55774_3(byte[] a_data, out byte[] a_return_data) {
        service.ac313b0b8b98555f492d8b97b96d55774_3(a_data, out a_return_data);
    }
    public virtual void getExchangeNextTradeDate_3(byte[] a_data, out byte[] a_return_data) {
        // Dates, like all other values, cross this layer only as bytes. The proxy does no parsing,
        // calendar logic or time-zone handling.
        service.getExchangeNextTradeDate_3(a_data, out a_return_data);
    }
    public virtual void a08db088122c9fc04070e3cc25acd3744_1(byte[] a_data, out byte[] a_return_data) {
        service.a08db088122c9fc04070e3cc25acd3744_1(a_data, out a_return_data);
    }
    public virtual void removeExchangeCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeExchangeCache_1(a_data, out a_return_data);
    }
    public virtual void a1b13535403e1cf2615a559ed08c27dc7_2(byte[] a_data, out byte[] a_return_data) {
        service.a1b13535403e1cf2615a559ed08c27dc7_2(a_data, out a_return_data);
    }
    public virtual void removeExchangeChannelInfoCache_2(byte[] a_data, out byte[] a_return_data) {
        service.removeExchangeChannelInfoCache_2(a_data, out a_return_data);
    }
    public virtual void a543a904993f9e67fba8ab3915a5aefee_2(byte[] a_data, out byte[] a_return_data) {
        service.a543a904993f9e67fba8ab3915a5aefee_2(a_data, out a_return_data);
    }
    public virtual void removeExchangeOrderTypeCache_2(byte[] a_data, out byte[] a_return_data) {
        service.removeExchangeOrderTypeCache_2(a_data, out a_return_data);
    }
    public virtual void a9dac438170a1399a3d1068fa5aeab3e3_1(byte[] a_data, out byte[] a_return_data) {
        service.a9dac438170a1399a3d1068fa5aeab3e3_1(a_data, out a_return_data);
    }
    public virtual void removeExchangeChargesCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeExchangeChargesCache_1(a_data, out a_return_data);
    }
    public virtual void ab414b3fbb94d2e1c4efb99d87de132c5_2(byte[] a_data, out byte[] a_return_data) {
        service.ab414b3fbb94d2e1c4efb99d87de132c5_2(a_data, out a_return_data);
    }
    public virtual void findProductGroup_2(byte[] a_data, out byte[] a_return_data) {
        // Product-group find and remove, and the order-limit pair below, are four independent
        // forwards. Clearing the group does not clear its order limits from here.
        service.findProductGroup_2(a_data, out a_return_data);
    }
    public virtual void ae350ae968744aca753e5698c7aabad1c_2(byte[] a_data, out byte[] a_return_data) {
        service.ae350ae968744aca753e5698c7aabad1c_2(a_data, out a_return_data);
    }
    public virtual void removeProductGroupCache_2(byte[] a_data, out byte[] a_return_data) {
        service.removeProductGroupCache_2(a_data, out a_return_data);
    }
    public virtual void a6270f9fb7f36ec3e03333e4659dab47d_2(byte[] a_data, out byte[] a_return_data) {
        service.a6270f9fb7f36ec3e03333e4659dab47d_2(a_data, out a_return_data);
    }
    public virtual void findProductGroupOrderLimit_2(byte[] a_data, out byte[] a_return_data) {
        service.findProductGroupOrderLimit_2(a_data, out a_return_data);
    }
    public virtual void a85dc2eab1e534a09588389aea4675a5c_2(byte[] a_data, out byte[] a_return_data) {
        service.a85dc2eab1e534a09588389aea4675a5c_2(a_data, out a_return_data);
    }
    public virtual void removeProductGroupOrderLimitCache_2(byte[] a_data, out byte[] a_return_data) {
        service.removeProductGroupOrderLimitCache_2(a_data, out a_return_data);
    }
    public virtual void a0d2f85e923a2dea1d538097aab1fbf27_1(byte[] a_data, out byte[] a_return_data) {
        service.a0d2f85e923a2dea1d538097aab1fbf27_1(a_data, out a_return_data);
    }
    public virtual void getUserShortcut_1(byte[] a_data, out byte[] a_return_data) {
        // Shortcut requests pass through unchanged. The proxy has no notion of the current user,
        // so the target must work out the user from a_data or its own state.
        service.getUserShortcut_1(a_data, out a_return_data);
    }
    public virtual void ad5ff261f5e97af7bcfcbee52d1b5b956_1(byte[] a_data, out byte[] a_return_data) {
        service.ad5ff261f5e97af7bcfcbee52d1b5b956_1(a_data, out a_return_data);
    }
    public virtual void removeUserShortcutCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeUserShortcutCache_1(a_data, out a_return_data);
    }
    public virtual void ab4fad26411856dd953e0f76643e9ab6f_1(byte[] a_data, out byte[] a_return_data) {
        service.ab4fad26411856dd953e0f76643e9ab6f_1(a_data, out a_return_data);
    }
    public virtual void findCcy_1(byte[] a_data, out byte[] a_return_data) {
        // Currency find, get and remove follow the same one-call pattern. A currency code or id
        // must be inside a_data, since there is no other input.
        service.findCcy_1(a_data, out a_return_data);
    }
    public virtual void af1804f19e92df76796d7589f23369e07_1(byte[] a_data, out byte[] a_return_data) {
        service.af1804f19e92df76796d7589f23369e07_1(a_data, out a_return_data);
    }
    public virtual void getCcy_1(byte[] a_data, out byte[] a_return_data) {
        service.getCcy_1(a_data, out a_return_data);
    }
    public virtual void a4c01c4172dfa15486bb7992eeef53fde_1(byte[] a_data, out byte[] a_return_data) {
        service.a4c01c4172dfa15486bb7992eeef53fde_1(a_data, out a_return_data);
    }
    public virtual void removeCcyCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeCcyCache_1(a_data, out a_return_data);
    }
    public virtual void acea9cd5c259b12aefd4ce960dad9c13e_1(byte[] a_data, out byte[] a_return_data) {
        service.acea9cd5c259b12aefd4ce960dad9c13e_1(a_data, out a_return_data);
    }
    public virtual void removeSiteCache_1(byte[] a_data, out byte[] a_return_data) {
        // No site lookup is forwarded by this class; this remove is the only site operation it
        // exposes.
        service.removeSiteCache_1(a_data, out a_return_data);
    }
    public virtual void aea6a47822003d040e6c1822b6c4cc153_1(byte[] a_data, out byte[] a_return_data) {
        service.aea6a47822003d040e6c1822b6c4cc153_1(a_data, out a_return_data);
    }
    public virtual void removeDefaultLimitCache_1(byte[] a_data, out byte[] a_return_data) {
        // There are two separate default-limit removes. Clearing one here does not trigger the
        // other, because each method makes exactly one forward.
        service.removeDefaultLimitCache_1(a_data, out a_return_data);
    }
    public virtual void a15d630bb37eabffc0f90749791b65365_1(byte[] a_data, out byte[] a_return_data) {
        service.a15d630bb37eabffc0f90749791b65365_1(a_data, out a_return_data);
    }
    public virtual void removeDefaultLimitParamCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeDefaultLimitParamCache_1(a_data, out a_return_data);
    }
    public virtual void a8232b0a2bb18cd4348c77f5803acf3bb_0(byte[] a_data, out byte[] a_return_data) {
        service.a8232b0a2bb18cd4348c77f5803acf3bb_0(a_data, out a_return_data);
    }
    public virtual void removeLinkedProductCache_0(byte[] a_data, out byte[] a_return_data) {
        service.removeLinkedProductCache_0(a_data, out a_return_data);
    }
    public virtual void a687a5a5653710682865802e2b45e5e37_1(byte[] a_data, out byte[] a_return_data) {
        service.a687a5a5653710682865802e2b45e5e37_1(a_data, out a_return_data);
    }
    public virtual void removeSystemCache_1(byte[] a_data, out byte[] a_return_data) {
        // The system-wide remove is still a single forward. This class does not fan it out to the
        // other remove methods.
        service.removeSystemCache_1(a_data, out a_return_data);
    }
    public virtual void a6182cbdefe31737db26613d851c06687_0(byte[] a_data, out byte[] a_return_data) {
        service.a6182cbdefe31737db26613d851c06687_0(a_data, out a_return_data);
    }
    public virtual void getClientSetting_0(byte[] a_data, out byte[] a_return_data) {
        service.getClientSetting_0(a_data, out a_return_data);
    }
    public virtual void af109031198464083ac85d15dc2af253b_0(byte[] a_data, out byte[] a_return_data) {
        service.af109031198464083ac85d15dc2af253b_0(a_data, out a_return_data);
    }
    public virtual void preloadStationCache_0(byte[] a_data, out byte[] a_return_data) {
        // This forward blocks until the target call returns, so a slow preload holds up the
        // caller. The proxy adds no threading or timeout of its own.
        service.preloadStationCache_0(a_data, out a_return_data);
    }
    public virtual void a9fa26b294744109ece450097907f961c_1(byte[] a_data, out byte[] a_return_data) {
        service.a9fa26b294744109ece450097907f961c_1(a_data, out a_return_data);
    }
    public virtual void getCodeTable_1(byte[] a_data, out byte[] a_return_data) {
        // Code tables are opaque here. The table requested and the rows returned are both encoded
        // in the byte arrays.
        service.getCodeTable_1(a_data, out a_return_data);
    }
    public virtual void a58eefaa25977e9998300e6958e8a99c4_1(byte[] a_data, out byte[] a_return_data) {
        service.a58eefaa25977e9998300e6958e8a99c4_1(a_data, out a_return_data);
    }
    public virtual void removeCodeTableCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeCodeTableCache_1(a_data, out a_return_data);
    }
    public virtual void ab0ffdc680db48c61a06bb1bf39720d94_1(byte[] a_data, out byte[] a_return_data) {
        service.ab0ffdc680db48c61a06bb1bf39720d94_1(a_data, out a_return_data);
    }
    public virtual void getMarginScaling_1(byte[] a_data, out byte[] a_return_data) {
        service.getMarginScaling_1(a_data, out a_return_data);
    }
    public virtual void a25ebd6cec0b44aa285397ff09babde1b_1(byte[] a_data, out byte[] a_return_data) {
        service.a25ebd6cec0b44aa285397ff09babde1b_1(a_data, out a_return_data);
    }
    public virtual void removeMarginScaling_1(byte[] a_data, out byte[] a_return_data) {
        service.removeMarginScaling_1(a_data, out a_return_data);
    }
    public virtual void aed6e5e12cbf595c413b4cf50529ffe15_0(byte[] a_data, out byte[] a_return_data) {
        service.aed6e5e12cbf595c413b4cf50529ffe15_0(a_data, out a_return_data);
    }
    public virtual void getConnectivityStatus_0(byte[] a_data, out byte[] a_return_data) {
        // A status request goes to the target like any other forward. While the target field is
        // null it therefore throws instead of reporting a status.
        service.getConnectivityStatus_0(a_data, out a_return_data);
    }
    public virtual void a0cbcdf648d84e006d7fa78bb301f562a_0(byte[] a_data, out byte[] a_return_data) {
        service.a0cbcdf648d84e006d7fa78bb301f562a_0(a_data, out a_return_data);
    }
    public virtual void getCompanyLimits_0(byte[] a_data, out byte[] a_return_data) {
        // Uses _0 like other forwards, but still takes and forwards a_data; the proxy never calls
        // a target without an input array.
        service.getCompanyLimits_0(a_data, out a_return_data);
    }
    public virtual void af245ea222bc6fb4229e8552e39ad8ed3_1(byte[] a_data, out byte[] a_return_data) {
        service.af245ea222bc6fb4229e8552e39ad8ed3_1(a_data, out a_return_data);
    }
    public virtual void getClientGroupLimits_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientGroupLimits_1(a_data, out a_return_data);
    }
    public virtual void ac7d05ef63ba0538c8434ef0514f80e04_1(byte[] a_data, out byte[] a_return_data) {
        service.ac7d05ef63ba0538c8434ef0514f80e04_1(a_data, out a_return_data);
    }
    public virtual void removeClientGroupCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeClientGroupCache_1(a_data, out a_return_data);
    }
    public virtual void aed11c0b02212cbb79febaf03b28ae7da_7(byte[] a_data, out byte[] a_return_data) {
        service.aed11c0b02212cbb79febaf03b28ae7da_7(a_data, out a_return_data);
    }
    public virtual void isTradingAllowed_7(byte[] a_data, out byte[] a_return_data) {
        // The larger suffixes on the trading checks change nothing here. Whatever inputs a check
        // needs must already be packed into the single a_data array.
        service.isTradingAllowed_7(a_data, out a_return_data);
    }
    public virtual void a79165ed92553a41a0bfa06040d9fa810_7(byte[] a_data, out byte[] a_return_data) {
        service.a79165ed92553a41a0bfa06040d9fa810_7(a_data, out a_return_data);
    }
    public virtual void checkTradingAllowed_7(byte[] a_data, out byte[] a_return_data) {
        service.checkTradingAllowed_7(a_data, out a_return_data);
    }
    public virtual void aabf228f79e0080d6ea32a5bce52d6e50_10(byte[] a_data, out byte[] a_return_data) {
        service.aabf228f79e0080d6ea32a5bce52d6e50_10(a_data, out a_return_data);
    }
    public virtual void checkTradingAllowedWithOSLimit_10(byte[] a_data, out byte[] a_return_data) {
        // The highest-suffixed forward in the class, _10, is still a plain one-line pass-through
        // with no extra validation.
        service.checkTradingAllowedWithOSLimit_10(a_data, out a_return_data);
    }
    public virtual void a888a0d5b2c6bd2192a3a6d2634437e4b_1(byte[] a_data, out byte[] a_return_data) {
        service.a888a0d5b2c6bd2192a3a6d2634437e4b_1(a_data, out a_return_data);
    }
    public virtual void getTradingGroupDetails_1(byte[] a_data, out byte[] a_return_data) {
        service.getTradingGroupDetails_1(a_data, out a_return_data);
    }
    public virtual void a66db4bf107f09a248c918a0a8180fc3b_1(byte[] a_data, out byte[] a_return_data) {
        service.a66db4bf107f09a248c918a0a8180fc3b_1(a_data, out a_return_data);
    }
    public virtual void removeTradingGroupDetailsCache_1(byte[] a_data, out byte[] a_return_data) {
        service.removeTradingGroupDetailsCache_1(a_data, out a_return_data);
    }
    public virtual void a1b79b1d99d672e228ba4abea2ad24b50_1(byte[] a_data, out byte[] a_return_data) {
        service.a1b79b1d99d672e228ba4abea2ad24b50_1(a_data, out a_return_data);
    }
    public virtual void findClientGroup_1(byte[] a_data, out byte[] a_return_data) {
        service.findClientGroup_1(a_data, out a_return_data);
    }
    public virtual void a219aad30a10bd08f9f898b92022c76c3_1(byte[] a_data, out byte[] a_return_data) {
        service.a219aad30a10bd08f9f898b92022c76c3_1(a_data, out a_return_data);
    }
    public virtual void getClientGroup_1(byte[] a_data, out byte[] a_return_data) {
        service.getClientGroup_1(a_data, out a_return_data);
    }
    public virtual void a44d08ab1568d8b64f92c2812bc872c97_1(byte[] a_data, out byte[] a_return_data) {
        service.a44d08ab1568d8b64f92c2812bc872c97_1(a_data, out a_return_data);
    }
    public virtual void removeClientGroup_1(byte[] a_data, out byte[] a_return_data) {
        // This is separate from removeClientGroupCache_1 above. The two names forward to different
        // target methods, and this class relates them in no way.
        service.removeClientGroup_1(a_data, out a_return_data);
    }
    public virtual void af56c5fec5eff912a8b89dca1b2d6c031_2(byte[] a_data, out byte[] a_return_data) {
        service.af56c5fec5eff912a8b89dca1b2d6c031_2(a_data, out a_return_data);
    }
    public virtual void getGroup_2(byte[] a_data, out byte[] a_return_data) {
        // Group get and remove share the _2 suffix with their hex-named partners. As with every
        // pair, the two sides are routed separately and share no state.
        service.getGroup_2(a_data, out a_return_data);
    }
    public virtual void a0acf2e3642031cf756197fcf88945621_2(byte[] a_data, out byte[] a_return_data) {
        service.a0acf2e3642031cf756197fcf88945621_2(a_data, out a_return_data);
    }
    public virtual void removeGroup_2(byte[] a_data, out byte[] a_return_data) {
        service.removeGroup_2(a_data, out a_return_data);
    }
    public virtual void a35075f523e40e8a8410716fb8e38bc1f_0(byte[] a_data, out byte[] a_return_data) {
        service.a35075f523e40e8a8410716fb8e38bc1f_0(a_data, out a_return_data);
    }
    public virtual void getCaccTradeAllocationAction_0(byte[] a_data, out byte[] a_return_data) {
        // Last forward in the class. It mirrors the removeCaccTradeAllocationAction_0 forward at
        // the top, and like every other get, it depends on setSecureServiceImpl having assigned
        // the target first.
        service.getCaccTradeAllocationAction_0(a_data, out a_return_data);
    }
}

}
