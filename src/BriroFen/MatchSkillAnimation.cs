/*
 * Swaps sprites on this object's "Front" and "Back" children and shows or hides them, forwards hit
 * reactions to a stored target, applies damage through an "Action" object two levels up, and plays
 * the attached audio. Front and Back are found by a deep child search on first use and then
 * cached. PlayAudio depends on Start having run first to assign As.
 */
using UnityEngine;

namespace BriroFen
{
    public class MatchSkillAnimation : MonoBehaviour	
    {
		GameObject Front;
		GameObject Back;
		GameObject Target;
		AudioSource As;

		// Start is called before the first frame update
		void Start()
        {
			As = GetComponent<AudioSource>();
		}

		public void Hit1(string img)
		{

			// The deep search runs only on the first call, and every Front and Back method repeats
			// the same cached lookup.
			if (Front == null)
			{
				Front = GameUtility.FindDeepChild(this.gameObject, "Front").gameObject;

			}

			Front.GetComponent<UISprite>().spriteName = img;
			
		}

		public void Storage1(string img)
		{

			if (Back == null)
			{
				Back = GameUtility.FindDeepChild(this.gameObject, "Back").gameObject;

			}

			Back.GetComponent<UISprite>().spriteName = img;
			
		}

		public void FrontShow()
		{
			if (Front == null)
			{
				Front = GameUtility.FindDeepChild(this.gameObject, "Front").gameObject;

			}

			Front.SetActive(true);
		}
		public void FrontHide()
		{
			if (Front == null)
			{
				Front = GameUtility.FindDeepChild(this.gameObject, "Front").gameObject;

			}

			Front.SetActive(false);
		}
		public void BackShow()
		{
			if (Back == null)
			{
				Back = GameUtility.FindDeepChild(this.gameObject, "Back").gameObject;

			}

			Back.SetActive(true);
		}
		public void BackHide()
		{
			if (Back == null)
			{
				Back = GameUtility.FindDeepChild(this.gameObject, "Back").gameObject;

			}

			Back.SetActive(false);
		}
		public void TargetHit1(GameObject Target2 = null)
		{
			if (Target != null)
			{
				// The optional second target reacts only when the stored Target is set, so with no
				// stored target neither one reacts.
				if (Target2 != null)
				{
					Target2.GetComponent<MatchHeroInfo>().Animation_HitIn();
				}
				Target.GetComponent<MatchHeroInfo>().Animation_HitIn();
			}
		}

		public void DoDamage()
		{
			// The team check picks the damage sign: 1 calls ActionDamage(1), 2 calls
			// ActionDamage(-1), and any other value deals no damage.
			int CheckTeamID = GameUtility.FindDeepChild<MatchAction>(transform.parent.parent.gameObject, "Action").CheckTeam();

			if (CheckTeamID == 1)
			{
				GameUtility.FindDeepChild<MatchAction>(transform.parent.parent.gameObject, "Action").ActionDamage(1);
			}
			else if (CheckTeamID == 2)
			{
				GameUtility.FindDeepChild<MatchAction>(transform.parent.parent.gameObject, "Action").ActionDamage(-1);
			}
		}

		public void SetTarget(GameObject T)
        {
			Target = T;
        }

		public GameObject GetTarget()
        {
			return Target;
        }

		public void InitTarget()
        {
			Target = null;
        }

		public void PlayAudio()
        {
            // Skipping Play while a clip is sounding keeps repeated calls from restarting it.
            if (!As.isPlaying)
            {
				As.Play();
            }
        }
    }
}
