/*
 * Fills a list entry from an ad record and shows its icon. The icon comes from a file under the
 * persistent data folder if one exists, and otherwise a coroutine downloads it, saves it as PNG
 * and shows it. The icon stays hidden from InitItem until one of these paths builds a sprite.
 * Button clicks pass the key stored by InitItem to OnAppClick subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SelvaTec.Component;
using SelvaTec.Component.ScrollViewer;
using SelvaTec.Common;
using System;
using System.IO;
using System.Collections.Generic;

namespace SelvaTec.Game.Component.Store
{
    public class SelriLixItem : XScrollItem
    {
        /// <summary>
        /// 이미지들이 있는 url
        /// </summary>
        static readonly string BaseIconUrl = System.Environment.GetEnvironmentVariable("SELRILIX_ICON_ROOT") ?? "http://crossad.example/Icon";

        public Image Icon;
        public Text TitleText;
        public Text InfoText;
        public ScrollButton DownBtn;

        public delegate void SelriLixItemDelegate(string appkey);
        public event SelriLixItemDelegate OnAppClick;

        string appKey;

        // Icon name most recently requested by LoadIcon; older downloads are not shown.
        string iconRequest;

        // Sprite built by this item, released before a new one replaces it.
        Sprite createdSprite;

        private void ReleaseIcon()
        {
            if (createdSprite == null)
                return;
            Destroy(createdSprite.texture);
            Destroy(createdSprite);
            createdSprite = null;
        }

        void Start()
        {
            DownBtn.OnClickEvent += DownBtn_OnClickEvent;
        }

        void DownBtn_OnClickEvent()
        {
            // The null check skips the call when no listener is attached.
            if (OnAppClick != null)
            {
                OnAppClick(appKey);
            }
        }

        public void InitItem(CrossAdItem citem)
        {
            TitleText.text = citem.Name;
            InfoText.text = citem.Introduce;
            // Kept for the click handler; a later InitItem call replaces it.
            appKey = citem.AppKey;
            CommonUtil.SetActive(Icon, false);
            LoadIcon(citem.IconName);
        }

        private void LoadIcon(string iconName)
        {
            iconRequest = iconName;
            string path = filePath(iconName);
            // A null path means the name resolves outside the persistent data folder, so the icon
            // is downloaded and shown but never saved.
            if (path == null || !File.Exists(path))
            {
                LoadWebImage(iconName);
            }
            else
            {
                SetIcon(path);
            }
        }

        private void SetIcon(string path)
        {
            Texture2D t = SelriLixItem.LoadTextureFile(path);
            if (t == null)
                return;
            ReleaseIcon();
            Icon.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            createdSprite = Icon.sprite;
            CommonUtil.SetActive(Icon, true);
        }


        public static Texture2D LoadTextureFile(string fileName)
        {
            // LoadImage replaces the 4x4 size with the decoded image's own size.
            Texture2D t = new Texture2D(4, 4, TextureFormat.ARGB32, false);
            byte[] bs = File.ReadAllBytes(fileName);
            if (t.LoadImage(bs) == false)
                return null;//매개변수로 받는 배열에서 이미지로드 시도, 실패시 null

            return t;
        }

        /// <summary>
        /// 이미지 로컬 파일 path
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string filePath(string name)
        {
            string path = string.Empty;
            path = string.Format("{0}/{1}", Application.persistentDataPath, name);
            // The trailing separator is trimmed and then added back, so baseDir ends in exactly
            // one separator and a sibling folder sharing the prefix fails the StartsWith test.
            string baseDir = Path.GetFullPath(string.Format("{0}/", Application.persistentDataPath))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // With "a.png" the full path lies under baseDir and passes. "../a.png" resolves above
            // the folder and fails StartsWith. "." resolves to the folder itself, which is shorter
            // than baseDir, so it returns null.
            if (fullPath.Length <= baseDir.Length || !fullPath.StartsWith(baseDir, StringComparison.Ordinal))
                return null;
            return path;
        }

        /// <summary>
        /// 웹 서버에서 이미지 파일 로딩
        /// </summary>
        /// <param name="iconName"></param>
        private void LoadWebImage(string iconName)
        {
            StartCoroutine(LoadImage(iconName));
        }

        /// <summary>
        /// 웹 이미지 로딩 코루틴
        /// WWW는 모바일에서 네트워크 성공시 바로 로컬에 저장했지만
        /// PC에서는 저장이 안되서 따로 저장하는 루틴을 두었다.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IEnumerator LoadImage(string name)
        {
            string path = string.Format("{0}/{1}", BaseIconUrl, name);
            WWW www = new WWW(path);

            // Suspends the coroutine until the request finishes or fails.
            yield return www;

            // On error nothing is saved or shown, and the icon stays hidden.
            if (www.error == null)
            {
                Texture2D t = www.texture;
                string localPath = filePath(name);
                if (localPath != null)
                    SaveTextureFile(localPath, t);
                if (name == iconRequest)
                {
                    ReleaseIcon();
                    Icon.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                    createdSprite = Icon.sprite;
                    CommonUtil.SetActive(Icon, true);
                }
                else
                {
                    Destroy(t);
                }
            }
            // Runs on both success and error, so the request is released either way.
            www.Dispose();
        }

        /// <summary>
        /// 이미지 파일 로컬에 저장
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="SaveImage"></param>
        public static void SaveTextureFile(string fileName, Texture2D SaveImage)
        {

            // Convert the image to png format
            byte[] BtSaveImage = SaveImage.EncodeToPNG();

            // Save to specific path 
            File.WriteAllBytes(fileName, BtSaveImage);

        }
    }
}
