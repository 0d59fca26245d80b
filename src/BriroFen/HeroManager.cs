/*
 * Spawns the hero and places it when the scene starts. Start asks for the Fencer, and
 * ReadyToShowHero builds a Resources path from HeroResourceDefine, loads the prefab, instantiates
 * it once and keeps its transform in a static field. Any later call, from any HeroManager, only
 * reactivates that object. InitPlayerPosition then moves the object tagged Player to playerstart.
 */
using UnityEngine;

namespace BriroFen
{
    public class HeroManager : MonoBehaviour
    {
        public Transform playerstart;
        /// <summary>
        /// Static, so the spawned hero is shared by every HeroManager and is not spawned again
        /// while it still exists.
        /// </summary>
        private static Transform player;
        // Use this for initialization
        void Start()
        {
            ReadyToShowHero(Hero.Hero_Fencer);
        }

        // Update is called once per frame
        void Update()
        {

        }

        protected void ReadyToShowHero(Hero id)
        {
            if (!player)
            {
                // An id with no entry, or a path with no prefab, spawns nothing and leaves player
                // unset.
                if (HeroResourceDefine.heroPrefabPath.ContainsKey(id))
                {
                    string path = HeroResourceDefine.HeroPath + HeroResourceDefine.heroPrefabPath[id];
                    GameObject thehero = Resources.Load<GameObject>(path);
                    if (thehero != null)
                    {
                        GameObject hero = GameObject.Instantiate(thehero);
                        player = hero.transform;
                        hero.SetActive(true);
                        InitPlayerPosition();
                    }
                }
            }
            else
            {
                player.gameObject.SetActive(true);
                InitPlayerPosition();
            }
        }

        protected void InitPlayerPosition()
        {
            // Looks the hero up by tag rather than using the cached transform, so the prefab must
            // carry the Player tag for this to find it.
            GameObject heroinstance = GameObject.FindGameObjectWithTag("Player");
            heroinstance.transform.position = playerstart.position;
        }

        protected void InitPlayerScale()
        {

        }

        protected void InitPlayerAnimation()
        {

        }

        public void ShowHero(GameObject hero)
        {
            hero.SetActive(true);
        }

        public void HideHero(GameObject hero)
        {
            hero.SetActive(false);
        }
    }
}
