using UnityEngine;
using System;
using System.Collections.Generic;

using SelvaTec.Save;
using SelvaTec.Common.Data;
using SelvaTec.Lang;
using SelvaTec.Api;

namespace SelvaTec.Common
{
	public class CommonState
	{
		#region Define
		public enum SERVICE_STATE
		{
			TEST = 0,
			RELEASE,
		}

		public enum SERIVCE_PROVIDER
		{
			NONE = 0,
			GOOGLE,
			APPLE,
			ONESTORE,
		}
		#endregion

		#region Version
		public const int VERSION_CODE = 3;
		public const string VERSION = "1.0.1";
		public const string TEST_VERSION = "1.0.0";
		public static SERIVCE_PROVIDER MARKET = SERIVCE_PROVIDER.GOOGLE;
		public const SERVICE_STATE SERVICEMODE = SERVICE_STATE.RELEASE;
		#endregion
		//출시 등록 정보
		#region Crosshock
		public const string SELRILIX_APPKEY = "YOUR_SELRILIX_APPKEY";
		#endregion
		//공지사항 등록
		#region GuideLink
		public const string GUIDE_PATH = "http://cafe.example/board?menu=guide";

		public const string CAFE_PATH = "http://cafe.example/board";
		#endregion

		#region ICGM
		public const string ICGM_CPID = "YOUR_ICGM_CPID";
		public const string ICGM_SERVICEID = "YOUR_ICGM_SERVICEID";
		public const string ICGM_KEY = "YOUR_ICGM_KEY";
		public static string ICGM_MARKET_CODE
		{
			get{
				string code = string.Empty;
				switch( MARKET )
				{
				case SERIVCE_PROVIDER.GOOGLE :
					code = "1";
					break;

				case SERIVCE_PROVIDER.APPLE :
					code = "2";
					break;
				
				case SERIVCE_PROVIDER.ONESTORE :
					code = "3";
					break;
				}
				return code;
			}
		}
		#endregion

		//API
		#region APIURL
		//롤나 서버
		public const string API_SERVER_ROOT = "http://game.example:8900/api";
		public const string TEST_API_SERVER_ROOT = "http://game.example:8900/api";

		//리얼타임 서버
		public const string GAME_SERVER = "ws://localhost:8901/game";
		#endregion

		public static bool PROPERTY_FREE = false;

		public const bool SAVE_INIT = false;

		public const float SEND_TIME = 300f;

		public const int STAGE_ADD_POWER_TERM = 10;
		public const float STAGE_ADD_POWER_PER = 0.05f;
		public const int MIN_COLLECT_LEVEL = 10;
		public const int STAGE_LEVEL_TERM = 15;

		public const int TOKEN_BONUS_LEVEL_TERM = 10;
		public const int MONSTER_UP_TERM = 5;

		private static bool firstAttendCheck = true;
		public static bool AttendCheck
		{
			get{
				bool check = false;
				if( firstAttendCheck )
				{
					firstAttendCheck = false;
					check = true;
				}
				return check;
			}
		}
		private static bool firstNotiCheck = true;
		public static bool NotiCheck
		{
			get {
				bool check = false;
				if( firstNotiCheck )
				{
					firstNotiCheck = false;
					check = true;
				}
				return check;
			}
		}
		public static bool AD_PLAY = false;				//광고 노출
		public static bool REST_RECEIVE = false;		//휴식보상 고정

		public static string MarketName
		{
			get {
				string mn = MARKET.ToString();
				if( Application.platform == RuntimePlatform.WindowsPlayer )
				{
					mn = "PC";
				}else{
					if( MARKET == SERIVCE_PROVIDER.GOOGLE || MARKET == SERIVCE_PROVIDER.APPLE )
					{
						switch( Application.platform )
						{
						case RuntimePlatform.Android :
							mn = "GOOGLE";
							break;
						    
						case RuntimePlatform.IPhonePlayer :
							mn = "APPLE";
							break;
						}
					}
				}
				return mn;
			}
		}

		#region CommonData

		private static CommonData.GAME_MODE gameMode;
		public static void SetGameMode( CommonData.GAME_MODE gm )
		{
			gameMode = gm;
			StageChange = true;
		}
		public static CommonData.GAME_MODE GameMode
		{
			get{ return gameMode;}
		}

		public static bool Reload = false;

		#endregion

		#region State

