using UnityEngine;

namespace BriroFen
{
    // While the player is logged in and not fighting, the heroes' HP saved in the player prefs
    // (Hero1HP/Hero2HP, kept by the fights) comes back by 5% of their max HP every 5 seconds.
    public class LocalAddHeroHealthy : MonoBehaviour
    {
        private static LocalAddHeroHealthy instance;
        public static LocalAddHeroHealthy Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LocalAddHeroHealthy");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LocalAddHeroHealthy>();
                }
                return instance;
            }
        }

        public bool IsLogin, IsMatching;
        public const float Interval = 5f;
        private float timer;

        void Update()
        {
            if (!IsLogin || IsMatching) return;
            timer += Time.deltaTime;
            if (timer < Interval) return;
            timer -= Interval;
            Recover("Hero1");
            Recover("Hero2");
            PlayerPrefs.Save();
        }

        private static void Recover(string hero)
        {
            if (!PlayerPrefs.HasKey(hero + "HP") || !PlayerPrefs.HasKey(hero + "MaxHP")) return;
            int max = PlayerPrefs.GetInt(hero + "MaxHP");
            int hp = PlayerPrefs.GetInt(hero + "HP");
            if (hp < max) PlayerPrefs.SetInt(hero + "HP", Mathf.Min(max, hp + Mathf.Max(1, max / 20)));
        }
    }
}
