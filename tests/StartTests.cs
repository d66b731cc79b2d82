/*
 * Checks that a fresh start puts the main menu on top, with the new account's values 10, 1000 and
 * 0 and the coin generator button hidden.
 */
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensTheMainMenuWithTheNewAccount()
    {
        TestGame.Start();
        var menu = TestGame.Shown<UIMainMenu>();
        Assert.NotNull(menu);
        Assert.Same(menu, TestGame.Top);
        Assert.Equal("10", TestGame.Text<UIMainMenu>("Canvas_TopLeftValues/Text_Value1"));
        Assert.Equal("1000", TestGame.Text<UIMainMenu>("Canvas_TopLeftValues/Text_Value2"));
        Assert.Equal("0", TestGame.Text<UIMainMenu>("Canvas_TopLeftValues/Text_Value3"));
        Assert.False(menu.RootAniTrans.Find("Canvas_TopLeftValues/Button_RestoreCoin").gameObject.activeSelf);
    }
}
