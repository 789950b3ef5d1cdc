using UnityEngine;

namespace UnityUtilities
{
    /// <summary>
    /// The kept object "Initializer", created on first use, that hosts the utility components
    /// (AdManager, IAPManager).
    /// </summary>
    public class Initializer : MonoBehaviour
    {
        private static Initializer _instance;

        public static Initializer Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("Initializer");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<Initializer>();
                }
                return _instance;
            }
        }
    }
}
