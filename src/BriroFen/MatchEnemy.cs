/*
 * Plays or rewinds the TweenPosition on this object to show the enemy pair, and can seed its first
 * two children's MatchHeroInfo with fixed names and HP.
 */
using UnityEngine;

namespace BriroFen
{
    public class MatchEnemy : MonoBehaviour
    {
        //控制battle scen右下角的人物出现动画
        TweenPosition twoteamtween;
       //控制Match scen右下角的人物出现动画是否播放完成
        public bool twoteamready=false ;
       

        void Start()
        {

            twoteamtween = GetComponent<TweenPosition>();


        }



        private void InitEnemyInfo()
        {
            // SetHeroHp clamps to the stored maximum, so if SetHeroMaxHp has not run and maxHP is
            // still 0, the 100 is stored as 0.
            transform.GetChild(0).GetComponent<MatchHeroInfo>().SetHeroHp(100);
            transform.GetChild(0).GetComponent<MatchHeroInfo>().SetHeroName("Enemy1");
            transform.GetChild(1).GetComponent<MatchHeroInfo>().SetHeroHp(100);
            transform.GetChild(1).GetComponent<MatchHeroInfo>().SetHeroName("Enemy2");
        }

        public void Ready(bool state)
        {
            if (state)
            {
                twoteamtween.PlayForward();
            }
            else
            {
                twoteamtween.ResetToBeginning();
            }

        }



    }
}
