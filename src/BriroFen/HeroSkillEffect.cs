/*
 * Drives a unit's attack animations toward a target that is chosen again every frame. type picks
 * the target by tag: 0 the first Monster found, 1 the Player, and 2 keeps whatever Aim already
 * holds. Within 1.5 units, a Player target gets Attack1 after 0.8 seconds. Any other target
 * triggers Attack1 or Attack2 every frame, depending on attacktype. The animation-event methods
 * call BeAttack on the target's EnemyTest and switch child 0 on or off for the normal attack, or
 * child 1 for the second attack.
 */
using UnityEngine;

namespace BriroFen
{
   public class HeroSkillEffect : MonoBehaviour
    {
        public GameObject Aim;
        public int type;
        public int attacktype = 1;
        Animator anim;
        // Use this for initialization
        void Start()
        {
            anim = this.transform.GetComponent<Animator>();
        }

        // Update is called once per frame
        void Update()
        {
            AimChoose();
            // A distance below 1.5 implies Aim is set, since a missing target reports 100.
            if (Distance() < 1.5)
            {
                if (Aim.tag == "Player")
                {
                    // Against the player, one delayed call is queued at a time while in range.
                    if (!this.IsInvoking("Attack1")) this.Invoke("Attack1", 0.8f);
                }
                else
                {
                    if (attacktype == 1)
                    {
                        Attack1();
                    }
                    else if (attacktype == 2)
                    {
                        Attack2();
                    }
                }
            }
        }


        public void NormalAttackStart()
        {
            Aim.GetComponent<EnemyTest>().BeAttack(0);
            this.transform.GetChild(0).gameObject.SetActive(true);
        }

        public void NormalAttackFinish()
        {
            this.transform.GetChild(0).gameObject.SetActive(false);
        }

        private void AimChoose()
        {
            if (type == 0)
            {
                Aim = GameObject.FindGameObjectWithTag("Monster");
            }
            else if (type == 1)
            {
                Aim = GameObject.FindGameObjectWithTag("Player");
            }
            else if (type == 2)
            {
                return;
            }

        }

        private float Distance()
        {
            if (Aim != null)
            {
                return Vector3.Distance(this.transform.position, Aim.transform.position);
            }
            else
            {
                // A large distance keeps an absent target out of attack range.
                return 100f;
            }
        }

        public void Attack1()
        {
            anim.SetFloat("Speed", 0.0f);
            anim.SetTrigger("Attack1");
        }

        public void Attack2()
        {
            anim.SetFloat("Speed", 0.0f);
            anim.SetTrigger("Attack2");
            // Resets to the normal attack, so setting attacktype to 2 yields one Attack2 and later
            // frames fall back to Attack1.
            attacktype = 1;
        }

        public void Attack2Start()
        {
            Aim.GetComponent<EnemyTest>().BeAttack(1);
            this.transform.GetChild(1).gameObject.SetActive(true);
        }

        public void Attack2Finish()
        {
            this.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