        private static CommonData.PLAY_STATE state;
        private static CommonData.GAME_STATE gameState;

        public static CommonData.UI_STATE UIState = CommonData.UI_STATE.NONE;

		#endregion

		#region Attack
		public delegate void CommonStateAttackDelegate( bool isAttack );
		public static event CommonStateAttackDelegate OnAttackEvent;
		public static bool AttackPushed = false;
		#endregion

		#region ItemState
		public static int Position = 0;
		private static bool itemPlay = false;
		#endregion

		#region Retry
		private static bool bossRetryAD = false;
		private static bool bossRetryADUsed = false;
		#endregion

		#region Hero State

		private static CommonData.HERO_STATE WarriorState;
		private static CommonData.HERO_STATE ArcherState;
		private static CommonData.HERO_STATE WizardState;

		#endregion

		#region Fever State

		private static CommonData.FEVER_STATE warriorFeverState;
		private static CommonData.FEVER_STATE archerFeverState;
		private static CommonData.FEVER_STATE wizardFeverState;

		#endregion

		#region StageType
		
		public static bool StageChange = true;
        private static CommonData.STAGE_TYPE stageType;

		#endregion

		#region Direction State

        public static bool ReverseChange = true;

		#endregion

		#region Special MODE

		#region TIMEATTACK

		private static int timeAttackIndex = 0;
		private static int timeAttackWeekDay = 0;
		private static CommonData.MONSTER timeAttackBoss = CommonData.MONSTER.NONE;
		private static long timeAttackScore = 0;
		private static int timeAttackKeyCount = 5;
		public static float NORMAL_BOSS_TIME = 60;
		private static float timeAttackTime = 180;

		#endregion

		#region BOSSRUSH

		private static int bossRushScore =0; 
		private static int bossRushIndex = 0; 
		private static int bossRushKeyCount = 5;
		private static float bossRushTime = 60;

		#endregion

		#region LevelControl

		public static bool LevelControl = false;
		public static int LevelControlGrade = 5;
		public static CommonData.STAGE_TYPE LevelControlStage = CommonData.STAGE_TYPE.FOREST_OF_WARRIOR;

		#endregion

		#region BossBattleTest

		public static bool BossBattleTest = false;

		#endregion



		#endregion


		#region Initializing

		public static bool QuestInit = false;
        public static int QuestHour = 0;
        public static int QuestMin = 0;
        public static int QuestSec = 0;

		#endregion

		public CommonState(){}

		private static bool isFirstRun;

		public static bool IsFirstRun
		{
			get{ 
				int runState = PlayerPrefs.GetInt("FIRST_RUN", 0);
				if( runState == 1 )
				{
					isFirstRun = true;
				}
				return false;
			}
		}

		public static void SetStageType( CommonData.STAGE_TYPE st )
		{
            stageType = st;
		}
		
		public static CommonData.STAGE_TYPE StageType
		{
			get{ 
				return stageType;
			}
		}

		public static void SetItemPlay( bool p )
		{
			itemPlay = p;
		}
		
		public static bool ItemPlay
		{
			get{ 
				return itemPlay;
			}
		}

		public static void SetBossRetryAD( bool retry )
		{
			bossRetryAD = retry;
			if( retry )
			{
				bossRetryADUsed = true;
			}
		}

		public static bool BossRetryAD
		{
			get {
				return bossRetryAD;
			}
		}

		public static void SetBossRetryADUsed( bool used )
		{
			bossRetryADUsed = used;
			if( !used )
			{
				bossRetryAD = false;
			}
		}

		public static bool BossRetryADUsed
		{
			get{
				return bossRetryADUsed;
			}
		}

		public static int StageIndex
		{
			get{ 
				return (int)StageType+1;
			}
		}

		public static void SetHeroState( CommonData.HERO h, CommonData.HERO_STATE s )
		{
			switch( h )
			{
				case CommonData.HERO.KNIGHT :
				WarriorState = s;
					break;

				case CommonData.HERO.ARCHER :
				ArcherState = s;
					break;

				case CommonData.HERO.WIZARD :
				WizardState = s;
					break;
			}
		}

