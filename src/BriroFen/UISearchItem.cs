/*
 * A clickable level entry that reads its slot number from a UIStorageSlot on the same object and
 * gets a level number from SetLevel. Outside callers set its lock and completion flags. When
 * unlocked, a click builds a chapter-stage name. When locked, a click checks the parent House's
 * progress and may show a tip.
 */
using UnityEngine;

namespace BriroFen{
	public class UISearchItem : MonoBehaviour {

		private int Slot;
		private string mazename;
		private int level;
		public bool islock;
		public bool isComplete;
		private int storyid;
		private bool storyable;

		void Start(){
			Slot = GetComponent<UIStorageSlot> ().slot;
			islock = true;
			storyable = true;
		}

		void OnClick () {
			if (!islock) {
				// Level 12 gives "2-2", because 12/10+1 is 2 and 12%10 is 2.
				mazename = (level / 10 + 1) + "-" + (level % 10);
				if (storyable && storyid != 0) {
					storyable = false;
				} 
	
			}
			else {
				//检查前置条件
				if(transform.parent.GetComponent<House>().GetLevelProcess()==level-1){
					if (transform.parent.GetComponent<House>().GetLevelCompleteProcess()==level-1) {
					} 

					else {
						new ShowTip().showtip("请通过上一关");}

				}
				
				else{
					new ShowTip().showtip("未解锁上一关");}
			}

		}

		public void SetLevel(int cap,int id){
			// Cap 2 with zero-based id 1 gives (2-1)*10+(1+1), which is 12.
			level = (cap - 1) * 10 + (id + 1);

			// isComplete must be set before this call to stop story 1 being assigned to level 2.
			if ((level == 2) && (!isComplete)) {
				SetStory (1);
			}

		}

		public void Lock(){
			islock = true;
		}

		public void UnLock(){
			islock = false;
		}

		public void Complete(){
			isComplete = true;
			transform.Find("Clear").gameObject.SetActive(true);
		}

		public void UnComplete(){
			isComplete = false;
			transform.Find("Clear").gameObject.SetActive(false);
		}

		void SetStory(int syid){
			storyid = syid;
		}
	}
}
