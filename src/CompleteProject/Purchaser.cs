/*
 * Exposes a remove-ads action that passes the "removeads" key to buyshow on UIData's shared
 * instance.
 */
using UnityEngine;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {

        }

        public void RemoveAds()
        {
            UIData._Instance.buyshow("removeads");
        }
    }
}
