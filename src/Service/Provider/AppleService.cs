using UnityEngine;
using SelvaTec.Common;
using System.Runtime.InteropServices;
using System;

namespace SelvaTec.Service
{
    namespace Provider
    {
        public class AppleService : BaseProvider
        {
            [DllImport("__Internal")]
            public static extern void SaveCloudService(string data, string time);

            [DllImport("__Internal")]
            public static extern void LoadCloudService();

            [DllImport("__Internal")]
            public static extern void OpenLeaderboard(string boardName);

            /// <summary>
            /// Entries are matched by position to the ACHIEVEMENTS enum value, so a new identifier
            /// must go at the same index as its enum member.
            /// </summary>
            private string[] achievementsCode =
        {
        "com.selvatec.heroc.achievement1", //원시의 부름
        "com.selvatec.heroc.achievement2", //초원을 달리는 자
        "com.selvatec.heroc.achievement3",  //길고 긴 모험
        "com.selvatec.heroc.achievement4",  //용사
        "com.selvatec.heroc.achievement5",  //싶어 죽겠지
        "com.selvatec.heroc.achievement6",  // 사하라의 눈밭
        "com.selvatec.heroc.achievement7",  // 별이 빛나는 밤
        "com.selvatec.heroc.achievement8",  // 허무한 유산
        "com.selvatec.heroc.achievement9",  // 괴물 농장
        "com.selvatec.heroc.achievement10",  // 더 험난한 파도
        "com.selvatec.heroc.achievement11",  // 몬스터 1000 마리 처치
        "com.selvatec.heroc.achievement12",  // 험난한 파도도 넘어선 자
        "com.selvatec.heroc.achievement13",  // 후천적 각성자
        "com.selvatec.heroc.achievement14",  //용사의 출발
        "com.selvatec.heroc.achievement15",  //험난한 탑
        "com.selvatec.heroc.achievement16",  //스타라이트
        "com.selvatec.heroc.achievement17",  //불꽃 놀이
        "com.selvatec.heroc.achievement18",  //필멸의 저주
        "com.selvatec.heroc.achievement19",  //더더욱 험난한 파도
        "com.selvatec.heroc.achievement20",  // 처치 3000마리
        "com.selvatec.heroc.achievement21",  // 황혼을 가로지르다
        "com.selvatec.heroc.achievement22",  //물 한 방울에 감사하는 우기
        "com.selvatec.heroc.achievement23",  //여명
        "com.selvatec.heroc.achievement24",  //경지에 오르다
        "com.selvatec.heroc.achievement25",  //금관의 방
        "com.selvatec.heroc.achievement26",  //대정령림수 처치
        "com.selvatec.heroc.achievement27",  //유적을 탐험하는 자
        "com.selvatec.heroc.achievement28",  //성전 수호자
        "com.selvatec.heroc.achievement29",  //몬스터 5000마리 처치
        "com.selvatec.heroc.achievement30",  // 정령림의 제단
        "com.selvatec.heroc.achievement31",   // 고난의 시작
        "com.selvatec.heroc.achievement32",  // 새벽에서 낮 시까지
        "com.selvatec.heroc.achievement33",  // 불의자
        "com.selvatec.heroc.achievement34",  // 전직의 각성
        "com.selvatec.heroc.achievement35",  // 황금 전쟁
        "com.selvatec.heroc.achievement36",  // 사이클롭스 격추 왼눈
        "com.selvatec.heroc.achievement37",  // 사이클롭스 격추 오른눈
        "com.selvatec.heroc.achievement38",  // 기갑대를 파괴하다 왼쪽
        "com.selvatec.heroc.achievement39",  // 기갑대를 파괴하다 오른쪽
        "com.selvatec.heroc.achievement40",  // 강철핵 파괴
        "com.selvatec.heroc.achievement41",  // 무심해의 꼭대기
        "com.selvatec.heroc.achievement42",  //딥티스의 저주
        "com.selvatec.heroc.achievement43",  // 승승장구
        "com.selvatec.heroc.achievement44",  // 몬스터 처치 10000
        "com.selvatec.heroc.achievement45",  // 무적의 바람개비
        "com.selvatec.heroc.achievement46",  // 천년의 빙하 넘어선 자
        "com.selvatec.heroc.achievement47",  // 질주의 본능
        "com.selvatec.heroc.achievement48",  // 손위에 있잖아
        "com.selvatec.heroc.achievement49", // 달빛에어린 약속
        "com.selvatec.heroc.achievement50",  // 나는야 숙지전사
        "com.selvatec.heroc.achievement51",  //  전직의 달인
        "com.selvatec.heroc.achievement52",  // 보살의 가호
        "com.selvatec.heroc.achievement53",  // 초보 지휘관
        "com.selvatec.heroc.achievement54",  // 지휘관
        "com.selvatec.heroc.achievement55",  // 우주 전쟁 DLC (나를 구하러 온 기사들)
        "com.selvatec.heroc.achievement56",
        "com.selvatec.heroc.achievement57",
        "com.selvatec.heroc.achievement58",  // 전직자 DLC
        "com.selvatec.heroc.achievement59",
        "com.selvatec.heroc.achievement60",
        "com.selvatec.heroc.achievement61",
        "com.selvatec.heroc.achievement62",
        "com.selvatec.heroc.achievement63",  // 형제의 끝 무덤
        "com.selvatec.heroc.achievement64",  // 고대인의 무덤
        "com.selvatec.heroc.achievement65",  // 타일란트
        "com.selvatec.heroc.achievement66",  // 타르 제단
        "com.selvatec.heroc.achievement67",  // 지상의 전쟁
        "com.selvatec.heroc.achievement68", // 시간을 달리는 영웅
        "com.selvatec.heroc.achievement69", // 숙련된 무기상인
        "com.selvatec.heroc.achievement70", // 위대한 무기상인
        "com.selvatec.heroc.achievement71", // 어둠을물리친용사
        "com.selvatec.heroc.achievement72",// 어둠의 유적탐험가
        "com.selvatec.heroc.achievement73" //어둠의 차원탈출
    };