		public static CommonData.HERO_STATE HeroState( CommonData.HERO h )
		{
			CommonData.HERO_STATE s = CommonData.HERO_STATE.IDLE; 
			switch( h )
			{
				case CommonData.HERO.KNIGHT :
				s = WarriorState;
					break;
					
				case CommonData.HERO.ARCHER :
				s = ArcherState;
					break;
					
				case CommonData.HERO.WIZARD :
				s = WizardState;
					break;
			}
			return s;
		}

		public static bool HeroStateOver
		{
			get{
				return WarriorState == CommonData.HERO_STATE.STATE_OVER || ArcherState == CommonData.HERO_STATE.STATE_OVER || WizardState == CommonData.HERO_STATE.STATE_OVER;
			}
		}

		public static CommonData.PLAY_STATE State
		{
			get{ return state;}
		}

		public static void SetState( CommonData.PLAY_STATE s )
		{
			state = s;
		}

		public static CommonData.GAME_STATE GameState
		{
			get{ return gameState;}
		}

		public static void SetGameState( CommonData.GAME_STATE gs )
		{
			gameState = gs;
		}

		public static void Init()
		{
			#if PORTRAIT 
			Screen.SetResolution( 720, 1280, true );
			#else
			Screen.SetResolution( 1280, 720, true );
			#endif
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 60;
			StageChange = true;
			Reload = false;
			CommonData.Init();
		}

		public static void SetChangeReverse()
		{
			ReverseChange = !ReverseChange;
		}

		public static void SetAttackState( bool isPushed )
		{
			AttackPushed = isPushed;
			if( OnAttackEvent != null )
			{
				OnAttackEvent( isPushed );
			}
		}
		public static void ReleaseAttackState()
		{
			OnAttackEvent = null;
		}

		public static CommonData.FEVER_STATE FeverState( CommonData.HERO h )
		{
			CommonData.FEVER_STATE state = CommonData.FEVER_STATE.IDLE;
			switch( h )
			{
				case CommonData.HERO.KNIGHT :
				state = warriorFeverState;
					break;

				case CommonData.HERO.ARCHER :
				state = archerFeverState;
					break;

				case CommonData.HERO.WIZARD:
				state = wizardFeverState;
					break;
			}
			return state;
		}

		public static void UpdateFeverState( CommonData.HERO h, CommonData.FEVER_STATE fs )
		{
			switch( h )
			{
				case CommonData.HERO.KNIGHT :
				warriorFeverState = fs;
					break;

				case CommonData.HERO.ARCHER :
				archerFeverState = fs;
					break;

				case CommonData.HERO.WIZARD:
				wizardFeverState = fs;
					break;
			}
		}

		public static CommonData.EquipmentAbilityState GetAbility( CommonData.ITEM_TYPE item )
		{
			CommonData.EquipmentAbilityState state = new CommonData.EquipmentAbilityState();
			List<EquipmentAbility> list = CommonData.Abilitys;
			if( item == CommonData.ITEM_TYPE.COSTUME )
			{
				list = CommonData.CostumeAbilitys;
			}

			int rnum = UnityEngine.Random.Range(0,list.Count);
			EquipmentAbility eabi = list[rnum];
			state = eabi.GetAbility(); 
			return state;
		}

		public static List<CommonData.EquipmentAbilityState> GetAbilityList( CommonData.ITEM_TYPE item )
		{
			List<CommonData.EquipmentAbilityState> retList = null;
			List<EquipmentAbility> list = CommonData.Abilitys;
			if( item == CommonData.ITEM_TYPE.COSTUME )
			{
				list = CommonData.CostumeAbilitys;
			}

			List<int> rlist = new List<int>();
			List<int> frlist = new List<int>();
			for(int i = 0, count = list.Count; i < count ; ++i )
			{
				frlist.Add(i);
			}

			while(rlist.Count != list.Count)
			{
				int rnum = UnityEngine.Random.Range(0,frlist.Count);
				rlist.Add(frlist[rnum]);
				frlist.RemoveAt(rnum);
			}
			retList = new List<CommonData.EquipmentAbilityState>();
			for(int i = 0, count = rlist.Count; i < count ; ++i )
			{
				int li = rlist[i];
				EquipmentAbility eabi = list[li];
				retList.Add(eabi.GetAbility());
			}
			return retList;
		}

		public static void InitSave()
		{
			Debug.Log("세이브 초기화");
			PlayData.Instance.InitSave();
			StageData.Instance.Init();
			HeroData.Instance.Init();
			AchievementsData.Instance.InitSave();
			QuestData.Instance.QuestInit();
		}

