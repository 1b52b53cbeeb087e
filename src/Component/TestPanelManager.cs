/*
 * Holds a scene singleton whose Init only writes a log line; Instance finds and caches the object
 * on first use, and logs an error and returns null when none exists.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Component.UI;
using SelvaTec.Lang;
using SelvaTec.Component.Engine;

namespace SelvaTec.Component
{
    public class TestPanelManager : MonoBehaviour
    {
        private static TestPanelManager _instance;

        private void Start()
        {
        }

        public static TestPanelManager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<TestPanelManager>();
                    if (!_instance)
                    {
                        Debug.LogError("ReviewMessageManager Error");
                    }
                }
                return _instance;
            }
        }

        public void Init()
        {
            Debug.Log("초기화!");
        }
    }
}
