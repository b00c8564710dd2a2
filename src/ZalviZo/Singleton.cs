/*
 * Generic lookup that caches a scene object of type T, searching with FindObjectOfType whenever
 * the cache is null.
 */
using UnityEngine;

namespace ZalviZo
{
    public class Singleton<T> : MonoBehaviour where T : Object
    {
        private static T s_instance;

        private void Awake()
        {
            // Awake and Start only fill the cache early; Instance also works before they run,
            // because it searches when the cache is empty.
            s_instance = Instance;
        }
        private void Start()
        {
            s_instance = Instance;
        }

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = (T)FindObjectOfType(typeof(T));
                    return s_instance;
                }
                return s_instance;
            }

        }


    }

}
