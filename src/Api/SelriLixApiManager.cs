/*
 * Client of the cross-promotion service. GetGameList fetches the partner game list as one
 * '|'-separated text (a header, then one '&'-separated record per game) and AppClick logs a tap
 * on a partner game, answered with "1|<store link>". Both run through WWW in a coroutine and hand
 * (success, text) to the callback. The root is the SELRILIX_API_ROOT environment setting, or the
 * game server's root.
 */
using System;
using System.Collections;
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Api
{
    public class SelriLixApiManager : MonoBehaviour
    {
        public delegate void SelriLixApiDelegate(bool isSuccess, string result);

        private static SelriLixApiManager _instance;
        private static GameObject Container;

        public static SelriLixApiManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (Container == null)
                    {
                        Container = new GameObject();
                        DontDestroyOnLoad(Container);
                        Container.name = "SelriLixApiManager";
                    }
                    _instance = Container.AddComponent(typeof(SelriLixApiManager)) as SelriLixApiManager;
                }
                return _instance;
            }
        }

        public string ROOT
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("SELRILIX_API_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    root = APIManager.Instance.ROOT;
                }
                return root;
            }
        }

        public void GetGameList(SelriLixApiDelegate e)
        {
            string url = string.Format("{0}/SELRILIX/LIST?appkey={1}&market={2}",
                ROOT, Uri.EscapeDataString(CommonState.SELRILIX_APPKEY), CommonState.MARKET);
            StartCoroutine(Request(url, e));
        }

        public void AppClick(string appkey, SelriLixApiDelegate e)
        {
            string url = string.Format("{0}/SELRILIX/CLICK?appkey={1}&target={2}",
                ROOT, Uri.EscapeDataString(CommonState.SELRILIX_APPKEY), Uri.EscapeDataString(appkey));
            StartCoroutine(Request(url, e));
        }

        private IEnumerator Request(string url, SelriLixApiDelegate e)
        {
            WWW www = new WWW(url);

            yield return www;

            bool isSuccess = www.error == null;
            string result = isSuccess ? www.text : www.error;
            www.Dispose();

            if (e != null)
            {
                e(isSuccess, result);
            }
        }
    }
}
