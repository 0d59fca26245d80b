using UnityEngine;

namespace BriroFen
{
    // On a label that shows the role's gold.
    public class GetRoleResource : MonoBehaviour
    {
        public void GetGold()
        {
            GetComponent<UILabel>().text = Role.Instance.Gold.ToString();
        }
    }
}
