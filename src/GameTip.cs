/*
 * Provides localized loading-screen tips and in-game tip dialogs from a per-language JSON
 * resource. Init deserializes the file into the shared instance. GameTip then picks a
 * GameTipMessage by tip type and index, either fixed or random. GameTipMessage serves its lines
 * one at a time and reports when the last one is reached.
 */
using UnityEngine;

using System;

using System.Collections.Generic;

using SelvaTec.Common;
using SelvaTec.Save;

public class GameTipManager
{
    private static GameTipManager _instance;

    public List<string> LoadingTip;
    public List<GameTipMessage> FirstRoostTip;
    public List<GameTipMessage> FirstStageTip;
    public List<GameTipMessage> FirstFeverTip;
    public List<GameTipMessage> NormalRoostTip;
    public List<GameTipMessage> BossFailRoostTip;
    public List<GameTipMessage> Stage1Boss;
    public List<GameTipMessage> Stage2Boss;
    public List<GameTipMessage> Stage3Boss;
    public List<GameTipMessage> Stage4Boss;
    public List<GameTipMessage> Stage5Boss;

    public static GameTipManager Instance
    {
        get
        {
            // Lazily creates an empty manager whose lists are unset. Only Init fills them, so Init
            // must run before tips are read.
            if (_instance == null)
            {
                _instance = new GameTipManager();
            }
            return _instance;
        }
    }

    public static void Init()
    {
        string path = string.Empty;
        switch (PlayData.Instance.Lang)
        {
            case CommonData.LANGUAGE.KOREAN: path = "Language/GameTip_Korean"; break;
            case CommonData.LANGUAGE.JAPAN: path = "Language/GameTip_Japan"; break;
            default: path = "Language/GameTip_English"; break;
        }
        // Korean and Japanese have their own files and all other languages use English. A missing
        // resource leaves the current instance unchanged.
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
        {
            _instance = JsonUtility.FromJson<GameTipManager>(textAsset.text);
        }
    }

    /// <summary>
    /// ランダムにロード中のヒントを表示する
    /// </summary>
    /// <value>The tip.</value>
    public string Tip
    {
        get
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays within
            // the list whenever it has entries.
            int rand = UnityEngine.Random.Range(0, LoadingTip.Count);
            return string.Format("{0}", LoadingTip[rand]);
        }
    }

    public string TipIndex(int idx)
    {
        return LoadingTip[idx];
    }

    /// <summary>
    /// ゲーム画面のヒント
    /// </summary>
    /// <param name="t">ヒントの種類</param>
    /// <param name="tipIndex">ヒントのインデックス</param>
    /// <returns>文章やボタンの状態が入ったインスタンス</returns>
    public GameTipMessage GameTip(CommonData.TIP_TYPE t, int tipIndex = 0)
    {
        GameTipMessage ret = null;
        int rand = -1;
        switch (t)
        {
            // FIRST_* types return null for an out-of-range index instead of throwing.
            // NORMAL_ROOST ignores tipIndex and picks at random.
            case CommonData.TIP_TYPE.FIRST_ROOST:
                if (tipIndex >= 0 && tipIndex < FirstRoostTip.Count)
                {
                    ret = FirstRoostTip[tipIndex];
                }
                break;
            case CommonData.TIP_TYPE.FIRST_STAGE:
                if (tipIndex >= 0 && tipIndex < FirstStageTip.Count)
                {
                    ret = FirstStageTip[tipIndex];
                }
                break;
            case CommonData.TIP_TYPE.FIRST_FEVER:
                if (tipIndex >= 0 && tipIndex < FirstFeverTip.Count)
                {
                    ret = FirstFeverTip[tipIndex];
                }
                break;
            case CommonData.TIP_TYPE.NORMAL_ROOST:
                rand = UnityEngine.Random.Range(0, NormalRoostTip.Count);
                ret = NormalRoostTip[rand];
                break;
            case CommonData.TIP_TYPE.BOSSFAIL_ROOST:
                // A tipIndex of 0 means pick at random, so the first message can appear only
                // through the random choice. Any other value is used directly as the index.
                if (tipIndex == 0)
                {
                    rand = UnityEngine.Random.Range(0, BossFailRoostTip.Count);
                }
                else
                {
                    rand = tipIndex;
                }
                ret = BossFailRoostTip[rand];
                break;
            case CommonData.TIP_TYPE.BOSS_STAGE1:
                if (tipIndex >= 0 && tipIndex < Stage1Boss.Count)
                {
                }
                break;
            case CommonData.TIP_TYPE.BOSS_STAGE2:
                if (tipIndex >= 0 && tipIndex < Stage2Boss.Count)
                {
                }
                break;
            case CommonData.TIP_TYPE.BOSS_STAGE3:
                if (tipIndex >= 0 && tipIndex < Stage3Boss.Count)
                {
                }
                break;
            case CommonData.TIP_TYPE.BOSS_STAGE4:
                if (tipIndex >= 0 && tipIndex < Stage4Boss.Count)
                {
                }
                break;
            case CommonData.TIP_TYPE.BOSS_STAGE5:
                if (tipIndex >= 0 && tipIndex < Stage5Boss.Count)
                {
                }
                break;
        }
        return ret;
    }
}

[Serializable]
public class GameTipMessage
{
    public List<string> Message;

    /// <summary>
    /// Returns an empty string for a missing list or an out-of-range index, so callers can step
    /// past the end without an exception.
    /// </summary>
    public string GetMessage(int idx)
    {
        string msg = string.Empty;
        if (Message != null && idx >= 0 && idx < Message.Count)
        {
            msg = Message[idx];
        }
        return msg;
    }

    public bool IsLast(int idx)
    {
        bool isLast = false;
        if (Message != null)
        {
            // True at or beyond the final index. With 3 messages, idx 2 and idx 5 both give true
            // and idx 1 gives false. A null list always gives false.
            isLast = idx >= Message.Count - 1 ? true : false;
        }
        return isLast;
    }
}
