/*
 * Shows a countdown for one buff on a UI item and removes the buff when its time runs out. SetBUFF
 * stores the buff, takes its length from the time-of-day part of the buff's Duration, sets the
 * icon, starts the countdown and adds the buff to the shared MatchInfo.BUFFs list. Update then
 * redraws the label each frame until the end time passes, and finally destroys the object and
 * removes the first list entry with the same BUFFID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BriroFen
{
    public class BUFFItem : MonoBehaviour
    {
        public double duration;

        private MatchInfo.BUFFData thisBUFF;
        
        private UILabel lbDuration;
        private UILabel lbName;
        private UISprite sprIcon;

        private void Start()
        {
            lbDuration = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Duration");
            lbName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Name");
        }

        /// <summary>
        /// dt holds the current time and ft the end time; ft is only set by SetDurationTime, so
        /// Update counts down from the last call to it.
        /// </summary>
        DateTime dt;
        DateTime ft;
        public void SetDurationTime()
        {
            dt = DateTime.Now;
            ft = dt.AddSeconds(duration);
            // SetBUFF can run before Start has looked the label up, so it is found here on demand.
            if(lbDuration == null)
            {
                lbDuration = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Duration");
            }
            // Minutes and Seconds are components, not totals, so a 3725-second span shows "02:05"
            // and the hour is dropped.
            lbDuration.text = (ft - dt).Minutes.ToString("00") + ":" + (ft - dt).Seconds.ToString("00");
        }

        /// <summary>
        /// 设置BUFF的基础数据
        /// </summary>
        /// <param name="buff"></param>
        public void SetBUFF(MatchInfo.BUFFData buff) 
        {
            thisBUFF = buff;
            // Only the time of day counts, so a Duration of 00:01:30 on any date gives 90 seconds.
            duration = buff.Duration.TimeOfDay.TotalSeconds;
            if(sprIcon == null)
            {
                sprIcon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Icon");
            }
            sprIcon.spriteName = buff.BUFFIcon;
            SetDurationTime();
            MatchInfo.Instance.BUFFs.Add(buff);
        }

        public MatchInfo.BUFFData GetBUFF()
        {
            return thisBUFF;
        }

        void Update()
        {
            dt = DateTime.Now;
            if (dt < ft)
            {
                lbDuration.text = (ft - dt).Minutes.ToString("00") + ":" + (ft - dt).Seconds.ToString("00");
            }
            else
            {
                //销毁
                Destroy(this.gameObject);
                MatchInfo.Instance.BUFFs.Remove(MatchInfo.Instance.BUFFs.Find(r => r.BUFFID == this.thisBUFF.BUFFID));
                
            }
        }
        
    }
}
