using BaseUtils;
using BaseUtils.RestHelpers;

namespace RalvoLio.Models.Login;

/// <summary>
/// Logs a user in at the login service (setting LoginUrl) and holds the token it issues. A login
/// may ask for a second factor first: GetSecurityToken then answers MultiFactor and keeps the
/// half-way token, whose JWT TwoFactorAuthentication sends with the code the user received.
/// </summary>
public class LoginService : BaseService
{
    private const string LoginApi = "api/login";
    private const string TwoFactorApi = "api/login/twofactor";
    private const string ServersApi = "api/login/servers";
    private const string IpValidationApi = "api/login/ipvalidation";

    private readonly string _user;
    private readonly string _password;
    private readonly string _appName;
    private readonly string _appVersion;
    private readonly string _deviceId;
    private readonly bool _useLoadBalancer;
    private readonly Action<Exception>? _logException;
    private Func<DateTime?>? _getServerTime;

    public LoginService(string user, string password, string appName, string appVersion, string deviceId, bool useLoadBalancer, Action<Exception>? logException)
    {
        _user = user;
        _password = password;
        _appName = appName;
        _appVersion = appVersion;
        _deviceId = deviceId;
        _useLoadBalancer = useLoadBalancer;
        _logException = logException;
    }

    /// <summary>
    /// The issued token: set after a Success (activated, so it refreshes itself) or a MultiFactor
    /// answer (not activated); null before.
    /// </summary>
    public DalmeTixToken? SecurityToken { get; private set; }

    /// <summary>
    /// getServerTime is handed to each issued token, which judges its expiry by the server clock.
    /// </summary>
    public void Initialize(Func<DateTime?> getServerTime)
    {
        _getServerTime = getServerTime;
    }

    public Task<LoginStatusInfo> GetSecurityToken()
    {
        var body = new LoginRequest
        {
            Login = _user,
            Password = _password,
            AppName = _appName,
            AppVersion = _appVersion,
            DeviceId = _deviceId,
            UseLoadBalancer = _useLoadBalancer,
        };
        return Send(LoginApi, body, null);
    }

    /// <summary>
    /// Only after a MultiFactor answer: sends the code under the half-way token.
    /// </summary>
    public Task<LoginStatusInfo> TwoFactorAuthentication(string code, bool rememberDevice)
    {
        if (SecurityToken == null)
            return Task.FromResult(new LoginStatusInfo(LoginStatus.LoginFailed, "No login is waiting for a code"));

        var body = new TwoFactorRequest { Code = code, RememberDevice = rememberDevice, DeviceId = _deviceId };
        return Send(TwoFactorApi, body, SecurityToken.JWTToken);
    }

    /// <summary>
    /// After an IpValidation answer: sends the code the user was e-mailed for the new address; the
    /// answer is read as a login's.
    /// </summary>
    public Task<LoginStatusInfo> ValidateIp(string code)
    {
        var body = new IpValidationRequest { Login = _user, Code = code, DeviceId = _deviceId };
        return Send(IpValidationApi, body, null);
    }

    /// <summary>
    /// Asks the login service, under the issued token, for the data servers the user may take
    /// now (the load balancer's next choice first). Null without a token or when the call fails.
    /// </summary>
    public async Task<AvailableServers?> GetLoadBalancedServer()
    {
        if (SecurityToken == null)
            return null;

        try
        {
            var response = await RestHelper.GetAsync<AvailableServers>(new RestOptions(ApiUrls.LoginUrl), ServersApi, token: SecurityToken.JWTToken);
            return response.IsSuccessful ? response.Result : null;
        }
        catch (Exception ex)
        {
            _logException?.Invoke(ex);
            return null;
        }
    }

    private async Task<LoginStatusInfo> Send(string path, object body, string? token)
    {
        try
        {
            var response = await RestHelper.PostAsyncJson<LoginResponse>(new RestOptions(ApiUrls.LoginUrl), path, body, token: token);
            return Accept(response);
        }
        catch (Exception ex)
        {
            _logException?.Invoke(ex);
            return new LoginStatusInfo(LoginStatus.LoginFailed, ex.Message);
        }
    }

    /// <summary>
    /// A refused call fails with the service's message (else the HTTP status). An answer without a
    /// token fails too, whatever status it names; a MultiFactor answer keeps its token unactivated.
    /// </summary>
    private LoginStatusInfo Accept(IResponse<LoginResponse> response)
    {
        if (!response.IsSuccessful || response.Result == null)
        {
            var message = response.Error?.Message ?? response.Result?.Message ?? response.ErrorMessage ?? $"{(int)response.StatusCode} {response.StatusDescription}";
            return new LoginStatusInfo(LoginStatus.LoginFailed, message);
        }

        var answer = response.Result;
        if (string.IsNullOrEmpty(answer.JWTToken))
        {
            var status = answer.Status == LoginStatus.Success || answer.Status == LoginStatus.MultiFactor ? LoginStatus.LoginFailed : answer.Status;
            return new LoginStatusInfo(status, answer.Message ?? "No token was issued");
        }

        SecurityToken?.Dispose();
        SecurityToken = new DalmeTixToken(answer.JWTToken, answer.EncryptedJWTToken, answer.AvailableServers)
        {
            GetServerTime = _getServerTime,
        };

        if (answer.Status == LoginStatus.MultiFactor)
            return new LoginStatusInfo(LoginStatus.MultiFactor, answer.Message ?? string.Empty);

        SecurityToken.Activate();
        return new LoginStatusInfo(LoginStatus.Success, string.Empty);
    }

    private sealed class LoginRequest
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string DeviceId { get; set; }
        public bool UseLoadBalancer { get; set; }
    }

    private sealed class IpValidationRequest
    {
        public string Login { get; set; }
        public string Code { get; set; }
        public string DeviceId { get; set; }
    }

    private sealed class TwoFactorRequest
    {
        public string Code { get; set; }
        public bool RememberDevice { get; set; }
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// The login service's answer. A missing Status reads as Success when a token came with it.
    /// </summary>
    private sealed class LoginResponse
    {
        public LoginStatus Status { get; set; } = LoginStatus.Success;
        public string Message { get; set; }
        public string JWTToken { get; set; }
        public string EncryptedJWTToken { get; set; }
        public AvailableServers AvailableServers { get; set; }
    }
}
