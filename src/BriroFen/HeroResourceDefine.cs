/*
 * Maps each hero id to its prefab name under the "Hero/" Resources folder; only the Fencer has an
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriroFen
{
    public class HeroResourceDefine
    {
        public static Dictionary<Hero, string> heroPrefabPath = new Dictionary<Hero, string>()
        {
             {Hero.Hero_Fencer,"Fencer"},       
        };

        public static string HeroPath = "Hero/";
    }
}
