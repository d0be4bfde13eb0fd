/*
 * Lazy per-type singleton for MonoBehaviours. The first Instance read finds an existing T in the
 * scene, or else creates a GameObject named after the type and adds one. The result is cached in a
 * static field for each closed generic type.
 */
using UnityEngine;

namespace SolbeLor
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_Instance = default(T);
        private static object m_Lock = new object();


        public static T Instance
        {
            get
            {
                lock ( m_Lock )
                {
                    // With T constrained to MonoBehaviour, this uses Unity's null check, so a
                    // destroyed instance is looked up or recreated on the next read.
                    if ( m_Instance == null ) {
                        // find the instance via type
                        m_Instance = ( T )FindObjectOfType( typeof(T) );

                        // none found, create one
                        if ( m_Instance == null ) {
                            GameObject obj = new GameObject();
                            m_Instance = obj.AddComponent<T>();
                            obj.name = typeof( T ).ToString() + " (Singleton)";
                        }

                    }
                    return m_Instance;
                }
            }
        }


        void OnApplicationQuit() { }
        void OnDestroy() { }

    }

}