		public static void Logout()
		{
			Debug.Log("로그아웃");
			PlayData.Instance.Init();
			StageData.Instance.Init();
			HeroData.Instance.Init();
			AchievementsData.Instance.InitSave();
			QuestData.Instance.QuestInit();
			APIManager.Instance.PingCheck(false);
		}

		#region SpecialModeFunctions

		public static void SetTimeAttackIndex( int idx )
		{
			timeAttackIndex = idx;
		}
		public static int TimeAttackIndex
		{
			get{ return timeAttackIndex; }
		}

		public static int TimeAttackWeekDay
		{
			get{ return timeAttackWeekDay; }
		}

		public static void SetTimeAttackBoss( CommonData.MONSTER m )
		{
			timeAttackBoss = m;
		}

		public static CommonData.MONSTER TimeAttackBoss
		{
			get{ return timeAttackBoss; }
		}

		public static void SetTimeAttackKeyCount( int k )
		{
			timeAttackKeyCount = k;
		}

		public static int TimeAttackKeyCount
		{
			get{ return timeAttackKeyCount; }
		}

		public static void SetBossRushKeyCount( int k )
		{
			bossRushKeyCount = k;
		}
		
		public static int BossRushKeyCount
		{
			get{ return bossRushKeyCount; }
		}

		public static bool AddTimeAttackScore( long s )
		{
			bool isNewBest = false;
			timeAttackScore += s;
			if(timeAttackScore > PlayData.Instance.TimeAttackBestScore)
			{
				PlayData.Instance.SetTimeAttackBestScore(timeAttackScore);
				isNewBest = true;
			}
			return isNewBest;
		}

		public static void InitTimeAttackScore()
		{
			timeAttackScore = 0 ;
		}

		public static long TimeAttackScore
		{
			get{ return timeAttackScore; }
		}

		public static void SetTimeAttackTime( float t )
		{
			timeAttackTime = t;
		}

		public static float TimeAttackTime
		{
			get{ return timeAttackTime; }
		}

		public static void SetTimeAttackBestScore( int idx, int weekDay, long s )
		{
			timeAttackIndex = idx;
			timeAttackWeekDay = weekDay;
			PlayData.Instance.SetTimeAttackBestScore(s);
		}

		public static long TimeAttackBestScore
		{
			get{ return PlayData.Instance.TimeAttackBestScore;}
		}

		public static bool TimeAttackNewBest
		{
			get{
				return timeAttackScore.Equals( PlayData.Instance.TimeAttackBestScore );
			}
		}



		public static CommonData.MONSTER BossRushBoss
		{
			get{
				CommonData.MONSTER boss = CommonData.MONSTER.GOBLIN_BOSS;
				switch( bossRushIndex )
				{
				case 1 :
					boss = CommonData.MONSTER.DESERT_SNAKE_BOSS;
					break;

				case 2 :
					boss = CommonData.MONSTER.FREAK_BEE_BOSS;
					break;

				case 3 :
					boss = CommonData.MONSTER.MUMMY_BOSS;
					break;

				case 4 :
					boss = CommonData.MONSTER.DRAGON_BOSS;
					break;
				}

				++bossRushIndex;
				if( bossRushIndex >= 5 )
				{
					bossRushIndex = 0;
				}
				return boss;
			}
		}

		public static void SetBossRushTime( float t )
		{
			bossRushTime = t;
		}

		public static float BossRushTime
		{
			get{ return bossRushTime; }
		}

		public static void InitBossRushScore()
		{
			bossRushIndex = 0;
			bossRushScore = 0;
		}

		public static void AddBossRushScore( int c =1 )
		{
			bossRushScore += c;
			if(bossRushScore > PlayData.Instance.BossRushBestScore)
			{
				PlayData.Instance.SetBossRushBestScore(bossRushScore);
			}
		}

		public static int BossRushScore
		{
			get{ return bossRushScore; }
		}

		public static void SetBossRushBestScore( int c )
		{
			PlayData.Instance.SetBossRushBestScore(c);
		}

		public static int BossRushBestScore
		{
			get{ return PlayData.Instance.BossRushBestScore;}
		}

		public static bool BossRushNewBest
		{
			get{
				return bossRushScore.Equals( PlayData.Instance.BossRushBestScore );
			}
		}

		#endregion

	}
}
