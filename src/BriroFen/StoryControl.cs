/*
 * Looks up the scene name of the story entry matching Class and ID.
 */
using UnityEngine;

namespace BriroFen
{
	public class StoryControl : MonoBehaviour {

		public string GetStoryScene(int Class,int ID)
		{
			return Role.Instance.StoryDatas.Find (t => t.Class == Class && t.ID == ID).SceneName;
		}
	}
}
