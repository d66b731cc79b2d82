/*
 * Runs one store screen where the player flips up to 16 cards from the current theme, buys extra
 * tries and spends tips that mark an unopened card. The store model holds the state: tries left,
 * buy count, price, top cards and tips. The model calls back UpdateBuyInfo and CheckOver, which
 * are wired in OnAwake. When the tries reach zero, CheckOver either offers a purchase through the
 * shared Canvas_StoreAquire dialog or starts IRotateRestScene. IRotateRestScene flips every
 * remaining card, locks input while it runs, then closes the screen and shows the previous one.
 * FindMember must build the card array before OnAwake reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILRBaseModel.Singleton;
using LitFramework;
using LitFramework.InputSystem;
using Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models;
using Assets.Scripts.RuntimeScript.Config.Cfg;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.UI;
using LitTool = LitFramework.LitTool;

namespace Assets.Scripts.UI
{
	public class UIStoreMain : LitFramework.HotFix.BaseUI
	{
		#region 自动生成变量
#pragma warning disable 0414
#pragma warning restore 0414
		#endregion

		//------------------------------------------------------  
		//---------------------------文本字段----------------------- 
		private const string BUY_TIMES_LEFT = "还能撕<color=yellow>{0}</color>次"; //{0}是揭次数
		/// <summary>
		/// Takes the price as {0} and the number of added tries as {1}.
		/// </summary>
		private const string CONFIRM_BUY = "确定花费{0}毛再来{1}次?";
		private const string CONFIRM_EXIT = "当前有剩余抽卡次数，确定要离开吗？";
		private const string CONTIRM_LACKMONRY = "回去再找爸爸妈妈要点零花钱吧，叔叔等你";
		private const string TITLE_NUM = "第 {0} 版";

		/// <summary>
		/// {0} is the number of high-level triggers still left and {1} is the theme's total.
		/// </summary>
		private const string HIGH_LEVEL_REST = "高级卡剩余<color=yellow>{0}/{1}</color>";
		private const string CURRENT_PRICE = "X{0}毛/{1}次";
		//------------------------- 组件字段 ----------------------
		private CanvasGroup _groupTips;
		private RectTransform _canvasTips;
		private RectTransform _imageTips;

		private Image _imageThemeName;
		private ExComStoreCard _choosedCardUI = null;

		private Coroutine _flipCou;
		/// <summary>
		/// Both waits are cached and reused by IRotateRestScene: 1 s after the first flip, then 0.2
		/// s between each later flip.
		/// </summary>
		private WaitForSeconds _sleep = new WaitForSeconds(1f);
		private WaitForSeconds _sleep2 = new WaitForSeconds(0.2f);
		//---------------------重 写---------------------

		public override void OnAwake()
		{
			_canvasTips = UnityHelper.GetTheChildNodeComponetScripts<RectTransform>(RootTrans, "Canvas_Tips");
			_imageTips = UnityHelper.GetTheChildNodeComponetScripts<RectTransform>(RootTrans, "Image_Dialog");
			// The same Canvas_Tips node is fetched twice, once for position and once for its
			// alpha, so the tip animation can move and fade it together.
			_groupTips = UnityHelper.GetTheChildNodeComponetScripts<CanvasGroup>(RootTrans, "Canvas_Tips");
			_imageThemeName = UnityHelper.GetTheChildNodeComponetScripts<Image>(RootTrans, "Image_ThemeName");

			// Each card learns its slot position here, which needs every entry already built by
			// FindMember, or this loop hits null.
			for (int i = 0; i < exCom_StoreCardArray.Length; i++)
			{
				exCom_StoreCardArray[i].index = i;
			}
			// The model holds these delegates, so model-side changes to tries refresh this screen
			// and end the round without a direct reference to it.
			UIStoreModel.Instance.StoreMainHandler = UpdateBuyInfo;
			UIStoreModel.Instance.StoreMainCheckOverHandler = CheckOver;

		}
		
		public override void OnEnabled(bool replay)
		{
			// Listeners are added on each enable and removed on each disable, so repeated show and
			// hide cycles do not register the same handler twice.
			button_Return.onClick.AddListener(OnClickExit);
			button_ADTips.onClick.AddListener(OnClickGetTips);
		}

		public override void OnDisabled(bool freeze)
		{
			button_Return.onClick.RemoveAllListeners();
			button_ADTips.onClick.RemoveAllListeners();
		}

		public override void OnShow(params object[] args)
		{
			UpdateTitleInfo();
			UpdateBuyInfo();
			ResetCardsInfo();
			ResetTipsAnimation();

			UpdateADButtonStatus();
		}

		public override void OnClose()
		{
			_flipCou = null;
		}

		private void CheckOver()//单次卡牌管理器 结束
		{
			var theme = UIStoreModel.Instance.CurrentShowTheme();

			// Nothing happens while tries remain; the round only ends once the count drops to zero
			// or below.
			if (UIStoreModel.Instance.CurrentChooseTime <= 0)
			{
				// Once the theme's buy limit is reached, no offer is shown and the remaining cards
				// are revealed straight away.
				if (UIStoreModel.Instance.CurrentThemeBuyTimes >= theme.StoreThemeConfig.ChanceBuyTimes)
				{
					_flipCou = LitTool.LitTool.MonoBehaviour.StartCoroutine(IRotateRestScene());
				}
				else
				{

				
					UIStoreModel.Instance.SetCommonContentType(string.Format(CONFIRM_BUY, UIStoreModel.Instance.CurrentBuyPrice() ,theme.StoreThemeConfig.ChanceAddNum), UIStoreModel.CommonContentType.BuyConfirm,
						() => {


							// Gold is checked again at confirm time. On a shortage, the dialog is
							// closed and reopened with the lack-of-gold text and no callbacks, so
							// the player cannot retry from it.
							if (DataModel.Instance.Gold < UIStoreModel.Instance.CurrentBuyPrice()){
							
								UIManager.Instance.Close("Prefabs/UI/Canvas_StoreAquire");
							
							
								UIStoreModel.Instance.SetCommonContentType(CONTIRM_LACKMONRY, UIStoreModel.CommonContentType.LackGold,null,null);
								UIManager.Instance.Show("Prefabs/UI/Canvas_StoreAquire");
							
	
								return;
							}
							
							// After paying, both the tries text and the tip button are refreshed,
							// because new tries do not change which cards are open.
							UIStoreModel.Instance.AddTimes();
							UpdateBuyInfo();
							UpdateADButtonStatus();
						}, () => {
							
							// The second callback runs when the offer is declined and ends the
							// round by revealing every remaining card.
							_flipCou = LitTool.LitTool.MonoBehaviour.StartCoroutine(IRotateRestScene());
						});
					UIManager.Instance.Show("Prefabs/UI/Canvas_StoreAquire");

				}
			}
		}

		private void UpdateTitleInfo()
		{

			var theme = UIStoreModel.Instance.CurrentShowTheme();
			var cardlist = UIStoreModel.Instance.GetTop3Card();

			// GetTop3Card must return at least three entries: index 0 goes to the top image, 1 to
			// the left and 2 to the right.
			image_Left.sprite = RsLoadManager.Instance.Get<Sprite>(cardlist[1].YangHuaConfig.FWImg);
			image_Right.sprite = RsLoadManager.Instance.Get<Sprite>(cardlist[2].YangHuaConfig.FWImg);
			image_Top.sprite = RsLoadManager.Instance.Get<Sprite>(cardlist[0].YangHuaConfig.FWImg);

			// The theme index counts from zero, so index 0 shows as edition one, passed through
			// GetChineseNum.
			text_Ttile.text = string.Format(TITLE_NUM, DataModel.GetChineseNum(UIStoreModel.Instance.CurrentThemeIndex + 1));
			
			_imageThemeName.sprite = SpriteAtlasHelper.Instance.GetSprite(theme.StoreThemeConfig.TheTitle, "storeui");
			// The image is resized to the new title sprite, because title sprites differ in size.
			_imageThemeName.SetNativeSize();

		}

		private void UpdateBuyInfo()
		{
			var theme = UIStoreModel.Instance.CurrentShowTheme();
			text_Times.text = string.Format(BUY_TIMES_LEFT, UIStoreModel.Instance.CurrentChooseTime);

			// The counter only shows for themes with a threshold. For example, a threshold of 5
			// with 2 triggers so far shows "3/5".
			if (theme.StoreThemeConfig.TopThresholdTriggerTimes > 0)
			{
				text_Desc.enabled = true;
				text_Desc.text = string.Format(HIGH_LEVEL_REST, theme.StoreThemeConfig.TopThresholdTriggerTimes - UIStoreModel.Instance.TopLevelTriggerTime, theme.StoreThemeConfig.TopThresholdTriggerTimes);

			}
			else
			{
				text_Desc.enabled = false;
			}
		}

		private void ResetCardsInfo()
		{
			for (int i = 0; i < exCom_StoreCardArray.Length; i++)
			{
				exCom_StoreCardArray[i].ResetCard();
			}
		}

		private IEnumerator IRotateRestScene()
		{
			// Global input and both buttons stay off for the whole reveal, so no tip or exit can
			// change the cards mid-animation.
			InputControlManager.Instance.IsEnable = false;
			button_Return.enabled = false;
			button_ADTips.enabled = false;
			// Waits one frame before reading the top card and picking targets.
			yield return null;
			var topcard = UIStoreModel.Instance.GetCurrentTopCard();
			//翻最后一张牌带有高级卡
			var target = RandomHelper.RandomArray(exCom_StoreCardArray.Where(x => !x.opened && !x.tips).ToList());
			// With every closed card hinted there is no target, and the loop below reveals them all.
			target?.DoRotate(true, true, topcard);

			yield return _sleep;
			// Keeps flipping until every card is open, after the first flip above when it found a
			// card.
			while (exCom_StoreCardArray.Count(e => !e.opened) > 0)
			{
				target = RandomHelper.RandomArray(exCom_StoreCardArray.Where(x => !x.opened).ToList());
				// Each later card reveals the card its tip model points to, so a hinted card shows
				// what its hint promised.
				target.DoRotate(true, true, UIStoreModel.Instance.GetCard(target.TipsCardModel));
				yield return _sleep2;
			}
			// A short pause lets the last 0.2 s flip finish on screen before the screen closes and
			// shows the previous one.
			yield return new WaitForSeconds(0.5f);

			InputControlManager.Instance.IsEnable = true;
			button_Return.enabled = true;
			button_ADTips.enabled = true;

			UIManager.Instance.Close(AssetsName, displayToPrevious: true);
		}

		private void PlayTipsAnimation()
		{
			// The tip panel fades in from 0 over 0.4 s while rising to y 89, holds for 2 s, then
			// fades out over 0.4 s while dropping to y −200, for about 2.8 s in all.
			var sequence = DOTween.Sequence();
			sequence.Append(_groupTips.DOFade(1f, 0.4f).From(0f));
			sequence.Join(_canvasTips.DOAnchorPosY(89f, 0.4f));
			sequence.AppendInterval(2);
			sequence.Append(_groupTips.DOFade(0f, 0.4f));
			sequence.Join(_canvasTips.DOAnchorPosY(-200f, 0.4f));
			sequence.SetAutoKill();
			sequence.Play();
		}

		private void ResetTipsAnimation()
		{
			_groupTips.alpha = 0;
			// The reset position uses y −200, the same y the animation ends at, so each showing
			// starts from the hidden state.
			_canvasTips.anchoredPosition = new Vector3(110f, -200f);
		}


		private void GotATip()
		{
			// The tip content comes from the model. It is only applied if a closed, unhinted card
			// exists; otherwise no animation plays, but the button state is still refreshed.
			var theme = UIStoreModel.Instance.GetTipsChoose();
			var target = RandomHelper.RandomArray(exCom_StoreCardArray.Where(x => !x.opened && !x.tips).ToList());

			if (target != null)
			{
				PlayTipsAnimation();
				target.ShowTips(theme);
				_choosedCardUI = target;
			}

			UpdateADButtonStatus();

		}

		private void UpdateADButtonStatus()
		{
			// The tip button turns off when the model has no tip chances left or when every closed
			// card already carries a tip.
			var condition = UIStoreModel.Instance.TipsChangeLeft <= 0 || exCom_StoreCardArray.Where(x => !x.opened && !x.tips).Count() == 0;
			button_ADTips.SetEnable(!condition);
		}

		private void OnClickExit()
		{
			// Confirming the exit does not leave at once: it reveals the remaining cards first,
			// and the screen closes at the end of that coroutine.
			UIStoreModel.Instance.SetCommonContentType(CONFIRM_EXIT, UIStoreModel.CommonContentType.ExitComfirm, () => {
				_flipCou = LitTool.LitTool.MonoBehaviour.StartCoroutine(IRotateRestScene());
			});
			UIManager.Instance.Show("Prefabs/UI/Canvas_StoreAquire");
		}

		private void OnClickBuyTips()
		{
			var theme = UIStoreModel.Instance.CurrentShowTheme();
			// The confirm callback here adds tries and refreshes the tries text only.
			if (DataModel.Instance.Gold >= UIStoreModel.Instance.CurrentBuyPrice())
			{
				// Only the price is checked when the dialog opens; the confirm callback pays for the tries
				// without checking gold again.
				UIStoreModel.Instance.SetCommonContentType(string.Format(CONFIRM_BUY, UIStoreModel.Instance.CurrentBuyPrice(), theme.StoreThemeConfig.ChanceAddNum), UIStoreModel.CommonContentType.BuyConfirm,
					() => {
						UIStoreModel.Instance.AddTimes();
						UpdateBuyInfo();
					});
				UIManager.Instance.Show("Prefabs/UI/Canvas_StoreAquire");
			}
			else
			{
				UIStoreModel.Instance.SetCommonContentType(CONTIRM_LACKMONRY, UIStoreModel.CommonContentType.LackGold);
				UIManager.Instance.Show("Prefabs/UI/Canvas_StoreAquire");
			}
		}

		private void OnClickGetTips()
		{

			// This mirrors the button-state guard, so a click that arrives after the last chance
			// is used does nothing.
			if (UIStoreModel.Instance.TipsChangeLeft <= 0)
			{
				return;
			}
			GotATip();
		}

#pragma warning restore 0114

		//------------------------------------------------------  
		//-------------------可修改内容---------------------------  
		//-------------------------------------------------------  
		private void SetUIType()
		{
			//公共部分
			CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
			// The screen opens as a stacked pop-up that blocks clicks from passing through its
			// blank areas.
			CurrentUIType.uiShowMode = UIShowModeEnum.Stack;
			CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingBlank;
			Flag = UIFlag.Normal;
			//是否使用低帧更新
			UseLowFrame = false;
		}

		//注册方法 缺少实现的话游戏会报错
		public static int RegistSystem(string className)
		{
			// Links this prefab path to the given class name in the UI manager; the return value
			// is a constant 1.
			UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_StoreMain", className);
			return 1;
		}


		//------------------------------------------------------  
		//-------------------Find对象----------------------------  
		public override void FindMember()
		{
			//初始化 窗口层级和显示模式
			SetUIType();


			//main
			RectTransform image_DescBg_rect = RootAniTrans.Find("Image_DescBg") as RectTransform;
			image_DescBg = image_DescBg_rect.GetComponent<Image>();
			RectTransform image_Left_rect = RootAniTrans.Find("Image_Left") as RectTransform;
			image_Left = image_Left_rect.GetComponent<Image>();
			RectTransform image_Right_rect = RootAniTrans.Find("Image_Right") as RectTransform;
			image_Right = image_Right_rect.GetComponent<Image>();
			RectTransform image_Top_rect = RootAniTrans.Find("Image_Top") as RectTransform;
			image_Top = image_Top_rect.GetComponent<Image>();
			RectTransform button_Return_rect = RootAniTrans.Find("Button_Return") as RectTransform;
			button_Return = button_Return_rect.GetComponent<Button>();
			RectTransform button_ADTips_rect = RootAniTrans.Find("Button_ADTips") as RectTransform;
			button_ADTips = button_ADTips_rect.GetComponent<Button>();
			RectTransform loop_rect = RootAniTrans.Find("Loop Vertical Scroll Rect") as RectTransform;
			loop_ = loop_rect.GetComponent<LoopVerticalScrollRect>();
			RectTransform text_Ttile_rect = RootAniTrans.Find("Text_Ttile") as RectTransform;
			text_Ttile = text_Ttile_rect.GetComponent<Text>();
			RectTransform text_Times_rect = RootAniTrans.Find("Text_Times") as RectTransform;
			text_Times = text_Times_rect.GetComponent<Text>();
			RectTransform text_Desc_rect = RootAniTrans.Find("Text_Desc") as RectTransform;
			text_Desc = text_Desc_rect.GetComponent<Text>();
			RectTransform text_Tips_rect = RootAniTrans.Find("Text_Tip") as RectTransform;
			text_Tips = text_Tips_rect.GetComponent<Text>();

			//exCom_StoreCard
			RectTransform[] exCom_StoreCard_rects = new RectTransform[16];
			// The 16 cards are found by the names "ExCom_StoreCard (0)" to "(15)" under the scroll
			// content; a missing name gives a null transform that is still passed on.
			for (int i = 0; i < 16; i++)
			{
				exCom_StoreCard_rects[i] = RootAniTrans.Find("Loop Vertical Scroll Rect/Content/ExCom_StoreCard (" + i.ToString() + ")") as RectTransform;
			}
			for (int i = 0; i < 16; i++)
			{
				// Cards are wrapped in place in the preallocated array, so the loop count must
				// match the array size.
				this.exCom_StoreCardArray[i] = new ExComStoreCard(exCom_StoreCard_rects[i]);
			}
			 
		}

		//------------------------------------------------------  
		//-------------------Find对象----------------------------  




		//------------------------------------------------------  
		//-------------------组件申明----------------------------  
		private Image image_DescBg;
		private Image image_Left;
		private Image image_Right;
		private Image image_Top;
		private Button button_Return;
		private Button button_ADTips;
		private LoopVerticalScrollRect loop_;
		/// <summary>
		/// The size of 16 must equal both loop bounds in FindMember.
		/// </summary>
		private ExComStoreCard[] exCom_StoreCardArray = new ExComStoreCard[16];
		private Text text_Ttile;
		private Text text_Times;
		private Text text_Desc;
		private Text text_Tips;
		//------------------------------------------------------ 
		//-------------------组件申明----------------------------  




	}
}
