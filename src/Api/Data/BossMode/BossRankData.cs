using UnityEngine;
using System;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Api.Data.BossMode {
    /// <summary>
    /// Loadout snapshot of one hero sent with a boss-mode score; if the hero is not found, every
    /// field but hero keeps its default.
    /// </summary>
    [System.Serializable]
    public class BossRankHero
    {
        public CommonData.HERO hero;        //영웅
        public int hero_level;              //영웅 레벨
        public CommonData.WEAPON_CODE weapon_type;  //무기
        public int weapon_level;            //무기 레벨
        public int weapon_enchant;          //무기 강화 레벨
        public string weapon_option;        //무기 옵션
        public CommonData.ARMOR_CODE costume_head;  //코스튬 - 머리
        public CommonData.ARMOR_CODE costume_body;  //코스튬 - 몸

        public BossRankHero(CommonData.HERO h) {
            hero = h;
            Hero heroData = HeroData.Instance.GetHero(h);
            if(heroData != null) {
                hero_level = heroData.level;
                // The weapon is used without a null check, so a found hero must have an attached
                // weapon.
                Weapon weapon = heroData.AttachedWeapon();
                weapon_type = weapon.weaponCode;
                // The server counts weapon levels from 1 and the client from 0, so client level 0
                // is sent as 1.
                weapon_level = weapon.weaponLevel + 1;      //서버에선 1부터 시작
                weapon_enchant = weapon.enchantLevel;
                List<EquipmentAbility> abilitys = weapon.abilitys;
                if(abilitys != null) {
                    for (int idx = 0, cnt = abilitys.Count; idx < cnt; ++idx) {
                        EquipmentAbility ab = abilitys[idx];
                        // weapon_option starts null and concatenation treats null as empty, so the
                        // first ability name starts the string.
                        weapon_option += CommonData.ABILITY_NAME(ab.ability, ab.value);
                        // Commas go only between entries, so three abilities give "a,b,c"; no
                        // abilities leave weapon_option null.
                        if(idx != cnt - 1) {
                            weapon_option += ",";
                        }
                    }
                }

                costume_head = heroData.AttachedHead();
                costume_body = heroData.AttachedBody();
            }
        }

    }

    /// <summary>
    /// Score registration payload; rank_idx stays 0 when the one-argument constructor is used.
    /// </summary>
    [System.Serializable]
    public class BossRankRegistData
    {
        public int rank_idx;                    //랭킹 인덱스
        public string game_id;                  //게임ID
        public long score;                      //점수
        public List<BossRankHero> heros;        //영웅 리스트

        public BossRankRegistData(long s) {
            score = s;
            initData();
        }

        public BossRankRegistData(int rankIdx, long s) {
            rank_idx = rankIdx;
            score = s;
            initData();
        }

        /// <summary>
        /// Always sends exactly three heroes in the fixed order knight, archer, wizard.
        /// </summary>
        private void initData() {
            game_id = Service.GameServiceManager.Instance.GameID;
            heros = new List<BossRankHero>();
            heros.Add(new BossRankHero(CommonData.HERO.KNIGHT));
            heros.Add(new BossRankHero(CommonData.HERO.ARCHER));
            heros.Add(new BossRankHero(CommonData.HERO.WIZARD));
        }
    }

    /// <summary>
    /// Response for the daily time-attack ranking; state is the API result code, not the ranking
    /// state.
    /// </summary>
    [System.Serializable]
    public class TimeAttackInfoData
    {
        public int state;           //API 호출 결과
        public TimeAttackInfo info; //랭킹 정보
        public List<string> rewards;//타임 어택 공식 랭킹 보상
        public bool is_finish;      //오늘분 타임 어택 완료 여부
        public int my_best_score;   //오늘 플레이한 기록 중 가장 높은 점수
    }

    [System.Serializable]
    public class TimeAttackInfo
    {
        public int idx;             //랭킹 번호
        public float play_time;     //타임 어택 제한 시간
        public CommonData.MONSTER boss_type; //타임 어택 보스 종류
        public string start_date;   //타임 어택 시작 날짜
        public string end_date;     //타임 어택 종료 날짜
        public int key_count;       //라운드 진행 수
        /// <summary>
        /// Ranking period state as a string, separate from the integer result code in
        /// TimeAttackInfoData.
        /// </summary>
        public string state;        //New / OLD / FUTURE
        public string regist_date;  //등록 날짜
        public string update_date;  //갱신 날짜
    }

}
