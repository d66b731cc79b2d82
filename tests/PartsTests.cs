/*
 * Exercises small game components one at a time: greying a button and undoing it, a renderer's
 * texture block, a copied login record, statistics adapters joining and leaving their manager,
 * store and floor event handlers, an IMGUI test button, and two screens opened through UIManager.
 * Most tests begin with Engine.Reset, while the store and screen tests start a game through
 * TestGame instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.UI;
using ByteDance.Union;
using DG.Tweening;
using GestureModel;
using LitFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    [Fact]
    public void SetGrayWithTextGreysAndRestoresMaterialsAndColours()
    {
        Engine.Reset();
        var root = new GameObject("Button");
        var image = root.AddComponent<Image>();
        var own = new Material(Shader.Find("UI/Own"));
        image.material = own;
        var label = new GameObject("Label");
        label.transform.SetParent(root.transform);
        var text = label.AddComponent<Text>();
        text.color = Color.red;
        var outline = label.AddComponent<Outline>();
        outline.effectColor = Color.blue;

        // Greying twice in a row must not overwrite the saved originals, since the restore below
        // still expects the own material, red text and blue outline.
        UGUITools.SetGrayWithText(root.transform, true);
        UGUITools.SetGrayWithText(root.transform, true);
        Assert.Equal("Unlit/Gray", image.material.shader.name);
        // The red text goes to a fixed 0.5 grey, while for the blue outline the red channel is
        // expected at 1/3 to three places.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), text.color);
        Assert.Equal(1f / 3f, outline.effectColor.r, 3);

        UGUITools.SetGrayWithText(root.transform, false);
        Assert.Same(own, image.material);
        Assert.Equal(Color.red, text.color);
        Assert.Equal(Color.blue, outline.effectColor);

        // A hidden label greyed with its button, shown, then restored; and a hidden button.
        label.SetActive(false);
        UGUITools.SetGrayWithText(root.transform, true);
        label.SetActive(true);
        UGUITools.SetGrayWithText(root.transform, false);
        Assert.Equal(Color.red, text.color);
        root.SetActive(false);
        var hidden = new GameObject("Hidden");
        hidden.transform.SetParent(root.transform);
        hidden.AddComponent<Image>();
        // The button's own object sits under an inactive root, yet its Image still gets the grey
        // shader.
        UGUITools.SetGrayWithText(hidden.transform, true);
        Assert.Equal("Unlit/Gray", hidden.GetComponent<Image>().material.shader.name);
    }

    [Fact]
    public void MainTextureSetsTheRenderersOwnBlock()
    {
        Engine.Reset();
        var face = new GameObject("Face");
        var renderer = face.AddComponent<MeshRenderer>();
        var control = face.AddComponent<ChangeCardImgeControl>();
        var sprite = Resources.Load<Sprite>("Sprites/Card/card_101_fw");

        // Setting MainTexture writes the sprite's texture into the renderer's property block under
        // _MainTex and enables a keyword of that name on the shared material.
        control.MainTexture = sprite;

        var block = new MaterialPropertyBlock();
        renderer.GetPropertyBlock(block);
        Assert.Same(sprite.texture, block.GetTexture("_MainTex"));
        Assert.True(renderer.sharedMaterial.IsKeywordEnabled("_MainTex"));
    }

    [Fact]
    public void LoginUserArgsCopiesTheUserAndPrintsEveryField()
    {
        var user = new LGUser { Token = "t1", OpenID = "o1", LoginType = LGLoginType.Phone, NickName = "n", Avatar = "a", IsLogin = true, Mobile = "138", IsRealNameVerified = true };
        var args = new LoginUserArgs(user);
        // Changing the source after construction must not show in the output, so the args hold
        // their own values. IsAdult was never set and prints as False.
        user.Token = "t2";
        Assert.Equal("Token = t1, OpenID = o1, LoginType = Phone, NickName = n, Avatar = a,IsLogin = True, "
            + "Mobile = 138, IsRealNameVerified = True, IsAdult = False", args.ToString());
    }

    [Fact]
    public void StatisticiansJoinAndLeaveTheManager()
    {
        Engine.Reset();
        var mng = StatisticManager.Instance;
        var field = typeof(StatisticManager).GetField("DOTEventHandler", BindingFlags.Instance | BindingFlags.NonPublic);
        // Reads the manager's private event field by reflection and counts its subscribers,
        // treating a null delegate as zero.
        Func<int> listeners = () => ((Delegate)field.GetValue(mng))?.GetInvocationList().Length ?? 0;

        // Constructing an adapter with the manager adds it to StatisticianList in creation order
        // and subscribes one handler.
        var ga = new AdapterSTGA(mng);
        var fb = new AdapterSTFacebook(mng);
        Assert.Equal(new BaseStatistician[] { ga, fb }, mng.StatisticianList);
        Assert.Equal(2, listeners());

        ga.Dispose();
        Assert.Equal(new BaseStatistician[] { fb }, mng.StatisticianList);
        Assert.Equal(1, listeners());
        // Dispose clears the adapter's manager reference, so a second Dispose throws
        // NullReferenceException instead of leaving twice.
        Assert.Null(ga.staticMng);
        Assert.Throws<NullReferenceException>(() => ga.Dispose());
    }

    [Fact]
    public void StoreResultAnimationEventSpawnsTheDrawnCardsEffect()
    {
        TestGame.Start();
        TestGame.Tap("Button_Store");
        UIManager.Instance.Show("Prefabs/UI/Canvas_StoreResult");
        TestGame.Tap("Button_Cover");
        var result = TestGame.Shown<UIStoreResult>();
        var drawn = result.RootAniTrans.Find("Image_ResultCard").GetComponent<Image>().sprite.name;
        // Finds the revealed card by matching its front image name to FWImg and takes the path of
        // its first effect.
        var sp = Configs.YangHuaConfigDict.Values.First(c => c.FWImg == drawn).Sp[0];
        var container = result.RootAniTrans.Find("Canvas_Sp/_Container_SP");
        Assert.Equal(0, container.childCount);

        // The animation event with index 0 spawns one object under the effect container.
        // StartsWith allows the spawned name to carry a suffix after the effect's file name.
        result.RootAniTrans.GetComponent<StoreResultAnimTrigger>().StartPlaySp(0);

        Assert.Equal(1, container.childCount);
        Assert.StartsWith(Path.GetFileName(sp), container.GetChild(0).name);
    }

    [Fact]
    public void FloorContactOfLayer6StopsTheCardsTweens()
    {
        Engine.Reset();
        var floor = new GameObject("Bg").AddComponent<CheckDownBg>();
        var card = new GameObject("Card");
        var control = card.AddComponent<BattleYangHuaControl>();
        control.m_Rigidbody = card.AddComponent<Rigidbody>();
        var face = new GameObject("Face");
        face.transform.SetParent(card.transform);
        card.transform.DOMove(new Vector3(10, 0, 0), 1f);
        TestGame.Frames(3);
        float x = card.transform.position.x;

        // RequireReceiver makes the send fail if CheckDownBg has no OnCollisionEnter. On the
        // default layer the contact is ignored and the tween keeps moving the card.
        floor.SendMessage("OnCollisionEnter", new Collision(face), SendMessageOptions.RequireReceiver);
        TestGame.Frames(3);
        Assert.True(card.transform.position.x > x);
        x = card.transform.position.x;

        // On layer 6 the same contact, made through the card's child, stops the move on the parent
        // card, so x stays put.
        face.layer = 6;
        floor.SendMessage("OnCollisionEnter", new Collision(face), SendMessageOptions.RequireReceiver);
        TestGame.Frames(3);
        Assert.Equal(x, card.transform.position.x);
    }

    [Fact]
    public void GuiTestButtonBroadcastsOutBorder()
    {
        Engine.Reset();
        new GameObject("GUITest").AddComponent<GUITest>();
        var got = new List<int>();
        MsgManager.Instance.Register(UIMsg.OutBorder, a => got.Add(a.Get<int>(0)));
        TestGame.Frames(1);
        Assert.Empty(got);
        // Nothing is sent on a frame without input. The queued press of UseSkill0 broadcasts
        // OutBorder with argument 0 within two frames.
        GUI.QueuePress("UseSkill0");
        TestGame.Frames(2);
        Assert.Equal(new[] { 0 }, got);
    }

    [Fact]
    public void MessageAndTestScreensOpenThroughUIManager()
    {
        TestGame.Start();
        UIManager.Instance.Show("Prefabs/UI/Canvas_Message");
        Assert.IsType<UIMessage>(TestGame.Top);
        // Return closes the message screen and leaves the main menu on top again.
        TestGame.Tap("Button_Return");
        Assert.Null(TestGame.Shown<UIMessage>());
        Assert.IsType<UIMainMenu>(TestGame.Top);

        UIManager.Instance.Show("Prefabs/UI/Canvas_Test");
        var test = Assert.IsType<UITest>(TestGame.Top);
        // Each of the three test images is expected to show the same sprite.
        Assert.All(new[] { "Image", "Image (1)", "Image (2)" },
            n => Assert.Equal("gameplay-icon_bu", test.RootAniTrans.Find(n).GetComponent<Image>().sprite.name));
    }
}
