/*
 * Caches its own UISprite and GameObject in Awake; SetData accepts an id but changes nothing.
 */
using UnityEngine;

namespace BriroFen
{
	public class UIHeroItem : MonoBehaviour
	{
        public string HeroName;
		private GameObject btnbuild;
		
		private UISprite sprItemIcon;

		void Awake()
		{
			this.sprItemIcon = this.GetComponent<UISprite>();
			this.btnbuild = this.gameObject;
		}

		public void SetData(string bagid)
		{

		}
	}
}
