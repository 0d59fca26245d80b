/*
 * Controls a panel of nine level entries held as child objects 1 to 9. Start copies LevelProcess
 * and LevelCompleteProcess from Role. Update re-applies these copies to every entry each frame:
 * entries below LevelProcess are unlocked, those also below LevelCompleteProcess are marked
 * complete, and the rest are locked. lpadd and lcpadd raise the local copies, which show on the
 * next frame. LevelInfoUpdateCallback writes server results into Role, not into these copies.
 */
using UnityEngine;

namespace BriroFen
{
    public class House : MonoBehaviour
    {
        private int cardnum=9;
        private int cap =1;
        public enum State
        {
            DISABLED,
            EMPTY,
            HAVE,
        }
        public State[] usable;
        private int[] have;
        private int levelprocess;
        private int levelcompleteprocess;
        public State stateinit;
        // Use this for initialization
        void Start()
        {
            // Both panel sizes use the same position.
            if (cardnum == 9)
            {
                transform.localPosition = new Vector3(-130, 130, 0);
            }
            else if (cardnum == 16)
            {
                transform.localPosition = new Vector3(-130, 130, 0);
            }
            levelprocess = Role.Instance.LevelProcess;
            levelcompleteprocess = Role.Instance.LevelCompleteProcess;
        }
        


        // Update is called once per frame
        void Update()
        {
            // Entry i lives at child i + 1, so child 0 is never treated as an entry.
            for (int i = 0; i < cardnum; i++)
            {
                SetLevel(i, levelprocess, levelcompleteprocess);
            }
        }

        public void Init()
        {
            
        }

        /// <summary>
        /// Marks an entry unknown and hides its second child's sprite.
        /// </summary>
        private void unable(int id)
        {
            transform.GetChild(id + 1).GetChild(0).GetComponent<UISprite>().spriteName = "SearchUnKnow";
            transform.GetChild(id + 1).GetChild(1).GetComponent<UISprite>().enabled = false;
        }

        /// <summary>
        /// Type 0 only marks the entry known; type 1 also shows the second child's sprite.
        /// </summary>
        private void able(int id, int type)
        {
            if (type == 0)
            {
                transform.GetChild(id + 1).GetChild(0).GetComponent<UISprite>().spriteName = "SearchKnown";
            }
            else if (type == 1)
            {
                transform.GetChild(id + 1).GetChild(0).GetComponent<UISprite>().spriteName = "SearchKnown";
                transform.GetChild(id + 1).GetChild(1).GetComponent<UISprite>().enabled = true;
            }
        }

        /// <summary>
        /// Picks count distinct values from 0 to 8. Each picked slot is overwritten by the last
        /// live value and the range shrinks by one. For example, with count 2 and a first pick of
        /// 3, have[0] becomes 3, slot 3 now holds 8, and the next pick comes from the first eight
        /// slots. count must not exceed 9.
        /// </summary>
        private void Select(int count)
        {
            have = new int[count];
            int[] tmp = new int[9];
            tmp[0] = 0; tmp[1] = 1; tmp[2] = 2;
            tmp[3] = 3; tmp[4] = 4; tmp[5] = 5;
            tmp[6] = 6; tmp[7] = 7; tmp[8] = 8;
            {
                int[] a = tmp;
                int n = a.Length;
                for (int i = 0; i < count; i++)
                {
                    int pick = Random.Range(0, n);
                    have[i] = a[pick];
                    a[pick] = a[n - 1];
                    n--;
                }
            }
        }

        /// <summary>
        /// With lp 3 and lcp 1, entries 0 to 2 unlock, entry 0 is also completed, and entries 3 to
        /// 8 lock. The label reads cap-(id+1), so id 4 shows "1-5".
        /// </summary>
        private void SetLevel(int id, int lp, int lcp)
        {
            //重置
            if (id < lp)
            {
                transform.GetChild(id  + 1).GetComponent<UISearchItem>().UnLock();
                if (id < lcp)
                {
                    transform.GetChild(id  + 1).GetComponent<UISearchItem>().Complete();
                }
            }
            else
            {
                transform.GetChild(id  + 1).GetComponent<UISearchItem>().Lock();
            }
            // The Lock child's visibility follows the item's islock state after the calls above.
            if (transform.GetChild(id  + 1).GetComponent<UISearchItem>().islock)
            {
                transform.GetChild(id  + 1).Find("Lock").gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(id  + 1).Find("Lock").gameObject.SetActive(false);
            }
            // Every id from the loop is at most 8, so each entry gets this background. The last
            // entry, id 8, is enlarged to 1.3 and its press scaling is switched off.
            if (id <= 8)
            {
                transform.GetChild(id  + 1).GetChild(0).GetComponent<UISprite>().spriteName = "icon_bg_2";
                if (id == 8)
                {
                    transform.GetChild(id  + 1).GetComponent<UIButtonScale>().enabled = false;
                    transform.GetChild(id  + 1).localScale = new Vector3(1.3f, 1.3f, 1);
                }
            }
            transform.GetChild(id  + 1).GetChild(5).GetChild(1).GetComponent<UILabel>().text = cap + "-" + (id  + 1);
            transform.GetChild(id  + 1).GetComponent<UISearchItem>().SetLevel(cap, id);
        }
         
        public void lpadd()
        {
            levelprocess++;
        }
        public int GetLevelProcess()
        {
            return levelprocess;
        }
        public void lcpadd()
        {
            levelcompleteprocess++;
        }
        public int GetLevelCompleteProcess()
        {
            return levelcompleteprocess;
        }


        /// <summary>
        /// A null result is shown to the player as a network error tip.
        /// </summary>
        private void LevelInfoUpdateCallback(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                //level info
                Role.Instance.LevelProcess = actionResult.Get<int>("LevelProcess");
                Role.Instance.LevelCompleteProcess = actionResult.Get<int>("LevelCompleteProcess");

            }
            else
            {
                new ShowTip().showtip("网络异常");
            }
        }
    }
}