            public override string AchievementCode(GameServiceManager.ACHIEVEMENTS achi)
            {
                string result = string.Empty;
                int idx = (int)achi;

                // An enum value past the end of the table returns an empty string instead of
                // throwing.
                if ((idx >= 0) && (idx < achievementsCode.Length))
                {
                    result = achievementsCode[idx];
                }

                return result;
            }

            public override string LeaderboardID(CommonData.STAGE_TYPE st)
            {
                string leaderboardId = string.Empty;

                // Stage types without their own case all share the default board.
                switch (st)
                {
                    case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                        leaderboardId = "com.selvatec.heroc.rank.forestofwarrior";

                        break;

                    case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                        leaderboardId = "com.selvatec.heroc.endlessdesert";

                        break;


                    case CommonData.STAGE_TYPE.FANTASY_FOREST:
                        leaderboardId = "com.selvatec.heroc.rank.forestoffantasy";

                        break;
			
                    case CommonData.STAGE_TYPE.GRAVE_TOMB:
                        leaderboardId = "com.selvatec.heroc.rank.gravethumbs";

                        break;

                    case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                        leaderboardId = "com.selvatec.heroc.rank.hellfirehill";

                        break;

                    default:
                        leaderboardId = "com.selvatec.heroc.rank.travel";

                        break;
                }

                return leaderboardId;
            }

            protected override void ShowLeaderboardProc(CommonData.STAGE_TYPE st)
            {
                string boardName = LeaderboardID(st);
                // An empty board ID skips the native call, so no leaderboard is opened for it.
                if (!string.Empty.Equals(boardName))
                {
                    OpenLeaderboard(boardName);
                }
            }

            protected override void CloudSaveProc(string data)
            {
                // The "HH" format is a 24-hour clock, so 01:00 and 13:00 produce distinct text.
                SaveCloudService(data, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            protected override void CloudLoadProc()
            {
                LoadCloudService();
            }
        }
    }
}
