/*
 * One bag cell. Awake finds its label and icon and makes an icon click pass the cell's stored data
 * to UIBag.ShowItemDetail. SetData fills that data, taking the cell number from the digits in its
 * name.
 */
using UnityEngine;
namespace BriroFen
{
	public class UIBagItem : MonoBehaviour
	{
		public int Itemid;
		private int Bagid;
		private UILabel lbItemName;
		private string ItemType;
		private int ItemNum;
		private string ItemAttri;
		private UISprite sprItemIcon;
		private GameObject btnbagItem;
		void Awake ()
		{
			lbItemName = gameObject.FindDeepChild<UILabel> ("Label");
			btnbagItem = gameObject.FindDeepChild ("Icon").gameObject;
			sprItemIcon = gameObject.FindDeepChild<UISprite> ("Icon");
			UIEventListener.Get (btnbagItem).onClick = (GameObject a) => {
				Debug.Log (Bagid + " " + lbItemName.text + " " + ItemType + " " + ItemNum);
				UIBag.ShowItemDetail (lbItemName.text, ItemType, ItemNum, ItemAttri);

			};
		}

	
		//设置Item数据
		public void SetData (string bagid, string itemName, string itemType,int itemNum,string itemAttri ,string itemIcon)
		{
			Bagid = GetNumber (bagid);
			this.lbItemName.text = itemName;
			ItemType = itemType;
			ItemNum = itemNum;
			ItemAttri = itemAttri;
			sprItemIcon.spriteName = itemIcon;
			
		}

		public static int GetNumber (string str)
		{
			int numid = 0;
			string pattn = null;
			char c;
			// Joins every digit in order, so "item_frame_12" gives 12 and "a1b2" gives 12; a
			// string without digits leaves pattn null and int.Parse throws.
			foreach (var item in str) {
				c = item;
				if (c >= '0' && c <= '9') {
					pattn += c;
				}
			}
			numid = int.Parse (pattn);
			return numid;
		}
		
	}
}
