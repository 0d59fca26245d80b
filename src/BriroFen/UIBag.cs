/*
 * Bag window with Bagcount pages of item cells. InitWindowOnAwake sets the window IDs and finds
 * each page, the detail panel and the page buttons. It wires the first two buttons to show only
 * their own page. ShowWindow locks the window, fills empty cells with bagItem prefabs and plays
 * the slide-in tween, unlocking when it finishes. HideWindow plays the tween in reverse and then
 * deactivates the window. The detail panel sits in a static field so item cells can call
 * ShowItemDetail.
 */
using UnityEngine;

namespace BriroFen
{
	public class UIBag : UIBaseWindow, IWindowAnimation
	{
		public GameObject bagItem;
		private int Bagcount;
		private Transform[] trsBagItemsParent;
		/// <summary>
		/// Static so the static ShowItemDetail can reach it; it holds the panel of the most
		/// recently awakened bag window.
		/// </summary>
		private static Transform trsItemDetail;
		private GameObject gbAnimation;
		private GameObject[] btnGoToBag;
		private TweenPosition twPosition;

		public override void InitWindowOnAwake ()
		{
			windowID = WindowID.WindowID_Bag;
			preWindowID = WindowID.WindowID_MainMenu;
			base.InitWindowOnAwake ();
			InitWindowData ();
			// Must run before the arrays below are sized, since it sets Bagcount.
			Bagtest();

			trsBagItemsParent = new Transform[Bagcount];
			for (int i = 0; i < Bagcount; i++)
			{
				trsBagItemsParent [i] = gameObject.FindDeepChild ("Center/Sprite/Bag/Items_"+i);
			}
			trsItemDetail = gameObject.FindDeepChild ("Center/Sprite/item_detail");
			gbAnimation = gameObject.FindDeepChild ("Center/Sprite").gameObject;
			btnGoToBag = new GameObject[Bagcount];
			for (int i = 0;i < Bagcount;i++)
			{
				btnGoToBag[i] = gameObject.FindDeepChild ("Center/Sprite/bagcount/Grid/"+(i+1).ToString ()).gameObject;
				btnGoToBag[i].SetActive (true);
			}
			twPosition = gbAnimation.GetComponent<TweenPosition> ();
			// Only the first two buttons get handlers, matching Bagcount 2; each hides every page,
			// then shows its own.
			UIEventListener.Get (btnGoToBag [0]).onClick = (GameObject btnGo) => {
				for (int i = 0;i<Bagcount;i++){
				trsBagItemsParent [i].gameObject.SetActive (false);
				}
				trsBagItemsParent [0].gameObject.SetActive (true);
			};
			UIEventListener.Get (btnGoToBag [1]).onClick = (GameObject btnGo) => {
				for (int i = 0;i<Bagcount;i++){
					trsBagItemsParent [i].gameObject.SetActive (false);
				}
				trsBagItemsParent [1].gameObject.SetActive (true);
			};

		

		}
		public override void InitWindowData ()
		{
			base.InitWindowData ();
			// 设置窗体的类型
			windowData.showMode = UIWindowShowMode.HideOther;
			// 设置碰撞体类型
			windowData.colliderMode = UIWindowColliderMode.Normal;
		}


		private void FillBagItems (int bagcount)
		{
			// Runs on every ShowWindow; because filled cells are skipped, reopening adds no
			// duplicates.
			for (int j = 0; j < bagcount; j++) {
				int k = trsBagItemsParent [j].childCount;
				for (int i = 0; i < k; i++) {
					Transform trsCellItem = trsBagItemsParent [j].GetChild (i);
					//格子已经被填充的话，就不再填充
					if (trsCellItem.childCount > 0)
						continue;
					GameObject oItem = NGUITools.AddChild (trsCellItem.gameObject, bagItem);
					UIBagItem item = oItem.GetComponent<UIBagItem> ();
					// Only cells named item_frame_1 get real data, from Role.Instance.Items[0], so
					// each page with such a cell shows that same item; other cells get the literal
					// "null" strings that ShowItemDetail treats as empty.
					if (trsCellItem.name == "item_frame_1") {
						item.SetData (string.Empty + trsCellItem.name, Role.Instance.Items [0].ItemName, Role.Instance.Items [0].ItemType, Role.Instance.Items [0].Num, Role.Instance.Items [0].ItemDescrib, "Skill_ID_5");
					} else {
						item.SetData (string.Empty + trsCellItem.name, "null", "null", 0, "null", "null");
					}
				}
			}
		}

		//背包测试数据
		public void Bagtest ()
		{
			Bagcount = 2;
		}

		/// <summary>
		/// 设置Item详细信息面板
		/// </summary>
		/// <param name="name">名称</param>
		public static void ShowItemDetail (string itemName ,string itemType,int itemNum,string itemAttri)
		{
			// The text "null" blanks all four labels. Children 0 to 3 hold name, type, count and
			// detail, so itemNum 3 shows "x3".
			if (itemName != "null") {
				trsItemDetail.GetChild (0).GetComponent<UILabel> ().text = itemName;
				trsItemDetail.GetChild (1).GetComponent<UILabel> ().text = itemType;
				trsItemDetail.GetChild (2).GetComponent<UILabel> ().text = "x" + itemNum.ToString ();
				trsItemDetail.GetChild (3).GetComponent<UILabel> ().text = itemAttri;
			} else {
				trsItemDetail.GetChild (0).GetComponent<UILabel> ().text = string.Empty;
				trsItemDetail.GetChild (1).GetComponent<UILabel> ().text = string.Empty;
				trsItemDetail.GetChild (2).GetComponent<UILabel> ().text = string.Empty;
				trsItemDetail.GetChild (3).GetComponent<UILabel> ().text = string.Empty;
			}

		}

		//第五步，由UIWindowManager调用，用于显示窗体
		public override void ShowWindow ()
		{
			NGUITools.SetActive (gameObject, true);
			// IsLock stays true until the enter tween's onFinished callback clears it.
			IsLock = true;
			FillBagItems (Bagcount);
			EnterAnimation (delegate
			{
				IsLock = false;
			});
		}
		
		//第六步，为隐藏窗体
		public override void HideWindow (System.Action onComplete)
		{
			IsLock = true;
			QuitAnimation (delegate
			{
				NGUITools.SetActive (gameObject, false);
				if (onComplete != null)
					onComplete ();
			});
		} 
		//窗体进来时候的动作
		public void EnterAnimation (EventDelegate.Callback callBack)
		{
			// Enter and quit share one tween, so each replaces the other's pending callback.
			twPosition.PlayForward();
			//删除掉以前的回调并且添加一个新的回调
			EventDelegate.Set (twPosition.onFinished, callBack);
		}
		//窗体离开时候的动作
		public void QuitAnimation (EventDelegate.Callback callBack)
		{
			twPosition.PlayReverse();
			//删除掉以前的回调并且添加一个新的回调
			EventDelegate.Set (twPosition.onFinished, callBack);
			
		}
		
		//第七步 重置窗体，由容器自动调用
		public override void ResetWindow ()
		{
			base.ResetWindow ();
			//在涉及到动画的时候需要调用这句话来重置动画
			ResetAnimation ();
		}

		//重置动画
		public void ResetAnimation ()
		{
			// Rewinds the tween to its start so the next ShowWindow slides in again.
			twPosition.ResetToBeginningExtension (0);
		}
	}
}
