/*
 * Gathers account and server identifiers and opens an external support page with them as query
 * parameters. Init must run first to stamp time. CreateLocalEncryptKey then hashes that time
 * together with the ids into encryptkey, and OpenURL sends every field, escaped, in a fixed order.
 */
using System;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

public class ICGM
{
    public string cpid = string.Empty;          //CP고유키
    public string serviceid = string.Empty;       //서비스고유키
    public string userid = string.Empty;         //유저아이디
    public string playerid = string.Empty;        //캐릭터아이디
    public string serverid = string.Empty;        //서버아이디
    public string servername = string.Empty;       //서버명
    public string appversion = string.Empty;       //앱버전
    public string storesid = string.Empty;        //스토어(UDID, OpenUDID,  DFID, PublisherID 등) 
    public string username = string.Empty;        //유저명
    public string playername = string.Empty;       //캐릭터명
    public string encryptkey = string.Empty;       //인증키
    public string lang = "ko-KR";          //언어셋 ('ko-KR','en-US','ja-JP','zh-CN','th-TH')
    public string time = string.Empty;           //time

    // 초기화
    public void Init()
    {
        // Stores whole Unix seconds as text. Calling Init again refreshes the value, which changes
        // any key made afterwards.
        time = GetCurrentTimestamp().ToString();
    }

    // iC&GM External URL
    public void OpenURL()
    {
        // Values are URL escaped, so a name containing & or = does not change how the query is
        // split.
        string URL = "https://cs.icgm.co.kr/?";
        URL += "cpid=" + EscapeValue(cpid);
        URL += "&serviceid=" + EscapeValue(serviceid);
        URL += "&userid=" + EscapeValue(userid);
        URL += "&playerid=" + EscapeValue(playerid);
        URL += "&serverid=" + EscapeValue(serverid);
        URL += "&servername=" + EscapeValue(servername);
        URL += "&appversion=" + EscapeValue(appversion);
        URL += "&storesid=" + EscapeValue(storesid);
        URL += "&username=" + EscapeValue(username);
        URL += "&playername=" + EscapeValue(playername);
        URL += "&lang=" + EscapeValue(lang);
        URL += "&time=" + EscapeValue(time);
        URL += "&encryptkey=" + EscapeValue(encryptkey);
        Application.OpenURL(URL);
    }

    /// <summary>
    /// Null becomes an empty value; other text is percent-encoded by Uri.EscapeDataString, so a
    /// space becomes %20.
    /// </summary>
    private static string EscapeValue(string value)
    {
        return value == null ? string.Empty : Uri.EscapeDataString(value);
    }

    // 타임스탬프 계산하기
    public static long GetCurrentTimestamp()
    {
        // The cast truncates fractional seconds, so 90.7 seconds past the epoch gives 90.
        DateTime axisDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (long)(DateTime.UtcNow - axisDateTime).TotalSeconds;
    }

    #region For Encryption
    public void CreateLocalEncryptKey(string strKey)
    {
        Debug.LogWarning("This function is not completely secure! It is recommended to work on the server!");

        // The inputs are joined with no separators in the order cpid, strKey, serviceid, userid,
        // time, so the same order is needed to reproduce the key.
        string str = cpid + strKey + serviceid + userid + time;
        encryptkey = GetMD5(str);
    }

    // MD5 Hash 로직 구현
    public string GetMD5(string input)
    {
        MD5 md5 = MD5.Create();
        byte[] inputBytes = Encoding.UTF8.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder sb = new StringBuilder();
        // Each byte becomes two lowercase hex digits, so the 16-byte MD5 hash yields a
        // 32-character string.
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
    #endregion
}
