using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Container of the particle effect prefabs by name. This game ships no particle effects, so
    /// Intial leaves it empty.
    /// </summary>
    public static class ParticleEleContainerData
    {
        private static Dictionary<string, GameObject> containers;

        public static void Intial()
        {
            containers = new Dictionary<string, GameObject>();
        }
    }
}
