// Stand-in for the ByteDance (LG) sign-in SDK's user record: no sign-in service here, only the
// values a signed-in user carries.
namespace ByteDance.Union
{
    public enum LGLoginType
    {
        Visitor,
        Phone,
    }

    public class LGUser
    {
        public string Token;
        public string OpenID;
        public LGLoginType LoginType;
        public string NickName;
        public string Avatar;
        public bool IsLogin;
        public string Mobile;
        public bool IsRealNameVerified;
        public bool IsAdult;
    }
}
