using UnityEngine;

namespace BriroFen
{
	public class Lumber : MonoBehaviour {

		// The wood task (type 1, id 1), as the prefab sets it.
		public int taskid = 1;
		
		public bool actionresult()
		{
		// Succeeds on rolls 0 to 30; the tip tells the player the outcome.
		if(NGUITools.RandomRange(0,100)<=30)
		{
			new ShowTip().showtip("得到木料");
			return true;
		}
		else
		{
			new ShowTip().showtip("没有砍下树");
			return false;
		}

		}
	}
}
