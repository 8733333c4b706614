// Stand-in for the Dynamic Water System asset's buoyancy component: it holds the two fields the
// scripts set; no water is simulated.
using UnityEngine;

namespace LostPolygon.DynamicWaterSystem
{
    public class BuoyancyForce : MonoBehaviour
    {
        public float DragInFluid;
        public float SplashForceFactor;
    }
}
