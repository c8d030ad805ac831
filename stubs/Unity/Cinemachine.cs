// Stand-in for Unity's Cinemachine package: the impulse source only counts the impulses it sent
// (there is no camera to shake here).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        /// <summary>Host side: how many impulses were sent.</summary>
        public int ImpulsesSent { get; private set; }
        public void GenerateImpulse() => ImpulsesSent++;
    }
}
