/*
 * Keeps per-item counters for rewarded-ad store items, one ADChecker per item kind, held in a
 * lazily loaded static instance. Instance calls Load, which reads the saved JSON once, or builds a
 * fresh object on first run or empty data, and then Init fills any checker left null. Callers pass
 * an item through getChecker to count a view (ADCount), test the limit (IsMax), or read and
 * refresh the cooldown (ReleaseTime). None of these methods persist anything, so Save must be
 * called to write the state back under the same key that Load reads.
 */
using UnityEngine;
using System;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;

namespace SelvaTec.Save
{
	/// <summary>
	/// 광고보고 얻는 아이템 정보 데이터
	/// </summary>
	[Serializable]
	public class StoreData
	{
		/// <summary>
		/// Shared state behind Instance; it stays null until the first Load, and after that Load
		/// does nothing more.
		/// </summary>
		private static StoreData _instance;

		public ADChecker SpeedChecker;
		public ADChecker GoldHitChecker;
		public ADChecker DiamondChecker;
		public ADChecker GoldChecker;
		public ADChecker WeaponChecker;
		public ADChecker EnchantChecker;
		public ADChecker KeyChecker;
		public ADChecker TokenChecker;

		///<summary>
		/// 데이터에 대한 싱글턴 처리 프로퍼티
		///</summary>
		public static StoreData Instance
		{
			get
			{
				Load();
				return StoreData._instance;
			}
		}

		/// <summary>
		/// 스토어 데이터 로드
		/// </summary>
		public static void Load()
		{
			if (_instance == null)
			{
				string json = SaveKeys.LoadData(SaveKeys.KEY.STORE_DATA_KEY);

				// A first run discards any stored JSON, so saved counters are ignored and every
				// checker starts from zero.
				if (CommonState.IsFirstRun || string.Empty.Equals(json))
				{
					_instance = new StoreData();
				}
				else
				{
					_instance = JsonUtility.FromJson<StoreData>(json);
				}

				// Runs on both branches, so a loaded object that lacks a checker still gets one
				// before any lookup uses it.
				_instance.Init();
			}
		}

		/// <summary>
		/// 스토어 데이터 저장
		/// </summary>
		public void Save()
		{
			string json                  = JsonUtility.ToJson(this);

			SaveKeys.SaveData(SaveKeys.KEY.STORE_DATA_KEY, json);
		}

		/// <summary>
		/// Only creates missing checkers; existing ones keep their counts and times, so calling it
		/// again changes nothing.
		/// </summary>
		public void Init()
		{
			if (SpeedChecker == null)
			{
				SpeedChecker = new ADChecker();
			}
			if (GoldHitChecker == null)
			{
				GoldHitChecker = new ADChecker();
			}
			if (DiamondChecker == null)
			{
				DiamondChecker = new ADChecker();
			}

			if (WeaponChecker == null)
			{
				WeaponChecker = new ADChecker();
			}
			if (EnchantChecker == null)
			{
				EnchantChecker = new ADChecker();
			}
			if (KeyChecker == null)
			{
				KeyChecker = new ADChecker();
			}
			if (GoldChecker == null)
			{
				GoldChecker = new ADChecker();
			}
			if(TokenChecker == null)
			{
				TokenChecker = new ADChecker();
			}
		}

		/// <summary>
		/// AD 광고 아이템을 종류별 Counter 1 증가
		/// </summary>
		/// <param name="item">STORE_ITEM.(Speed, Gold, Random, Diamond)</param>
		public bool ADCount(CommonData.STORE_ITEM item)
		{
			bool result                    = false;

			// An item kind with no case in getChecker yields null here, and the method then
			// returns false without counting.
			var cd                           = this.getChecker(item);
			if (cd != null)
			{
				if (cd.IsMax == false)
				{
					result                   = cd.AddCount(item);
				}
				else
				{
					// An already maxed checker is left untouched, and true is returned as if the
					// limit had just been reached.
					result                   = true; 
				}
			}

			return result;
		}

		public bool IsMax(CommonData.STORE_ITEM item)
		{
			bool result                    = false;

			var cd                           = this.getChecker(item);
			if (cd != null)
			{
				result                      = cd.IsMax;
			}

			return result;
		}

		public TimeSpan ReleaseTime(CommonData.STORE_ITEM item)
		{
			TimeSpan time                  = new TimeSpan();

			var cd                           = this.getChecker(item);
			if (cd != null)
			{
				// The span is read before ReleaseCheck runs, so the caller gets the value that
				// decided the reset, and the check may clear IsMax and the count as a side effect.
				time                        = cd.Time;

				cd.ReleaseCheck();
			}

			return time;
		}

