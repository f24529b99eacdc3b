/*
 * A component whose only member is an empty Update, so it keeps no state and does nothing each
 * frame.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;

namespace DestructionDerby.SpinTheWheel
{
    public class DailySpinTheWheelReward : MonoBehaviour
    {
        public void Update()
        {

        }
    }
}
