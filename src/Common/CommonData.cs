/*
 * Holds the game's balance constants, the enums that code heroes, monsters, items, stages and
 * screen states, and small static helpers that turn those codes into numbers or localized display
 * text. Most helpers are one switch over a code and fall back to an empty string, 0 or a NONE
 * value for any code they do not list. Text comes from Language.Instance, and the level-based
 * helpers read GameData.Instance, HeroData.Instance or StageData.Instance on every call. Init must
 * run before IsMax, and before the MaxAbilityDisplay overloads that call it, because it builds the
 * index lists IsMax searches. The ability tables, their index lists and the monster skill
 * instances are static and shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

using SelvaTec.Lang;
using SelvaTec.IAP;
using SelvaTec.Api.Data.Balance;
using SelvaTec.Save;
using SelvaTec.Api.Data;
using SelvaTec.Skill;

namespace SelvaTec.Common
{
	/// <summary>
	/// Everything in this class is a constant, a nested type or a static member, so it works as a
	/// global namespace of shared data rather than as an object with per-instance state.
	/// </summary>
	public class CommonData
	{
		// 밸런스에 사용하는 상수들
		public const float GRADE_UP_TERM = 50f; // GradeUp 판정 거리
		public const float SCROLL_SPEED = 3.9f; // 스크롤 속도
		public const float HERO_MOVE_SPEED = 7f; // 영웅 이동 속도

		public const int REST_REWARD = 10; // Rest 광고 보상
		public const int FORGE_AD_REWARD = 180; // Forge 광고 보상
		public const int FORGE_COMPLETE_DIAMOND = 10; // Forge 즉시 완료 다이아 갯수
		public const string KEY_PUSH_KEY = "PUSH_KEY"; // GCM Push Key Save Key

		public const int LEVEL_UPGRADE_TERM = 5; // Hero LevelUp광고 횟수
		/// <summary>
		/// LEVEL_UPGRADE_GOLD and LEVEL_UPGRADE_EXTRA_GOLD are read by GetLevelupPrice. Each
		/// finished block of five levels adds LEVEL_UPGRADE_GOLD, plus 100 for every block after
		/// the first, to the per-level base before it is multiplied by the level.
		/// </summary>
		public const int LEVEL_UPGRADE_GOLD = 500; // LevelUp시 최초 계산되는 GOLD 수치
		public const int LEVEL_UPGRADE_EXTRA_GOLD = 100; // LevelUp시 5 Last 증가 비용

        public const int DROP_GOLD_UP_TERM = 5; // 5% Last 골드 드랍 증가
        public const int DROP_GOLD_UP_GOLD = 50; // Last 골드 증가량

		public const int TRAVEL_POINT_MONSTER = 1; // 몬스터 처치시 여정포인트
		public const int TRAVEL_POINT_BOSS = 5; // 보스 처치시 여정포인트
		public const int TRAVEL_POINT_ACHIVEMENT_COMPLETE = 200; // 업적달성시 여정포인트
		public const int TRAVEL_POINT_LEVEL_CLEAR = 300; // 스테이지 클리어시 여정포인트

		/// <summary>
		/// The fever constants come in knight, archer and wizard triples. They are handed out only
		/// through the GetFever* switches, which return 0 for HERO.NONE and HERO.MONSTER.
		/// </summary>
		public const float FEVER_CHARGE_KNIGHT_ATTACK = 0.03f;
		public const float FEVER_CHARGE_ARCHER_ATTACK = 0.025f;
		public const float FEVER_CHARGE_WIZARD_ATTACK = 0.02f;

		public const float FEVER_CHARGE_KNIGHT_SIDE = 0.003f;
		public const float FEVER_CHARGE_ARCHER_SIDE = 0.003f;
		public const float FEVER_CHARGE_WIZARD_SIDE = 0.003f;

		public const float FEVER_SKILL_COOL_KINGHT = 0.5f;
		public const float FEVER_SKILL_COOL_ARCHER = 0.2f;
		public const float FEVER_SKILL_COOL_WIZARD = 0.3f;

		public const float FEVER_TIME_KNIGHT = 7f;
		public const float FEVER_TIME_ARCHER = 4f;
		public const float FEVER_TIME_WIZARD = 6f;

		public const float FEVER_CHARGE_KNIGHT_SKILL = 0.1f;
		public const float FEVER_CHARGE_ARCHER_SKILL = 0.15f;
		public const float FEVER_CHARGE_WIZARD_SKILL = 0.05f;

        public const int WEAPON_LEVEL_LIMIT = 30; // 무기강화 레벨 상한치
		public const int WEAPON_ENCHANT_LIMIT = 5; // 무기 옵션 슬롯 상한치
		public const int OPTION_ENCHANT_LIMIT = 10; // 옵션 강화 횟수 상한치
		public const int OPTION_DIAMOND_LIMIT = 5; // 옵션 다이아 강화 횟수 상한치

		/// <summary>
		/// These private values are read only by ReEnchantOptionStone and ReEnchantOptionDia below.
		/// </summary>
		private const int RE_OPTION_STONE = 5;
		private const int RE_OPTION_STONE_LIMIT = 10;
		private const int RE_OPTION_DIAMOND = 2;
		private const int RE_OPTION_DIAMOND_LIMIT = 5;

		/// <summary>
		/// The durations are written as a count times 60, so AUTO_PLAY_TIME is 600, GOLD_HIT_TIME
		/// is 300 and CRITICAL_TIME and POWER_TIME are 120, in whatever time unit callers measure.
		/// </summary>
		public const float AUTO_PLAY_TIME = 10 * 60; // 오토버프 제공 시간
		public const float GOLD_HIT_TIME = 5 * 60; // 황금몬스터 제공 시간
		public const int GOLD_HIT_REWARD = 5; // 황금몬스터 제공 갯수
		public const float GOLD_HIT_LEVEL_PER = 0.1f;
		public const float CRITICAL_TIME = 2f * 60;
		public const float CRITICAL_PER = 1f;
		public const float POWER_TIME = 2f * 60;
		public const float POWER_PER = 2f;
		public const float SPEED_TIME = 5f * 60;
		public const int STAGE_CLEAR_GOLD = 5000;
		/// <summary>
		/// AD_TERM_MIN is also the inclusive lower bound of RollCount, which draws from 15 up to
		/// 19.
		/// </summary>
		public const int AD_TERM_MIN = 15;
		public const int AD_PROPERTY_TERM_MIN = 60;
		public const int AD_MAX_CHAIN_COUNT = 3;
        public const int HERO_GRADE_1 = 30; // 영웅 등급 1
        public const int HERO_GRADE_2 = 100; // 영웅 등급 2
        public const int HERO_GRADE_3 = 500; // 영웅 등급 3
        /// <summary>
        /// Besides naming a grade, HERO_GRADE_4 caps GetLevelupPrice: every level above 1000 is
        /// priced at a flat 4,500,000,000 instead of by formula.
        /// </summary>
        public const int HERO_GRADE_4 = 1000; // 영웅 등급 4

        public const float FORGE_REWARD_PER = 0.2f; // Forge 아이템 획득 레이트
        public const float FORGE_REWARD_ENCHANT_STONE = 0.1f; // Forge 강화석 획득 레이트
        public const float FORGE_REWARD_WEAPON_COIN = 0.01f; // Forge 무기코인 획득 레이트
        public const float FORGE_REWARD_DIAMOND = 0.05f; // Forge 다이아 획득 레이트

        /// <summary>
        /// Ids are grouped by stage. A stage's boss takes the round hundred (stage 2 boss is 200)
        /// and the next stage's regular monsters continue from just above it. BossName(STAGE_TYPE)
        /// maps each stage to these boss values.
        /// </summary>
        public enum MONSTER
        {
            NONE = 0,

            // 1 Stage
            SLIME_BLUE = 1,
            SLIME_RED = 2,
            CHICKEN = 3,
            GOBLIN = 4,
            GOBLIN_WARRIOR = 5,
            GOBLIN_WIZARD = 6,
            
            GOBLIN_BOSS = 100,
            
            // 2 Stage 
            BALD_EAGLE = 101,
            CACTUS_BOXING = 102,
            DESERT_FOX = 103,
            SAND_MAN = 104,
            CACTUS_WIZARD = 105,
        
            DESERT_SNAKE_BOSS = 200,
            
            // 3 Stage
            ELF_ARCHER = 201,
            ELF_WARRIOR = 202,
            FREAK_BEE = 203,
            GIANT_RABBIT = 204,
            TINKER_BELL = 205,

            FREAK_BEE_BOSS = 300,

            // 4 Stage
            ZOMBIE = 301,
            GHOUL = 302,
            GRAVE_WATCHER = 303,
            MUMMY = 304,
            SKELETON_WIZARD = 305,

            MUMMY_BOSS = 400,
            
            // 5 Stage
            TINY_FIRE_DEMON = 401,
            TINY_STONE_DEMON = 402,
            FIRE_DEMON = 403,
            STONE_DEMON = 404,
            GRAY_DRAGON = 405,
            GREEN_DRAGON = 406,
            RED_DRAGON = 407,

            DRAGON_BOSS = 500
        }

		/// <summary>
		/// KNIGHT, ARCHER and WIZARD pick the per-hero fever values. NONE and MONSTER reach no case
		/// in those switches and yield 0.
		/// </summary>
		public enum HERO
		{
			NONE = 0,
			KNIGHT = 1,
			ARCHER = 2,
			WIZARD = 3,
			MONSTER = 1000
		}

		/// <summary>
		/// Codes sit in thousand blocks per hero and part, each starting at the matching ARMOR_PART
		/// value. CostumeClass sorts by these ranges (1001–2999, 3001–4999, 5001 and up), so a new
		/// code must stay inside its block to be sorted correctly.
		/// </summary>
		public enum ARMOR_CODE
		{
			NONE = 0,
			ARMOR_KH0001 = 1001,
			ARMOR_KH0002 = 1002,
			ARMOR_KH0003 = 1003,
			ARMOR_KH0004 = 1004,
			ARMOR_KH0005 = 1005,
			ARMOR_KH0006 = 1006,
			ARMOR_KH0007 = 1007,
			ARMOR_KH0008 = 1008,
			ARMOR_KH0009 = 1009,
			ARMOR_KH0010 = 1010,
			ARMOR_KH0011 = 1011,
			ARMOR_KH0012 = 1012,
			ARMOR_KH0013 = 1013,
			ARMOR_KH0014 = 1014,
			ARMOR_KH0015 = 1015,
			ARMOR_KH0016 = 1016,
			ARMOR_KH0017 = 1017,
			ARMOR_KH0018 = 1018,
			ARMOR_KH0019 = 1019,
			ARMOR_KH0020 = 1020,
			ARMOR_KH0021 = 1021,
			ARMOR_KH0022 = 1022,
			ARMOR_KH0023 = 1023,
			ARMOR_KH0024 = 1024,
			ARMOR_KH0025 = 1025,
			ARMOR_KH0026 = 1026,
			ARMOR_KB0001 = 2001,
			ARMOR_KB0002 = 2002,
			ARMOR_KB0003 = 2003,
			ARMOR_KB0004 = 2004,
			ARMOR_KB0005 = 2005,
			ARMOR_KB0006 = 2006,
			ARMOR_KB0007 = 2007,
			ARMOR_KB0008 = 2008,
			ARMOR_KB0009 = 2009,
			ARMOR_KB0010 = 2010,
			ARMOR_KB0011 = 2011,
			ARMOR_AH0001 = 3001,
			ARMOR_AH0002 = 3002,
			ARMOR_AH0003 = 3003,
			ARMOR_AH0004 = 3004,
			ARMOR_AH0005 = 3005,
			ARMOR_AH0006 = 3006,
			ARMOR_AH0007 = 3007,
			ARMOR_AH0008 = 3008,
			ARMOR_AH0009 = 3009,
			ARMOR_AH0010 = 3010,
			ARMOR_AH0011 = 3011,
			ARMOR_AH0012 = 3012,
			ARMOR_AH0013 = 3013,
			ARMOR_AH0014 = 3014,
			ARMOR_AH0015 = 3015,
			ARMOR_AH0016 = 3016,
			ARMOR_AH0017 = 3017,
			ARMOR_AH0018 = 3018,
			ARMOR_AH0019 = 3019,
			ARMOR_AH0020 = 3020,
			ARMOR_AH0021 = 3021,
			ARMOR_AH0022 = 3022,
			ARMOR_AH0023 = 3023,
			ARMOR_AH0024 = 3024,
			ARMOR_AH0025 = 3025,
			ARMOR_AB0001 = 4001,
			ARMOR_AB0002 = 4002,
			ARMOR_AB0003 = 4003,
			ARMOR_AB0004 = 4004,
			ARMOR_AB0005 = 4005,
			ARMOR_AB0006 = 4006,
			ARMOR_AB0007 = 4007,
			ARMOR_AB0008 = 4008,
			ARMOR_WH0001 = 5001,
			ARMOR_WH0002 = 5002,
			ARMOR_WH0003 = 5003,
			ARMOR_WH0004 = 5004,
			ARMOR_WH0005 = 5005,
			ARMOR_WH0006 = 5006,
			ARMOR_WH0007 = 5007,
			ARMOR_WH0008 = 5008,
			ARMOR_WH0009 = 5009,
			ARMOR_WH0010 = 5010,
			ARMOR_WH0011 = 5011,
			ARMOR_WH0012 = 5012,
			ARMOR_WH0013 = 5013,
			ARMOR_WH0014 = 5014,
			ARMOR_WH0015 = 5015,
			ARMOR_WH0016 = 5016,
			ARMOR_WH0017 = 5017,
			ARMOR_WH0018 = 5018,
			ARMOR_WH0019 = 5019,
			ARMOR_WH0020 = 5020,
			ARMOR_WH0021 = 5021,
			ARMOR_WH0022 = 5022,
			ARMOR_WB0001 = 6001,
			ARMOR_WB0002 = 6002,
			ARMOR_WB0003 = 6003,
			ARMOR_WB0004 = 6004,
			ARMOR_WB0005 = 6005,
			ARMOR_WB0006 = 6006,
			ARMOR_WB0007 = 6007,
			ARMOR_WB0008 = 6008,
			ARMOR_WB0009 = 6009,
		};

		/// <summary>
		/// Weapon codes follow the same layout, one thousand block per hero, numbered 1 to 30
		/// inside each block.
		/// </summary>
		public enum WEAPON_CODE
		{
			NONE = 0,
			WEAPON_K0001 = 1001,
			WEAPON_K0002 = 1002,
			WEAPON_K0003 = 1003,
			WEAPON_K0004 = 1004,
			WEAPON_K0005 = 1005,
			WEAPON_K0006 = 1006,
			WEAPON_K0007 = 1007,
			WEAPON_K0008 = 1008,
			WEAPON_K0009 = 1009,
			WEAPON_K0010 = 1010,
			WEAPON_K0011 = 1011,
			WEAPON_K0012 = 1012,
			WEAPON_K0013 = 1013,
			WEAPON_K0014 = 1014,
			WEAPON_K0015 = 1015,
			WEAPON_K0016 = 1016,
			WEAPON_K0017 = 1017,
			WEAPON_K0018 = 1018,
			WEAPON_K0019 = 1019,
			WEAPON_K0020 = 1020,
			WEAPON_K0021 = 1021,
			WEAPON_K0022 = 1022,
			WEAPON_K0023 = 1023,
			WEAPON_K0024 = 1024,
			WEAPON_K0025 = 1025,
			WEAPON_K0026 = 1026,
			WEAPON_K0027 = 1027,
			WEAPON_K0028 = 1028,
			WEAPON_K0029 = 1029,
			WEAPON_K0030 = 1030,
			WEAPON_A0001 = 2001,
			WEAPON_A0002 = 2002,
			WEAPON_A0003 = 2003,
			WEAPON_A0004 = 2004,
			WEAPON_A0005 = 2005,
			WEAPON_A0006 = 2006,
			WEAPON_A0007 = 2007,
			WEAPON_A0008 = 2008,
			WEAPON_A0009 = 2009,
			WEAPON_A0010 = 2010,
			WEAPON_A0011 = 2011,
			WEAPON_A0012 = 2012,
			WEAPON_A0013 = 2013,
			WEAPON_A0014 = 2014,
			WEAPON_A0015 = 2015,
			WEAPON_A0016 = 2016,
			WEAPON_A0017 = 2017,
			WEAPON_A0018 = 2018,
			WEAPON_A0019 = 2019,
			WEAPON_A0020 = 2020,
			WEAPON_A0021 = 2021,
			WEAPON_A0022 = 2022,
			WEAPON_A0023 = 2023,
			WEAPON_A0024 = 2024,
			WEAPON_A0025 = 2025,
			WEAPON_A0026 = 2026,
			WEAPON_A0027 = 2027,
			WEAPON_A0028 = 2028,
			WEAPON_A0029 = 2029,
			WEAPON_A0030 = 2030,
			WEAPON_W0001 = 3001,
			WEAPON_W0002 = 3002,
			WEAPON_W0003 = 3003,
			WEAPON_W0004 = 3004,
			WEAPON_W0005 = 3005,
			WEAPON_W0006 = 3006,
			WEAPON_W0007 = 3007,
			WEAPON_W0008 = 3008,
			WEAPON_W0009 = 3009,
			WEAPON_W0010 = 3010,
			WEAPON_W0011 = 3011,
			WEAPON_W0012 = 3012,
			WEAPON_W0013 = 3013,
			WEAPON_W0014 = 3014,
			WEAPON_W0015 = 3015,
			WEAPON_W0016 = 3016,
			WEAPON_W0017 = 3017,
			WEAPON_W0018 = 3018,
			WEAPON_W0019 = 3019,
			WEAPON_W0020 = 3020,
			WEAPON_W0021 = 3021,
			WEAPON_W0022 = 3022,
			WEAPON_W0023 = 3023,
			WEAPON_W0024 = 3024,
			WEAPON_W0025 = 3025,
			WEAPON_W0026 = 3026,
			WEAPON_W0027 = 3027,
			WEAPON_W0028 = 3028,
			WEAPON_W0029 = 3029,
			WEAPON_W0030 = 3030
		};

		/// <summary>
		/// A struct pairs one rolled ability with its value, so it is copied on assignment. The
		/// MaxAbilityDisplay and ABILITY_NAME overloads that take it only unpack the two fields and
		/// forward them.
		/// </summary>
		public struct EquipmentAbilityState
		{
			public EQUIPMENT_ABILITY	ability;
			public float				value;

			public EquipmentAbilityState( EQUIPMENT_ABILITY a, float v )
			{
				ability = a;
				value = v;
			}
		}

		public enum FEVER_STATE
		{
			IDLE = 0,
			CHARGE,
			FEVER
		}

		/// <summary>
		/// Pet codes are grouped by hundreds, four per stage in the 100 to 500 blocks, with one
		/// more entry at 601.
		/// </summary>
		public enum PET_CODE
		{
			NONE = 0,

			RED_SLIME		= 101,
			BLUE_SLIME		= 102,
			THIEF_GOBLIN	= 103,
			BLUE_BIRD		= 104,

			DESERT_EAGLE	= 201,
			FOCUS_HOURGLASS	= 202,
			RAGE_HOURGLASS	= 203,
			GOLD_SAND		= 204,
			
			BEE				= 301,
			FAIRY			= 302,
			MAKUS_EYE		= 303,
			WHITE_BIRD		= 304,

			ZOMBIE			= 401,
			GHOST			= 402,
			DEATH_DRAGON	= 403,
			ANCIENT_SWORD	= 404,

			BABY_DRAGON		= 501,
			TINY_FIRE_DEMON	= 502,
			TINY_STONE_DEMON= 503,
			FIRE_DEMON		= 504,

			OU		= 601
		}

		public enum PET_STATE
		{
			LOCK = 0,
			READY,
			ACTIVE
		}

		public enum HERO_ATTACK_TYPE
		{
			NONE = 0,
			SWORD,
			ARROW,
			FIREBALL
		}

		/// <summary>
		/// Only a subset of these codes has a display name in PropertyName. The token codes
		/// 1501–1505 pair one to one with the five playable STAGE_TYPE values through
		/// StageToPropertyCode.
		/// </summary>
		public enum PROPERTY_CODE
		{
			NONE = 0,

			GOLD = 1001,
			DIAMOND = 1002,
			WEAPON = 1003,
			AMOR = 1004,
			PET = 1005,
			LOBBY = 1006,
			ENCHANT_STONE = 1007,
			KEY = 1008,

			STAGE_TOKEN = 1500,
			LEAF_OF_LIFE = 1501,
			SAND_OF_GOLD = 1502,
			TEARS_OF_FOREST = 1503,
			BONE_OF_DEATH = 1504,
			ESSENCE_OF_FIRE = 1505,
			
			AD = 2001,
			INAPP = 2002,
			AUTO_PLAY_ITEM = 3001,
			GOLD_HIT_ITEM = 3002,
			CRITICAL_ITEM = 3003,
			POWER_ITEM = 3004,
			SPEED_ITEM = 3005,

			EVENT = 4001,
			PACKAGE = 5000,
			QUEST = 6001,

			COSTUME = 10000,
			PET_COUPON = 10001,
		}

		public static string BALANCE_TITLE = "기본값";

		/// <summary>
		/// Weapon option table. Init copies each entry's ability, in list order, into
		/// AbilitysIndex, so position i in both lists refers to the same entry; IsMax relies on
		/// that alignment to find an ability's limits. Each ability appears once here, and because
		/// IndexOf returns the first match, a duplicate entry would never be consulted.
		/// </summary>
		public static List<EquipmentAbility> Abilitys = new List<EquipmentAbility>()
		{
			new EquipmentAbility(EQUIPMENT_ABILITY.DAMAGE, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.SPEED, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.CRITICAL, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.GOLD, 1f, 0.01f, 0.1f),
			new EquipmentAbility(EQUIPMENT_ABILITY.FEVER_TIME, 1f, 1f, 3f),
			new EquipmentAbility(EQUIPMENT_ABILITY.STATE_OVER_IMMUNITY, 1f, 0.01f, 0.1f),
			new EquipmentAbility(EQUIPMENT_ABILITY.GOBLIN_BOSS_DAMAGE, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.DESERT_SNAKE_BOSS_DAMANGE, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.FREAK_BEE_BOSS_DAMAGE, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.MUMMY_BOSS_DAMAGE, 1f, 0.01f, 0.05f),
			new EquipmentAbility(EQUIPMENT_ABILITY.DRAGON_BOSS_DAMAGE, 1f, 0.01f, 0.05f)
		};

		/// <summary>
		/// The costume table has its own order and limits. IsMax searches it only for
		/// ITEM_TYPE.COSTUME, so the same ability can reach its maximum at a different value on a
		/// costume than on a weapon.
		/// </summary>
		public static List<EquipmentAbility> CostumeAbilitys = new List<EquipmentAbility>()
		{
			new EquipmentAbility(EQUIPMENT_ABILITY.GOBLIN_BOSS_DAMAGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.DESERT_SNAKE_BOSS_DAMANGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.FREAK_BEE_BOSS_DAMAGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.MUMMY_BOSS_DAMAGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.DRAGON_BOSS_DAMAGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.DAMAGE, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.SILENT_IMMUNITY, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.SPEED_DOWN_IMMUNITY, 1f, 0.01f, 0.2f),
			new EquipmentAbility(EQUIPMENT_ABILITY.GOLD, 1f, 0.01f, 0.2f)
		};

		/// <summary>
		/// Both index lists stay null until Init runs. IsMax reads them without a null check.
		/// </summary>
		private static List<EQUIPMENT_ABILITY> AbilitysIndex; // 무기 옵션 인덱스 리스트
		private static List<EQUIPMENT_ABILITY> CostumeAbilitysIndex; // 코스튬 옵션 인덱스 리스트

		/// <summary>
		/// Builds each index list only while it is still null, so repeated calls do nothing.
		/// Entries added to Abilitys or CostumeAbilitys after the first call are not reflected in
		/// the index lists.
		/// </summary>
		public static void Init()
		{
			// 무기 옵션 인덱스 리스트 생성
			if( AbilitysIndex == null )
			{
				AbilitysIndex = new List<EQUIPMENT_ABILITY>();
				for( int i = 0, size = Abilitys.Count; i < size; i++ )
				{
					EquipmentAbility ab = Abilitys[ i ];
					AbilitysIndex.Add( ab.ability );
				}
			}

			// 코스튬 옵션 인덱스 리스트 생성
			if( CostumeAbilitysIndex == null )
			{
				CostumeAbilitysIndex = new List<EQUIPMENT_ABILITY>();
				for( int i = 0, size = CostumeAbilitys.Count; i < size; i++ )
				{
					EquipmentAbility ab = CostumeAbilitys[ i ];
					CostumeAbilitysIndex.Add( ab.ability );
				}
			}
		}

        public static string HERO_NAME( HERO h)
        {
            return Language.Instance.Hero ( h );
        }

        /// <summary>
        /// The currency cases reuse the store-item names and the token cases reuse the stage token
        /// names, so a property and its matching store item display the same text. Codes with no
        /// case, such as NONE, AMOR, PET, LOBBY, STAGE_TOKEN, AD or PACKAGE, return an empty
        /// string.
        /// </summary>
        public static string PropertyName(PROPERTY_CODE code)
        {
            string s = string.Empty;

            switch (code)
            {
                case PROPERTY_CODE.GOLD:
                    s = Language.Instance.StoreItemName(CommonData.STORE_ITEM.GOLD);
                    break;
                case PROPERTY_CODE.DIAMOND:
                    s = Language.Instance.StoreItemName(CommonData.STORE_ITEM.DIAMOND);
                    break;
                case PROPERTY_CODE.WEAPON:
                    s = Language.Instance.StoreItemName(CommonData.STORE_ITEM.WEAPON_COIN);
                    break;
                case PROPERTY_CODE.ENCHANT_STONE:
                    s = Language.Instance.StoreItemName(CommonData.STORE_ITEM.ENCHANT_STONE);
                    break;
                case PROPERTY_CODE.KEY:
                    s = "열쇠";
                    break;
                case PROPERTY_CODE.AUTO_PLAY_ITEM:
                    s = "속도의 물약";
                    break;
                case PROPERTY_CODE.GOLD_HIT_ITEM:
                    s = "골드훔치기";
                    break;
                case PROPERTY_CODE.POWER_ITEM:
                    s = "힘의 물약";
                    break;
                case PROPERTY_CODE.CRITICAL_ITEM:
                    s = "치명타의 물약";
                    break;
                case PROPERTY_CODE.SPEED_ITEM:
                    s = "속도의 물약";
                    break;
                case PROPERTY_CODE.LEAF_OF_LIFE:
                    s = Language.Instance.Token(STAGE_TYPE.FOREST_OF_WARRIOR);
                    break;
                case PROPERTY_CODE.SAND_OF_GOLD:
                    s = Language.Instance.Token(STAGE_TYPE.ENDLESS_DESERT);
                    break;
                case PROPERTY_CODE.TEARS_OF_FOREST:
                    s = Language.Instance.Token(STAGE_TYPE.FANTASY_FOREST);
                    break;
                case PROPERTY_CODE.BONE_OF_DEATH:
                    s = Language.Instance.Token(STAGE_TYPE.GRAVE_TOMB);
                    break;
                case PROPERTY_CODE.ESSENCE_OF_FIRE:
                    s = Language.Instance.Token(STAGE_TYPE.HELLFIRE_HILL);
                    break;
            }

            return s;
        }

		/// <summary>
		/// Maps a stage to its token property; for example, GRAVE_TOMB gives BONE_OF_DEATH. ROOST,
		/// NONE and any other value give PROPERTY_CODE.NONE.
		/// </summary>
		public static PROPERTY_CODE StageToPropertyCode(STAGE_TYPE st)
		{
			PROPERTY_CODE pt = PROPERTY_CODE.NONE;

			switch(st)
			{
			case STAGE_TYPE.FOREST_OF_WARRIOR: pt = PROPERTY_CODE.LEAF_OF_LIFE; break;
			case STAGE_TYPE.ENDLESS_DESERT: pt = PROPERTY_CODE.SAND_OF_GOLD; break;
			case STAGE_TYPE.FANTASY_FOREST: pt = PROPERTY_CODE.TEARS_OF_FOREST; break;
			case STAGE_TYPE.GRAVE_TOMB: pt = PROPERTY_CODE.BONE_OF_DEATH; break;
			case STAGE_TYPE.HELLFIRE_HILL: pt = PROPERTY_CODE.ESSENCE_OF_FIRE; break;
			}

			return pt;
		}
        
		/// <summary>
		/// Each listed case passes the code through unchanged. NONE, GOLD_BUFF, RANDOM_TOKEN and
		/// the token items 100–104 never reach Language and come back as an empty string.
		/// </summary>
		public static string StoreItemName(STORE_ITEM code)
		{
			string s = string.Empty;
			
			switch(code)
			{
			case STORE_ITEM.AUTO_PLAY: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.GOLD_HIT: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.CRITICAL: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.POWER: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.SPEED: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.GOLD: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.WEAPON_COIN: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.ENCHANT_STONE: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.KEY: s = Language.Instance.StoreItemName(code); break;
			case STORE_ITEM.DIAMOND: s = Language.Instance.StoreItemName(code); break;
			}
			
			return s;
		}

		/// <summary>
		/// Reads PlayerPrefs under KEY_PUSH_KEY on every access and falls back to an empty string
		/// when no value has been stored under that key.
		/// </summary>
		public static string PUSH_KEY
		{
			get
			{
				return PlayerPrefs.GetString( KEY_PUSH_KEY, string.Empty );
			}
		}

		public enum SCROLL_DIRECTION
		{
			RIGHT_TO_LEFT = 0,
			LEFT_TO_RIGHT
		}

		public enum GAME_STATE
		{
			IDLE = 0,
			HERO_IN,
			BATTLE,
			HERO_OUT,
			BOSS_ACTION
		}

		public enum PLAY_STATE
		{
			PLAY = 0,
			WAIT,
			TIME_OVER,
			SKILL,
			MODE_OVER
		}

		public enum PLAYER_TYPE
		{
			NONE = 0,
			HERO,
			MONSTER,
			NPC
		}

		public enum GAME_MODE 
		{
			ROOST = 0,
			NORMAL,
			TIME_ATTACK,
			BOSS_RUSH
		}

		public enum STAGE_STATE
		{
			NORMAL = 0,
			BOSS_BATTLE,
			STAGE_CLEAR,
			TIME_ATTACK,
			BOSS_RUSH
		}

		public enum STORE_ITEM
		{
			NONE = 0,
			SPEED,
			GOLD_HIT,
			CRITICAL,
			POWER,
			AUTO_PLAY,
			GOLD,
			DIAMOND,
			WEAPON_COIN,
			ENCHANT_STONE,
			KEY,
			GOLD_BUFF,

			RANDOM_TOKEN = 99,

			LEAF_OF_LIFE = 100,
			SAND_OF_GOLD = 101,
			TEARS_OF_FOREST = 102,
			BONE_OF_DEATH = 103,
			ESSENCE_OF_FIRE = 104
		}
		
		public enum STAND_TYPE
		{
			GROUND = 0,
			FLY,
			FLY_GROUND
		}
		
		public enum BATTLE_TYPE
		{
			PART = 0,
			PHASE
		}

		public enum MONSTER_GROUP_STATE
		{
			PLAY = 0,
			MOVE,
			WAIT
		}

		public enum MONSTER_STATE
		{
			IDLE = 0,
			PLAY,
			SKILL,
			ABSOLUTE_SKILL,
			DIE,
			INVINCIBILITY
		}

		public enum UI_STATE
		{
            NONE = 0,
            OPEN_INVENTORY,
			SETUP,
            UNKNOWN_SHOP,
            TRAVEL_MAP,
            SYSTEM_MESSAGE,
            REWVIEW_MESSAGE,
            TRAVEL_RANK,
            STAT_VIEW,
            TIMEATTACK_RANK,
            LETTER,
            ACHIEVEMENT,
            ATTEND,
            FORGE,
            WEAPON_INFO,
            COSTUME_INFO,
            PET_INFO,
            SKILL_UP_INFO
		}

		public enum ARMOR_PART
		{
			KNIGHT_HEAD = 1001,
			KNIGHT_BODY = 2001,
			ARCHER_HEAD = 3001,
			ARCHER_BODY = 4001
		}

		public enum HERO_STATE
		{
			IDLE = 0,
			BATTLE,
			RUN,
			STATE_OVER,
			TIME_OVER,
			WAIT,
			PUSH_BACK,
            BATTLE_POS
		}

		public enum HERO_JUMP_STATE
		{
			STAND = 0,
			JUMP_UP,
			JUMP_DOWN,
			JUMP_STAY
		}

		public enum TARGET_GROUP
		{
			NONE = 0,
			FRIENDLY,
			ENEMY
		}
		
		public enum ATTACK_RANGE
		{
			BOTH = 0,
			SKY,
			GROUND
		}
		
		public enum DAMAGE_TYPE
		{
			NORMAL = 0, 
			CRITICAL,
			SKILL,
			MISS
		}

		public enum BLOW_TYPE
		{
			NONE = 0,
			SMALL,
			NORMAL,
			BIG
		}

		public enum EQUIPMENT_ABILITY
		{
			NONE = 0,
			DAMAGE,					//	공격력 증가
			SPEED,					//	공격속도 증가
			CRITICAL,				//	치명타 확률 증가
			GOLD,					//	Gold 획득량 증가
			FEVER_TIME,				//	Fever 유지시간 증가
			STATE_OVER_IMMUNITY,	//	상태이상 면역
			GOBLIN_BOSS_DAMAGE,		//	고블린 보스 공격력 증가
			DESERT_SNAKE_BOSS_DAMANGE,	//	사막뱀 보스 공격력 증가
			FREAK_BEE_BOSS_DAMAGE,	//	덜떨어진 벌 보스 공격력 증가
			MUMMY_BOSS_DAMAGE,		//	미라 보스 공격력 증가
			DRAGON_BOSS_DAMAGE,		//	드래곤 보스 공격력 증가
			ENCHANT_STONE_DROP,		//	강화석 드랍율 증가
			WEAPON_COIN_DROP,		//	무기코인 드랍율 증가
			SILENT_IMMUNITY,		//	침묵상태 저항
			POWER_DOWN_IMMUNITY,	//	공격력 감소 저항
			SPEED_DOWN_IMMUNITY,	//	공격속도 감소 저항
			FEVER_CHARGE,			//	Fever 차징속도 증가
			TOKEN_DROP,				//	스테이지 토근 획득 흭득률 증가
			FOREST_OF_WARRIOR_DAMAGE,	//	용사의 숲 공격력 증가
			ENDLESS_DESERT_DAMAGE,		//	끝없는 사막 공격력
			FANTASY_FOREST_DAMAGE,		//	환상숲 공격력
			GRAVE_TOMB_DAMAGE,			//	혹성의 무덤 공격력
			HELLFIRE_HILL_DAMAGE,		//	화염산 공격력
			FLY_MONSTER_DAMAGE,			//	비행 몬스터 공격력
			HEADSHOT_UP,				//	헤드샷 성공 확률
			AIMING_TIME,				//	조준 시간
			STRIKE_DAMAGE,				//	일격 스킬 공격력 증가
			METEOR_DAMAGE,				//	메테오 스킬 공격력 증가
			MULTISHOT_UP,				//	멀티샷 적용 확률 및 수량 증가
			STAN_RELEASE,				//	기절상태 저항
		}

		public enum ITEM_TYPE
		{
			NONE = 0,
			WEAPON,
			ARMOR_HEAD,
			ARMOR_BODY,
			COSTUME,
			PET
		}

		public enum ITEM_STATE
		{
			BEFORE = 0,
			LEVEL_LOCK,
			MATERIAL_LOCK,
			MAKING,
			COMPLETE,
			READY,
			ATTACHED
		}

		public enum SKILL_TYPE
		{
			EARTHQUAKE = 0,
			SPEED_UP_LV1,
			PERFACT_ATTACK,
			CRITICAL_ATTACK,
			MULTI_SHOT,
			ALL_ATTACK,
			STRONG_ATTACK,
			PROVOKE,
			CRITICAL_UP,
			HEAD_SHOT,
			ATTACK_SPEED_UP,
			AIMING_ATTACK,
			CURE_DEBUFF,
			ATTACK_POWER_UP,
			METEOR,
			ATTACK_SPEED_DOWN,
			ATTACK_POWER_DOWN,
			DEFENCE_UP,
			HEALING,
			SILENT,
			HEAD_SHOT_SUCCESS,
			HEAD_SHOT_FAIL,
			SNAKE_POISON,
			BEE_STINGER,
			MUMMY_BATS,
			BANDAGE_LOCK,
			FIRE_DAMAGE,
			SWORD,
			ARROW,
			MULTI_ARROW,
			FIREBALL,
			MULTI_FIREBALL,
			BEE_SCRATCH,
			NONE = 9999
		}

		public enum SKILL_CODE
		{
			NONE = 0,
			SKILL_0001,
			SKILL_0002,
			SKILL_0003,
			SKILL_0004,
			SKILL_0005,
			SKILL_0006,
			SKILL_0007,
			SKILL_0008,
			SKILL_0009,
			SKILL_0010
		}

		public enum SKILL_STATE
		{
			LOCK = 0,
			READY,
			ATTACHED
		}

		public enum NORMAL_ATTACK_TYPE
		{
			FRONT = 0, 
			OTHER,
			OTHER_ONCE,
			ALL, 
			ALL_ONCE,
			NONE,
			TARGET
		}

		public enum SKILL_TARGET
		{
			SELF = 0, 
			FRONT, 
			ALL_EXCEPT_FRONT, 
			ONE, 
			ONE_EXCEPT_ME, 
			ALL, 
			ALL_EXCPET_ME
		}

		public enum STAGE_TYPE
		{
			FOREST_OF_WARRIOR = 0, 
			ENDLESS_DESERT, 
			FANTASY_FOREST, 
			GRAVE_TOMB, 
			HELLFIRE_HILL,
			
			NONE = 9999,
			ROOST = 10000
		}

		public enum PET_ACT
		{
			IDLE = 0,
			FORWARD,
			PUSH_BACK
		}

		public enum COIN_DROP_TYPE
		{
			NORMAL = 0,
			BOSS,
			EVENT
		}

		public enum SKILL_ACTIVE_STATE
		{
			ACTIVE = 0,
			COOL
		}

		public enum STORE_EVENT
		{
			NONE = 0,
			DIAMOND,
			GOLD,
			MATERIAL
		}

		public enum PRODUCT_TYPE 
		{
			NONE = 0,

			DIAMOND = 100,
			WEAPON_COIN,
			ENCHANT_STONE,
			KEY,

			CHARACTER_KNIGHT = 201,
			CHARACTER_ARCHER = 231,
			CHARACTER_WIZARD = 261,

			SET_WEAPON_COIN1 = 301,
			SET_WEAPON_COIN2 = 302,
			SET_WEAPON_COIN3 = 303,
			SET_WEAPON_COIN4 = 304,
			SET_ENCHANT_STONE1 = 321,
			SET_ENCHANT_STONE2 = 322,
			SET_ENCHANT_STONE3 = 323,
			SET_ENCHANT_STONE4 = 324,

			SPECIAL_BEGGINER = 401,
			SPECIAL_SUBSCRIBE = 411,
			SPECIAL_OVERCOME = 421
		}

		public enum LANGUAGE
		{
			NONE = 0,
			KOREAN,
			ENGLISH,
			JAPAN
		}

		public enum LETTER_TYPE
		{
			NONE = 0,
			
			EVENT = 101,
			GIFT = 102,
			
			PACK_KNIGHT1 = 201,
			PACK_ARCHER1 = 251,
			PACK_WIZARD1 = 301,
			PACK_SPECIAL1 = 401,
			PACK_SPECIAL2 = 402,
			PACK_ENCHANT1 = 501,
			PACK_ENCHANT2 = 502,
			PACK_ENCHANT3 = 503,

			GOLD = 601,
			DIAMOND = 602,
			WEAPON_COIN = 603,
			ENCHANT_STONE = 604,
			KEY = 605,

			AUTO_ITEM = 701,
			SPEED_ITEM = 702,
			GOLD_HIT_ITEM = 703,
			POWER_ITEM = 704,
			CRITICAL_ITEM = 705
		}

		public enum TIP_TYPE
		{
			FIRST_ROOST = 0, 
			FIRST_STAGE, 
			FIRST_FEVER,
			NORMAL_ROOST,
			BOSSFAIL_ROOST,
			BOSS_STAGE1,
			BOSS_STAGE2,
			BOSS_STAGE3,
			BOSS_STAGE4,
			BOSS_STAGE5,
			BOSS_READY
		}

		public enum PrefabsName
		{
			NONE = 0,
			SPEED_UP,
			CRITICAL_UP,
			POWER_UP,
			SPEED_DOWN,
			POWER_DOWN,
			FOCUS,
			FAINT,
			DEFENCE_UP,
			SKILL_STRIKE,
			SKILL_PROVEK,
			SKILL_AIMING,
			SKILL_METEOR,
			SKILL_HEADSHOT,
			SKILL_CURE,
			SKILL_CRITICAL_UP,
			SKILL_SPEED_UP,
			SKILL_POWER_UP,
			SKILL_DEBUFF,
			SKILL_CURE_DEBUFF,
			SKILL_DEFENCE_UP,
			SKILL_HEALING,
			SKILL_SILENT,
			SKILL_AIMING_OWNER,
			SKILL_PROVOKE_OWNER,
			LEVEL_UP,
			FIRE_DAMAGE,
			FEVER_EFFET,
			FEVER_APPLY_EFFECT,
			SHIELD
		}

		public enum MONSTER_SKILL
		{
			NONE = 0,
			SLEEP = 1,
			EARTHQUAKE = 2
		}
		
		public enum MONSTER_MAGIC
		{
			DEFENCE_UP = 0,	//방어력 증가
			HEAL,			//힐링
			HEAL_ALL,		//전체 힐
			SILENCE,		//침묵
			SPEED_DOWN,		//이속감소
			POWER_DOWN		//공격력 감소
		}

		public enum WEAPON_ENCHANT_STATE
		{
			NONE = 0,
			READY,
			MAKING,
			COMPLETE
		}

		/// <summary>
		/// Converts remaining minutes into a diamond price. From 10 minutes up, the price is 5 per
		/// started block of ten minutes. Below 10 minutes it climbs one diamond per two minutes,
		/// from 1 to 5, so the two rules meet at 5 when min is 10.
		/// </summary>
		public static int WeaponCompleteDiamond( double min )
		{
			int result = 0;
			
			if( min >= 10d )
			{
				// The division runs in double and is then cast to float before rounding up. For
				// example, 25 minutes gives 2.5, which rounds up to 3, so the price is 15; exactly
				// 10 minutes gives 1, so the price is 5.
				int quotient = Mathf.CeilToInt( (float)(min / 10) );
				result = quotient * 5;
			}
			else
			{
				int quotient = 1;
				
				// The ladder is checked from the top down. For example, 5 minutes fails the 8 and
				// 6 checks, matches the 4 check and costs 3. Anything under 2 minutes, including
				// zero or negative input, keeps the starting value of 1.
				if( min >= 8d )
					quotient = 5;
				else if( min >= 6d )
					quotient = 4;
				else if( min >= 4d )
					quotient = 3;
				else if( min >= 2d )
					quotient = 2;
				
				result = quotient;
			}
			
			return result;
		}

		/// <summary>
		/// Sums the gold cost of raising hero h range levels, starting from its current level in
		/// HeroData. The per-level base cost, level_gold, comes from the hero's balance entry in
		/// GameData.
		/// </summary>
		public static long GetLevelupPrice( HERO h, int range = 1 )
		{
			long result = 0;
			BalanceHero bh = GameData.Instance.Hero( h );
			
			// If the hero has no balance entry, no levels are priced and the method returns 0.
			if( bh != null )
			{
				int cl = HeroData.Instance.Level( h );
				long bc = bh.level_gold;
				
				// Prices levels cl through cl + range - 1. A range of 0 or less skips the loop and
				// returns 0.
				for( int i = cl, size = cl + range; i < size; i++ )
				{
					// i / 5 is an integer division that runs before the float cast, so the floor
					// changes nothing. For example, level 14 gives 2.
					int quotient = Mathf.FloorToInt( (float)(i / 5) );
					int subQ = quotient - 1;
					long tic = 0;
					
					// subQ is positive only from level 10 on, so levels 0–9 get no extra step cost
					// and the added amount stays at LEVEL_UPGRADE_GOLD times quotient.
					if( subQ > 0 )
					{
						tic = subQ * LEVEL_UPGRADE_EXTRA_GOLD;
					}
					
					long extra = LEVEL_UPGRADE_GOLD + tic;
					// With base cost bc, level 7 costs 7 × (bc + 1 × 500). Level 12 has quotient 2
					// and tic 100, so extra is 600 and the cost is 12 × (bc + 1200).
					long price = (long)(i * (bc + (quotient * extra)));
					
					// Levels past HERO_GRADE_4 (1000) ignore the formula and each cost the flat
					// value.
					if( i > HERO_GRADE_4 )
						price = 4500000000;

					result += price;
				}
			}
			
			return result;
		}

		public static float GetFeverChargeSkill( HERO h )
		{
			float result = 0f;
			
			switch( h )
			{
			case HERO.KNIGHT: result = FEVER_CHARGE_KNIGHT_SKILL; break;
			case HERO.ARCHER: result = FEVER_CHARGE_ARCHER_SKILL; break;
			case HERO.WIZARD: result = FEVER_CHARGE_WIZARD_SKILL; break;
			}
			
			return result;
		}

		public static float GetFeverTime( HERO h )
		{
			float result = 0f;
			
			switch( h )
			{
			case HERO.KNIGHT: result = FEVER_TIME_KNIGHT; break;
			case HERO.ARCHER: result = FEVER_TIME_ARCHER; break;
			case HERO.WIZARD: result = FEVER_TIME_WIZARD; break;
			}
			
			return result;
		}

		public static float GetFeverChargeAttack( HERO h )
		{
			float result = 0f;
			
			switch( h )
			{
			case HERO.KNIGHT: result = FEVER_CHARGE_KNIGHT_ATTACK; break;
			case HERO.ARCHER: result = FEVER_CHARGE_ARCHER_ATTACK; break;
			case HERO.WIZARD: result = FEVER_CHARGE_WIZARD_ATTACK; break;
			}
			
			return result;
		}

		public static float GetFeverChargeSide( HERO h )
		{
			float result = 0f;
			
			switch( h )
			{
			case HERO.KNIGHT: result = FEVER_CHARGE_KNIGHT_SIDE; break;
			case HERO.ARCHER: result = FEVER_CHARGE_ARCHER_SIDE; break;
			case HERO.WIZARD: result = FEVER_CHARGE_WIZARD_SIDE; break;
			}
			
			return result;
		}

		public static float GetFeverSkillCoolTime( HERO h )
		{
			float result = 0f;
			
			switch( h )
			{
			case HERO.KNIGHT: result = FEVER_SKILL_COOL_KINGHT; break;
			case HERO.ARCHER: result = FEVER_SKILL_COOL_ARCHER; break;
			case HERO.WIZARD: result = FEVER_SKILL_COOL_WIZARD; break;
			}
			
			return result;
		}

		public static string MaxAbilityDisplay( ITEM_TYPE itemType, EquipmentAbilityState ab )
		{
			return MaxAbilityDisplay( itemType, ab.ability, ab.value );
		}

		/// <summary>
		/// Wraps the ability text in a Unity rich-text color tag and picks one of two colors
		/// depending on whether IsMax reports the value as at its maximum.
		/// </summary>
		public static string MaxAbilityDisplay( ITEM_TYPE itemType, EQUIPMENT_ABILITY ab, float v )
		{
			string result = null;
			
			if( IsMax( itemType, ab, v ) )
			{
				result = string.Format("<color='#ec6221'>{0}</color>", ABILITY_NAME(ab, v));
			}
			else
			{
				result = string.Format("<color='#ff00ff'>{0}</color>", ABILITY_NAME(ab, v));
			}
			
			return result;
		}
		
		/// <summary>
		/// Reports whether v has reached the table maximum for ability ab on a weapon or costume.
		/// Any other item type, and any ability missing from the matching table, returns false.
		/// </summary>
		public static bool IsMax( ITEM_TYPE itemType, EQUIPMENT_ABILITY ab, float v )
		{
			bool result = false;
			int index = -1;
			
			switch( itemType )
			{
			case ITEM_TYPE.WEAPON:
				// Init must have run first, or AbilitysIndex is still null and this line throws a
				// NullReferenceException.
				index = AbilitysIndex.IndexOf( ab );
				if( index != -1 )
				{
					EquipmentAbility eab = Abilitys[ index ];
					// The comparison is inclusive, so a value exactly equal to max_value already
					// counts as maximal.
					if( v >= eab.max_value )
					{
						result = true;
					}
				}
				break;
			case ITEM_TYPE.COSTUME:
				index = CostumeAbilitysIndex.IndexOf( ab );
				if( index != -1 )
				{
					EquipmentAbility eab = CostumeAbilitys[ index ];
					if( v >= eab.max_value )
					{
						result = true;
					}
				}
				break;
			}
			
			return result;
		}
		
		/// <summary>
		/// Maps each ability to its option label. The Language keys do not follow enum order
		/// (FEVER_TIME uses 7 and GOLD uses 8; AIMING_TIME uses 33), so a new ability needs its key
		/// chosen explicitly rather than by offset. Values with no case return an empty string.
		/// </summary>
		public static string ABILITY_TITLE( CommonData.EQUIPMENT_ABILITY ab)
		{
			string s = string.Empty;
			
			switch( ab )
			{
			case EQUIPMENT_ABILITY.NONE: s = Language.Instance.EquipmentOption_3; break;
			case EQUIPMENT_ABILITY.DAMAGE: s = Language.Instance.EquipmentOption_4; break;
			case EQUIPMENT_ABILITY.SPEED: s = Language.Instance.EquipmentOption_5; break;
			case EQUIPMENT_ABILITY.CRITICAL: s = Language.Instance.EquipmentOption_6; break;
			case EQUIPMENT_ABILITY.FEVER_TIME: s = Language.Instance.EquipmentOption_7; break;
			case EQUIPMENT_ABILITY.GOLD: s = Language.Instance.EquipmentOption_8; break;
			case EQUIPMENT_ABILITY.STATE_OVER_IMMUNITY: s = Language.Instance.EquipmentOption_9; break;
			case EQUIPMENT_ABILITY.GOBLIN_BOSS_DAMAGE: s = Language.Instance.EquipmentOption_10; break;
			case EQUIPMENT_ABILITY.DESERT_SNAKE_BOSS_DAMANGE: s = Language.Instance.EquipmentOption_11; break;
			case EQUIPMENT_ABILITY.FREAK_BEE_BOSS_DAMAGE: s = Language.Instance.EquipmentOption_12; break;
			case EQUIPMENT_ABILITY.MUMMY_BOSS_DAMAGE: s = Language.Instance.EquipmentOption_13; break;
			case EQUIPMENT_ABILITY.DRAGON_BOSS_DAMAGE: s = Language.Instance.EquipmentOption_14; break;
			case EQUIPMENT_ABILITY.ENCHANT_STONE_DROP: s = Language.Instance.EquipmentOption_15; break;
			case EQUIPMENT_ABILITY.WEAPON_COIN_DROP: s = Language.Instance.EquipmentOption_16; break;
			case EQUIPMENT_ABILITY.SILENT_IMMUNITY: s = Language.Instance.EquipmentOption_17; break;
			case EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY: s = Language.Instance.EquipmentOption_18; break;
			case EQUIPMENT_ABILITY.SPEED_DOWN_IMMUNITY: s = Language.Instance.EquipmentOption_19; break;
			case EQUIPMENT_ABILITY.FEVER_CHARGE: s = Language.Instance.EquipmentOption_20; break;
			case EQUIPMENT_ABILITY.TOKEN_DROP: s = Language.Instance.EquipmentOption_21; break;
			case EQUIPMENT_ABILITY.FOREST_OF_WARRIOR_DAMAGE: s = Language.Instance.EquipmentOption_22; break;
			case EQUIPMENT_ABILITY.ENDLESS_DESERT_DAMAGE: s = Language.Instance.EquipmentOption_23; break;
			case EQUIPMENT_ABILITY.FANTASY_FOREST_DAMAGE: s = Language.Instance.EquipmentOption_24; break;
			case EQUIPMENT_ABILITY.GRAVE_TOMB_DAMAGE: s = Language.Instance.EquipmentOption_25; break;
			case EQUIPMENT_ABILITY.HELLFIRE_HILL_DAMAGE: s = Language.Instance.EquipmentOption_26; break;
			case EQUIPMENT_ABILITY.FLY_MONSTER_DAMAGE: s = Language.Instance.EquipmentOption_27; break;
			case EQUIPMENT_ABILITY.HEADSHOT_UP: s = Language.Instance.EquipmentOption_28; break;
			case EQUIPMENT_ABILITY.AIMING_TIME: s = Language.Instance.EquipmentOption_33; break;
			case EQUIPMENT_ABILITY.STRIKE_DAMAGE: s = Language.Instance.EquipmentOption_29; break;
			case EQUIPMENT_ABILITY.METEOR_DAMAGE: s = Language.Instance.EquipmentOption_30; break;
			case EQUIPMENT_ABILITY.MULTISHOT_UP: s = Language.Instance.EquipmentOption_31; break;
			case EQUIPMENT_ABILITY.STAN_RELEASE: s = Language.Instance.EquipmentOption_32; break;
			}
			
			return s;
		}
		
		public static string ABILITY_NAME( EquipmentAbilityState s  )
		{
			return ABILITY_NAME( s.ability, s.value );
		}
		
		/// <summary>
		/// Appends the value to the title. FEVER_TIME shows the raw value to two decimals followed
		/// by the UI_61 label, so 2.5 gives " 2.50" plus that label. Every other ability is shown
		/// as a percentage, so 0.05 gives " +5.00%".
		/// </summary>
		public static string ABILITY_NAME( EQUIPMENT_ABILITY ab, float v )
		{
			string s = ABILITY_TITLE( ab );
			
			// NONE, STAN_RELEASE and any value of zero or below produce the bare title with no
			// number.
			if( ab != EQUIPMENT_ABILITY.NONE && ab != EQUIPMENT_ABILITY.STAN_RELEASE && v > 0f )
			{
				switch( ab )
				{
				case EQUIPMENT_ABILITY.FEVER_TIME:
					s += string.Format( " {0:F2}{1}", v, Language.Instance.UI_61 );
						break;
				default:
					s += string.Format( " +{0:F2}%", v * 100f );
						break;
				}
			}
			
			return s;
		}
		
		/// <summary>
		/// Builds a "title (min ~ max)" label. FEVER_TIME shows the raw bounds, each followed by
		/// the UI_61 label, which is why format argument {3} is used twice. Every other ability
		/// multiplies both bounds by 100 and adds a single % after the upper bound.
		/// </summary>
		public static string ABILITY_RANGE( EquipmentAbility wa )
		{
			string s = string.Empty;
			
			switch( wa.ability )
			{
			case EQUIPMENT_ABILITY.FEVER_TIME:
				s = string.Format( "{0} ({1}{3} ~ {2}{3})", ABILITY_TITLE(wa.ability), wa.min_value, wa.max_value, Language.Instance.UI_61 );
					break;
			default:
				s = string.Format( "{0} ({1} ~ {2}%)", ABILITY_TITLE(wa.ability), wa.min_value * 100, wa.max_value * 100 );
					break;
			}
			
			return s;
		}

		public static int ReEnchantOptionStone( int enchant )
		{
			int result = RE_OPTION_STONE_LIMIT;
			
			switch( enchant )
			{
			case 1: result = 3; break;
			case 2: result = RE_OPTION_STONE; break;
			default: result = RE_OPTION_STONE_LIMIT; break;
			}

			result = RE_OPTION_STONE_LIMIT;
			
			return result;
		}
		
		public static int ReEnchantOptionDia( int enchant )
		{
			int result = RE_OPTION_DIAMOND_LIMIT;
			
			switch( enchant )
			{
			case 1: result = RE_OPTION_DIAMOND / 2; break;
			case 2: result = 3; break;
			default: result = RE_OPTION_DIAMOND_LIMIT; break;
			}

			result = RE_OPTION_DIAMOND_LIMIT;
			
			return result;
		}

		/// <summary>
		/// Uses the numeric value of the MONSTER_MAGIC code as an index into MonsterSkills, so that
		/// array's order must match the enum's 0–5 order. Every call returns the same shared
		/// instance for a given code, and a cast value outside 0–5 throws IndexOutOfRangeException.
		/// </summary>
		public static SkillBase GetMonsterSkill( MONSTER_MAGIC mm )
		{
			int index = (int)mm;
			return MonsterSkills[ index ];
		}

		public static float MonsterSkillCool
		{
			get
			{
				float result = 10f;
				int level = StageData.Instance.StageLevel;
				
				if( level <= 10 )
				{
					result = 5f;
				}
				else if( level <= 20 )
				{
					result = 4f;
				}
				else if( level <= 30 )
				{
					result = 3f;
				}
				else if( level <= 40 )
				{
					result = 2f;
				}
				else
				{
					result = 1.5f;
				}

				result = 1.5f;
				
				return result;
			}
		}
	
		/// <summary>
		/// Reads the current stage level on every access and maps it to a chance: 0.4 up to level
		/// 10, 0.5 up to 20, 0.6 up to 30, and 0.7 above that.
		/// </summary>
		public static float MonsterSkillActPer
		{
			get
			{
				float result = 0f;
				int level = StageData.Instance.StageLevel;
				
				if( level <= 10 )
				{
					result = 0.4f;
				}
				else if( level <= 20 )
				{
					result = 0.5f;
				}
				else if( level <= 30 )
				{
					result = 0.6f;
				}
				else if( level <= 40 )
				{
					result = 0.7f;
				}
				else
				{
					result = 0.7f;
				}
				
				return result;
			}
		}

		/// <summary>
		/// Six shared skill instances, one per MONSTER_MAGIC value, in the same order as that enum.
		/// Reordering either one without the other changes which skill GetMonsterSkill returns.
		/// </summary>
		private static SkillBase[] MonsterSkills =
		{
			new Skill_1002(),
			new Skill_1003(),
			new Skill_1012(),
			new Skill_1004(),
			new Skill_1005(),
			new Skill_1006()
		};

		/// <summary>
		/// Uses 0 for Sunday through 6 for Saturday, the same numbering as System.DayOfWeek, so
		/// (int)DayOfWeek values map directly. Any other number returns an empty string.
		/// </summary>
		public static string WeekDayName( int w )
		{
			string result = string.Empty;
			
			switch( w )
			{
			case 0: result = "일요일"; break;
			case 1: result = "월요일"; break;
			case 2: result = "화요일"; break;
			case 3: result = "수요일"; break;
			case 4: result = "목요일"; break;
			case 5: result = "금요일"; break;
			case 6: result = "토요일"; break;
			}
			
			return result;
		}

		public static string ProductName(CommonIAP.IAP_CODE c)
		{
			return Language.Instance.ProductName( c );
		}
		
		/// <summary>
		/// Sorts purchase codes into consumable and non-consumable product types for the IAP layer.
		/// Any code not listed returns PRODUCT_TYPE.NONE.
		/// </summary>
		public static CommonIAP.PRODUCT_TYPE IAPType(CommonIAP.IAP_CODE c)
		{
			CommonIAP.PRODUCT_TYPE s = CommonIAP.PRODUCT_TYPE.NONE;
			
			switch(c)
			{
			case CommonIAP.IAP_CODE.DIAMOND_1:
			case CommonIAP.IAP_CODE.DIAMOND_2:
			case CommonIAP.IAP_CODE.DIAMOND_3:
			case CommonIAP.IAP_CODE.DIAMOND_4:
			case CommonIAP.IAP_CODE.DIAMOND_5:
			case CommonIAP.IAP_CODE.SET_WEAPON_COIN1:
			case CommonIAP.IAP_CODE.SET_WEAPON_COIN2:
			case CommonIAP.IAP_CODE.SET_WEAPON_COIN3:
			case CommonIAP.IAP_CODE.SET_WEAPON_COIN4:
			case CommonIAP.IAP_CODE.SET_ENCHANT_STONE1:
			case CommonIAP.IAP_CODE.SET_ENCHANT_STONE2:
			case CommonIAP.IAP_CODE.SET_ENCHANT_STONE3:
			case CommonIAP.IAP_CODE.SET_ENCHANT_STONE4:
			case CommonIAP.IAP_CODE.SPECIAL_BEGGINER:
			case CommonIAP.IAP_CODE.SPECIAL_SUBSCRIBE:
			case CommonIAP.IAP_CODE.SPECIAL_OVERCOME:
				s = CommonIAP.PRODUCT_TYPE.Consumable;
				break;
			case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
			case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
			case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
				s = CommonIAP.PRODUCT_TYPE.NonConsumable;
				break;
			}
			
			return s;
		}

		/// <summary>
		/// The integer overload of Random.Range excludes its upper bound, so each read returns a
		/// new value from 15 to 19.
		/// </summary>
		public static int RollCount
		{
			get
			{
				return UnityEngine.Random.Range(AD_TERM_MIN, 20);
			}
		}

		/// <summary>
		/// Classifies a costume by its code block. For example, ARMOR_AH0005 (3005) fails the first
		/// range and matches the second. NONE (0), like any code below 1001, returns an empty
		/// string.
		/// </summary>
		public static string CostumeClass( ARMOR_CODE c )
		{
			string s = string.Empty;
			
			int icode = (int)c;
			
			if( 1001 <= icode && icode < 3001 )
			{
				s = "전사";
			}
			else if( 3001 <= icode && icode < 5001 )
			{
				s = "궁수";
			}
			else if( 5001 <= icode )
			{
				s = "마법사";
			}
			
			return s;
		}

		public static string BossName( MONSTER m )
		{
			return Language.Instance.Monster( m );
		}

		/// <summary>
		/// The number is one-based while STAGE_TYPE is zero-based, so 3 selects FANTASY_FOREST (2).
		/// Any other number passes STAGE_TYPE.NONE on to Language.Token.
		/// </summary>
		public static string TokenName( int s )
		{
			STAGE_TYPE st = STAGE_TYPE.NONE;
			
			switch( s )
			{
			case 1: st = STAGE_TYPE.FOREST_OF_WARRIOR; break;
			case 2: st = STAGE_TYPE.ENDLESS_DESERT; break;
			case 3: st = STAGE_TYPE.FANTASY_FOREST; break;
			case 4: st = STAGE_TYPE.GRAVE_TOMB; break;
			case 5: st = STAGE_TYPE.HELLFIRE_HILL; break;
			}
			
			return TokenName( st );
		}

		public static string TokenName( STAGE_TYPE st )
		{
			return Language.Instance.Token( st );
		}

		/// <summary>
		/// Resolves a stage to the display name of its boss monster. ROOST and NONE return an empty
		/// string without calling Language.
		/// </summary>
		public static string BossName( STAGE_TYPE st )
		{
			string result = string.Empty;
			
			switch( st )
			{
			case STAGE_TYPE.FOREST_OF_WARRIOR: result = BossName( MONSTER.GOBLIN_BOSS ); break;
			case STAGE_TYPE.ENDLESS_DESERT: result = BossName( MONSTER.DESERT_SNAKE_BOSS ); break;
			case STAGE_TYPE.FANTASY_FOREST: result = BossName( MONSTER.FREAK_BEE_BOSS ); break;
			case STAGE_TYPE.GRAVE_TOMB: result = BossName( MONSTER.MUMMY_BOSS ); break;
			case STAGE_TYPE.HELLFIRE_HILL: result = BossName( MONSTER.DRAGON_BOSS ); break;
			}
			
			return result;
		}
	}
}
