/*
 * Drives a five-entry vertical list that an NGUI SpringPanel on the same object scrolls.
 * NowCenterInfo finds which entry sits at the panel's current target. AddMatchingInfo then fills
 * and highlights the entry two places further on, wrapping past the fifth, and MatchingProgress
 * moves the target so the spring scrolls there. When no entry matches the target, entry 3 is
 * cleared and given a fixed label instead.
 */
using UnityEngine;

namespace BriroFen{
public class MatchArea : MonoBehaviour {

	/// <summary>
	/// Start fills this with the first five children of this object's first child, so that child
	/// needs at least five children before Start runs.
	/// </summary>
	private GameObject[] info;
    public GameObject Hero1;
    public GameObject Hero2;
    public GameObject THero1;
    public GameObject THero2;
    public bool test = false;

	void Start () {
        info = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
          info[i] = transform.GetChild(0).GetChild(i).gameObject;
        } 
       
	}
	
	// Update is called once per frame
	void Update () {
	}

    

    /// <summary>
    /// Compares each entry's local y with the negated SpringPanel target y and returns the first
    /// exact match, or -1 if none. For example, a target y of 200 matches an entry at local y -200.
    /// </summary>
    public int NowCenterInfo()
    {
       if (info[0].transform.localPosition.y == -1 * GetComponent<SpringPanel>().target.y)
           return 0;
       if (info[1].transform.localPosition.y == -1 * GetComponent<SpringPanel>().target.y)
           return 1;
       if (info[2].transform.localPosition.y == -1 * GetComponent<SpringPanel>().target.y)
           return 2;
       if (info[3].transform.localPosition.y == -1 * GetComponent<SpringPanel>().target.y)
           return 3;
       if (info[4].transform.localPosition.y == -1 * GetComponent<SpringPanel>().target.y)
           return 4;
       return -1;
    }

    public void AddMatchingInfo(string skillname, GameObject heroleft, bool faceRight)
    {
        int now = NowCenterInfo();
        // left is the centred entry, and right and last are the next two, wrapping modulo five:
        // now 3 gives 3, 4, 0 and now 4 gives 4, 0, 1.
        int left=0;
        int right=0;
        int last = 0;
        GameObject heroright;
        // The right head icon always comes from THero2, whatever the caller passes.
        heroright = THero2;
        if (now != -1)
        {
            left = now;
            if (now <= 2)
            {
                right = now + 1;
                last = now + 2;
            }
            else if (now == 3)
            {
                right = 4;
                last = 0;
            }
            else if (now == 4)
            {
                right = 0;
                last = 1;
            }

            if (faceRight)
            {
                GameUtility.FindDeepChild(info[last], "MatchingInfo/Info/toRight").gameObject.SetActive(true);
                GameUtility.FindDeepChild(info[last], "MatchingInfo/Info/toLeft").gameObject.SetActive(false);
            }
            else
            {
                GameUtility.FindDeepChild(info[last], "MatchingInfo/Info/toRight").gameObject.SetActive(false);
                GameUtility.FindDeepChild(info[last], "MatchingInfo/Info/toLeft").gameObject.SetActive(true);
            }

            // The two entries before the target are dimmed and set to normal scale, while the
            // target is drawn opaque and 5% larger.
            info[left].GetComponent<UIWidget>().alpha = 0.6f;
            info[right].GetComponent<UIWidget>().alpha = 0.6f;
            info[last].GetComponent<UIWidget>().alpha = 1f;
            info[left].transform.localScale = new Vector3(1f, 1f, 1f);
            info[right].transform.localScale = new Vector3(1f, 1f, 1f);
            info[last].transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);

            GameUtility.FindDeepChild(info[last], "MatchingInfo/HeroHeadIcon_left").gameObject.SetActive(true);
            GameUtility.FindDeepChild(info[last], "MatchingInfo/HeroHeadIcon_right").gameObject.SetActive(true);             
             GameUtility.FindDeepChild<UISprite>(info[last], "MatchingInfo/HeroHeadIcon_left").spriteName=heroleft.transform.Find("Img_head").GetComponent<UISprite>().spriteName;
            GameUtility.FindDeepChild<UISprite>(info[last], "MatchingInfo/HeroHeadIcon_right").spriteName=heroright.transform.Find("Img_head").GetComponent<UISprite>().spriteName;
            // Runs last so the entry is filled before the spring starts scrolling toward it.
            MatchingProgress();
            
        }
        else
        {
             GameUtility.FindDeepChild(info[3], "MatchingInfo/Info/toRight").gameObject.SetActive(false);
            GameUtility.FindDeepChild(info[3], "MatchingInfo/Info/toLeft").gameObject.SetActive(false);
            GameUtility.FindDeepChild(info[3], "MatchingInfo/HeroHeadIcon_left").gameObject.SetActive(false);
            GameUtility.FindDeepChild(info[3], "MatchingInfo/HeroHeadIcon_right").gameObject.SetActive(false);
            GameUtility.FindDeepChild<UILabel>(info[3], "MatchingInfo/Info/label").text = "战斗开始";
        }



    }

    private void MatchingProgress()
    {
        // Raises the target by 100 and re-enables the SpringPanel so it animates to the new
        // position. The next NowCenterInfo only finds an entry sitting at the new negated target
        // y.
        GetComponent<SpringPanel>().target = new Vector3(0, GetComponent<SpringPanel>().target.y + 100f, 0);
        GetComponent<SpringPanel>().enabled = true;
    }

    private void MatchingDamageCalc(GameObject Target)
    {
        UISlider HP = GameUtility.FindDeepChild<UISlider>(Target, "HP");
        HP.value = HP.value - 0.1F;
    }
}

}