		public ADChecker getChecker(CommonData.STORE_ITEM item)
		{
            ADChecker result = null;

			switch(item)
            {
                case CommonData.STORE_ITEM.SPEED:
                    result = SpeedChecker;
                    break;
                case CommonData.STORE_ITEM.GOLD_HIT:
                    result = GoldHitChecker;
                    break;
                case CommonData.STORE_ITEM.DIAMOND:
                    result = DiamondChecker;
                    break;
                case CommonData.STORE_ITEM.GOLD:
                    Debug.Log("골드 아이템 체크");
                    result = GoldChecker;
                    break;
                case CommonData.STORE_ITEM.WEAPON_COIN:
                    result = WeaponChecker;
                    break;
                case CommonData.STORE_ITEM.ENCHANT_STONE:
                    result = EnchantChecker;
                    break;
                case CommonData.STORE_ITEM.KEY:
                    result = KeyChecker;
                    break;
                    case CommonData.STORE_ITEM.RANDOM_TOKEN:
                        result = TokenChecker;
                    break;
             }

                return result;
		}



        /// <summary>
        /// 광고 Count 처리 정보
        /// </summary>
        [Serializable]
        public class ADChecker
        {
            #region Variable
            public int ADCount;
            public long ChainTime;
            /// <summary>
            /// ChainTime and ReleaseTime hold DateTime ticks, and 0 means no window is set; the
            /// constructor leaves IsMax at its default of false.
            /// </summary>
            public long ReleaseTime;
            public bool IsMax;
            #endregion

            #region Constructor
            public ADChecker()
            {
                ADCount = 0;
                ChainTime = 0L;
                ReleaseTime = 0L;
            }
            #endregion

            #region API
            /// <summary>
            /// 광고 횟수 1 추가
            /// </summary>
            /// <returns><c>true</c>, 광고 횟수가 다 찼으면, <c>false</c> 광고 횟수가 아직 다 참지 않았으면.</returns>
            public bool AddCount(CommonData.STORE_ITEM item)
            {
                bool result = false;

				if (IsMax == false)
				{
					// ChainTime is the tick at which the current chain window ends; a value of 0
					// gives DateTime's minimum, as for a fresh checker or a finished chain.
					var time = new DateTime(ChainTime);
					var span = SystemTimer.Instance.GetTimeSpan(time);

					//최초 실행 또는 Chain 시간이 지나고 실행했으면
					if (span.TotalSeconds < 0d)
					{
						// A new chain starts at one view and opens a window of 60 minutes for
						// enchant stones and weapon coins, and of 5 minutes for other items.
						ADCount = 1;

                        switch (item)
                        {
                            case CommonData.STORE_ITEM.ENCHANT_STONE:
                            case CommonData.STORE_ITEM.WEAPON_COIN:
                                ChainTime = SystemTimer.Instance.DateTime.AddMinutes(60d).Ticks;
                                break;
                            default:
                                ChainTime = SystemTimer.Instance.DateTime.AddMinutes(5d).Ticks;
                               break;
                        }
                        
					}
					else
					{
						// Inside the window each view adds one; for example, with a limit of 3,
						// the second and third views land here, and the third reaches the limit
						// below.
						ADCount += 1;
                    }

					// 3회 이상이면 최대치를 달성한 것임 
					// RELEASE 시간을 갱신 해양 (광고 획득 아이템 별 차등을 둠)
					if (ADCount >= CommonData.AD_MAX_CHAIN_COUNT)
					{
						switch (item)
						{
                            case CommonData.STORE_ITEM.DIAMOND:
                            case CommonData.STORE_ITEM.WEAPON_COIN:
                            case CommonData.STORE_ITEM.ENCHANT_STONE:
                                ReleaseTime = SystemTimer.Instance.DateTime.AddMinutes(60d).Ticks;
                                break;
                            default :
							    ReleaseTime = SystemTimer.Instance.DateTime.AddMinutes(15d).Ticks;
							    break;
						}

						// Clearing ChainTime makes the first view after release start a new chain
						// instead of continuing this one.
						ChainTime  = 0L;
						IsMax      = true;
						// Only the call that reaches the limit returns true; later calls skip the
						// whole block because IsMax is set.
						result = true;
					}
				}

                return result;
            }

			/// <summary>
			/// 광고 획득이 가능한 시간이 되었는지
			/// </summary>
			/// <returns><c>true</c>, if check was released, <c>false</c> otherwise.</returns>
			public bool ReleaseCheck()
			{
				bool result = false;

				if (this.IsMax)
				{
					var time = this.Time;

					// A negative span is taken to mean the release time has passed; only then are
					// the count and the flag reset, while ReleaseTime itself keeps its old value.
					if (time.TotalSeconds < 0d)
					{
						this.ADCount = 0;
						this.IsMax = false;

						result = true;
					}
				}

				return result;
			}

			public TimeSpan Time
			{
				get
				{
					// Computed afresh from the stored ticks on each read, so the result follows
					// the timer instead of being cached.
					var releaseTime = new DateTime(ReleaseTime);
					return SystemTimer.Instance.GetTimeSpan(releaseTime);
				}
			}
            #endregion
        }
    }
}
