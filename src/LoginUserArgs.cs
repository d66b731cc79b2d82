/*
 * Carries an SDK LGUser login result as EventArgs: the constructor copies each user property into
 * a matching public field, and ToString joins every field into one line of name = value pairs.
 */
using ByteDance.Union;
using System;
using UnityEngine;

/// <summary>
/// 登陆请求数据
/// </summary>
public class LoginUserArgs : EventArgs
{
    /// <summary>
    /// Filled from the SDK user's Token, and printed as is by ToString.
    /// </summary>
    public string Token;
    /// <summary>
    /// SDK识别用户的唯一ID
    /// </summary>
    public string OpenID;
    // 登陆方式
    public LGLoginType LoginType;
    /// <summary>
    /// 昵称
    /// </summary>
    public string NickName;
    /// <summary>
    /// 头像url
    /// </summary>
    public string Avatar;

    /// <summary>
    /// 是否登录
    /// </summary>
    public bool IsLogin;

    /// <summary>
    /// 手机号
    /// </summary>
    public string Mobile;

    /// <summary>
    /// 是否实名
    /// </summary>
    public bool IsRealNameVerified;

    /// <summary>
    /// 是否成年
    /// </summary>
    public bool IsAdult;

    /// <summary>
    /// Every field is assigned here from the matching LGUser property of the same name, so the user
    /// must be available when this is built.
    /// </summary>
    public LoginUserArgs(LGUser user)
    {
        Token = user.Token;
        OpenID = user.OpenID;
        LoginType = user.LoginType;
        NickName = user.NickName;
        Avatar = user.Avatar;
        IsLogin = user.IsLogin;
        Mobile = user.Mobile;
        IsRealNameVerified = user.IsRealNameVerified;
        IsAdult = user.IsAdult;
    }

    public override string ToString()
    {
        // Output includes Token and Mobile verbatim, e.g. "Token = abc, OpenID = 42, ...".
        return $"Token = {Token}, OpenID = {OpenID}," +
            $" LoginType = {LoginType}," +
            $" NickName = {NickName}, Avatar = {Avatar}," +
            $"IsLogin = {IsLogin}, " +
            $"Mobile = {Mobile}, " +
            $"IsRealNameVerified = {IsRealNameVerified}, " +
            $"IsAdult = {IsAdult}";

    }

}
