// Stand-in for the U8 channel SDK (sign-in and billing): no channel service is to be had here.
// A login answers "not signed in", and a payment is never made: nothing is paid, so no success is ever reported.
// Only a test's own call may change that, through the public delegates.

public class U8LoginResult
{
    public bool isSuc;
    public bool isSwitchAccount;
    public string userID;
    public string sdkUserID;
    public string token;
}

public class U8PayParams
{
    public string productId;
    public string productName;
    public string productDesc;
    public int price;
    public int buyNum;
    public int coinNum;
    public string serverId;
    public string serverName;
    public string roleId;
    public string roleName;
    public int roleLevel;
    public string vip;
    public string orderID;
    public string extension;
}

public class U8SDKCallback
{
    static U8SDKCallback instance;

    public static U8SDKCallback InitCallback()
    {
        return instance ?? (instance = new U8SDKCallback());
    }
}

public class U8SDKInterface
{
    public delegate void LoginSucHandler(U8LoginResult result);
    public delegate void LogoutHandler();

    static readonly U8SDKInterface instance = new U8SDKInterface();
    public static U8SDKInterface Instance { get { return instance; } }

    public LoginSucHandler OnLoginSuc;
    public LogoutHandler OnLogout;

    public void Login()
    {
        if (OnLoginSuc != null)
            OnLoginSuc(new U8LoginResult { isSuc = false });
    }

    public void Pay(U8PayParams data)
    {
    }

    public bool IsSupportAccountCenter()
    {
        return false;
    }

    public bool ShowAccountCenter()
    {
        return false;
    }
}
