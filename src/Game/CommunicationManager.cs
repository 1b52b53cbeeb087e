/*
 * Drives the party's speech bubbles during normal play. On a timer it picks a random line for the
 * current stage or boss, sends it by code value to the knight, archer or wizard talk box, and
 * queues delayed follow-up lines. GameUpdateProc starts an automatic line three seconds after the
 * previous one was reported finished through TalkComplete, and it drains the delayed queue each
 * frame. ForceTalk and FinishTalk interrupt whatever is showing, while Run and Stop switch
 * automatic talk on and off and reset the shared timer, flags and delay queue. Start must run
 * before TalkStart or AfterTalk, since it creates the two lists they use.
 */
using System;
using System.Collections.Generic;

using SelvaTec.Common;
using static SelvaTec.Common.CommonData;
using SelvaTec.Component;
using SelvaTec.Game.Component;
using SelvaTec.Save;

using UnityEngine;

namespace SelvaTec.Game
{
	public class CommunicationManager : SelvaTec.Component.Engine.SelvaTecBehaviour
	{
		[Header("0:전사, 1:궁수, 2:마법사로 설정")]
		public TalkBoxManager[] TalkList; //0:전사, 1:궁수, 2:마법사

		/// <summary>
		/// Number of recent codes kept in codeLog; TalkStart drops the oldest once the log holds
		/// more than this.
		/// </summary>
		private const int TALK_LIMIT = 3;
		private List<TalkCode.Code> codeLog; //중복 체크를 위한 리스트
		/// <summary>
		/// Code last passed to ForceTalk; TalkComplete and SetAct reset it to NONE so the same code
		/// can be forced again.
		/// </summary>
		private TalkCode.Code playCode;
		
		/// <summary>
		/// Set through UpdateFreakBeeBossState; in the stage 3 boss battle FOR_ATTACK selects
		/// Boss3Fly and any other state selects Boss3Ground.
		/// </summary>
		public Player.Monster.FreakBeeBoss.FREAKBEE_BOSS_STATE FreakBeeBossState;

		//일반 시작 대사
		TalkCode.Code[] NoramlTalkStart = 
		{
			TalkCode.Code.WARRIOR_1001,
			TalkCode.Code.WARRIOR_1003,
			TalkCode.Code.WIZARD_3004,
			TalkCode.Code.WARRIOR_1014,
			TalkCode.Code.ARCHER_2012,
			TalkCode.Code.ARCHER_2014,
			TalkCode.Code.WIZARD_3014,
			TalkCode.Code.WIZARD_3016,
			TalkCode.Code.WARRIOR_1021,
			TalkCode.Code.WIZARD_3019,
			TalkCode.Code.WARRIOR_1026,
			TalkCode.Code.ARCHER_2026,
			TalkCode.Code.WARRIOR_1032,
			TalkCode.Code.ARCHER_2030,
			TalkCode.Code.WIZARD_3029,
			TalkCode.Code.WIZARD_3033,
			TalkCode.Code.ARCHER_2037,
			TalkCode.Code.WIZARD_3035,
			TalkCode.Code.WIZARD_3037,
			TalkCode.Code.WARRIOR_1044,
			TalkCode.Code.WIZARD_3040,
			TalkCode.Code.WARRIOR_1048,
			TalkCode.Code.WARRIOR_1051,
			TalkCode.Code.WIZARD_3042,
			TalkCode.Code.WIZARD_3046,
			TalkCode.Code.WIZARD_3048,
			TalkCode.Code.WIZARD_3050,
			TalkCode.Code.WIZARD_3052,
			TalkCode.Code.WARRIOR_1063,
			TalkCode.Code.ARCHER_2060,
			TalkCode.Code.WARRIOR_1068,
			TalkCode.Code.WARRIOR_1070,
			TalkCode.Code.WIZARD_3060,
			TalkCode.Code.ARCHER_2069,
			TalkCode.Code.WIZARD_3063,
			TalkCode.Code.WIZARD_3065
		};

		//1스테이지 보스전
		TalkCode.Code[] Boss1 =
		{
			TalkCode.Code.ARCHER_2302,
			TalkCode.Code.WARRIOR_1303,
			TalkCode.Code.WARRIOR_1305,
			TalkCode.Code.WIZARD_3305,
			TalkCode.Code.WARRIOR_1310,
			TalkCode.Code.WIZARD_3311
		};

		//2스테이지 보스전
		TalkCode.Code[] Boss2 =
		{
			TalkCode.Code.WARRIOR_1402,
			TalkCode.Code.ARCHER_2403,
			TalkCode.Code.WIZARD_3404,
			TalkCode.Code.WARRIOR_1406,
			TalkCode.Code.WARRIOR_1408,
			TalkCode.Code.ARCHER_2411
		};

		//3스테이지 보스전 날때
		TalkCode.Code[] Boss3Fly =
		{
			TalkCode.Code.ARCHER_2502,
			TalkCode.Code.WARRIOR_1503,
			TalkCode.Code.WARRIOR_1505,
			TalkCode.Code.ARCHER_2505,
			TalkCode.Code.WARRIOR_1510,
			TalkCode.Code.WIZARD_3506
		};

		//3스테이지 보스전 지상에 있을때
		TalkCode.Code[] Boss3Ground =
		{
			TalkCode.Code.ARCHER_2502,
			TalkCode.Code.WARRIOR_1503,
			TalkCode.Code.WARRIOR_1505,
			TalkCode.Code.WIZARD_3506
		};

		//4스테이지 보스전
		TalkCode.Code[] Boss4 =
		{
			TalkCode.Code.WARRIOR_1602,
			TalkCode.Code.WIZARD_3604,
			TalkCode.Code.WARRIOR_1605,
			TalkCode.Code.ARCHER_2608,
			TalkCode.Code.WARRIOR_1610,
			TalkCode.Code.WIZARD_3610
		};

		//5스테이지 보스전
		TalkCode.Code[] Boss5 =
		{
			TalkCode.Code.WIZARD_3702,
			TalkCode.Code.WARRIOR_1704,
			TalkCode.Code.WIZARD_3704,
			TalkCode.Code.ARCHER_2707,
			TalkCode.Code.WARRIOR_1711,
			TalkCode.Code.WIZARD_3713
		};

		//필살기 공격 최종 대사
		TalkCode.Code[] FinishStrongAttack =
		{
			TalkCode.Code.WARRIOR_1911,
			TalkCode.Code.WARRIOR_1912,
			TalkCode.Code.WARRIOR_1913
		};

		//스킬 헤드샷 최종 대사
		TalkCode.Code[] FinishHeadShot =
		{
			TalkCode.Code.WARRIOR_1901,
			TalkCode.Code.ARCHER_2901,
			TalkCode.Code.ARCHER_2902
		};

		//스킬 메테오 최종 대사
		TalkCode.Code[] FinishMeteor =
		{
			TalkCode.Code.WARRIOR_1921,			
			TalkCode.Code.WIZARD_3922,
			TalkCode.Code.WIZARD_3923
		};
		
		//딜레이 대사를 위한 클래스
		private class AfterPlay
		{
			/// <summary>
			/// Each queued follow-up keeps its own elapsed time, so entries added in the same call
			/// with the same delay become due in the same frame.
			/// </summary>
			TalkCode.Code code; //대사 코드
			float waitTime; //대기 시간
			float waitCheck; //대기 체크

			//생성자
			public AfterPlay(TalkCode.Code c, float dt)
			{
				code = c;
				waitTime = dt;
				waitCheck = 0;
			}

			//대사 코드
			public TalkCode.Code Code
			{
				get { return code; }
			}

			//대기 체크
			public bool IsDelay
			{
				get
				{
					bool result = true;
					// Each read of IsDelay adds the frame's delta, so it must be read once per
					// frame to measure real seconds; GameUpdateProc reads it once per entry.
					waitCheck += Time.deltaTime;
					// With waitTime 1.5 and 0.5 second frames, the third read reaches 1.5 and
					// returns false.
					if(waitCheck >= waitTime)
					{
						result = false;
					}

					return result;
				}
			}
		}

		/// <summary>
		/// AfterTalk fills this queue, GameUpdateProc drains it as each wait elapses, and ForceTalk
		/// and SetAct clear it.
		/// </summary>
		private List<AfterPlay> delayStack; //딜레이 대사를 위한 스택

		private static CommunicationManager _instance;
		//인스턴스
		public static CommunicationManager Instance
		{
			get
			{
				// The scene is searched only while no instance is cached; if none is found an
				// error is logged and null is returned.
				if(!_instance)
				{
					_instance = FindObjectOfType<CommunicationManager>();
					if(!_instance)
					{
						Debug.LogError("There needs to be one active Prefabs/Game/CommunicationManager script on a GameObject in your scene.");
					}
				}
				return _instance;
			}
		}

		//해당 키에 맞는 대사창 반환
		private TalkBoxManager GetBox(HERO h)
		{
			TalkBoxManager result = null;

			// Index order matches the TalkList layout; any other hero value yields null, and Say
			// then shows nothing.
			switch(h)
			{
				case HERO.KNIGHT:
					result = TalkList[0];
					break;
				case HERO.ARCHER:
					result = TalkList[1];
					break;
				case HERO.WIZARD:
					result = TalkList[2];
					break;
			}

			return result;
		}

		//대사하기
		private void Say(HERO h, TalkCode.Code c)
		{
			TalkBoxManager tBox = GetBox(h);
			if(tBox != null)
			{
				tBox.SetTalk(c);
			}
		}

		private const float TALK_TERM = 3f; //화자 바뀐후 다시 대사 나오는 주기
		private float talkTimeChecker; //대사 시간 체크
		/// <summary>
		/// Set when an automatic or forced line starts and cleared only by TalkComplete or SetAct,
		/// so no new automatic line begins while one is showing.
		/// </summary>
		private bool isTalking; //현재 대사중인지
		private bool isPlay;

		//업데이트
		protected override void GameUpdateProc()
		{
			if(CommonState.GameMode == GAME_MODE.NORMAL)
			{
				if(isPlay)
				{
					// Time accumulates only while the heroes are not in the over state and no line
					// is showing; after TALK_TERM seconds TalkStart fires.
					if(!CommonState.HeroStateOver && !isTalking)
					{
						talkTimeChecker += Time.deltaTime;
						if(talkTimeChecker >= TALK_TERM)
						{
							isTalking = true;
							talkTimeChecker = 0f;
							TalkStart();
						}
					}
				}
			
				//스택 관련
				if(delayStack != null)
				{
					// Walks backwards so RemoveAt does not shift entries that have not been
					// visited yet; the queue is drained whether or not isPlay is set.
					for(int i = delayStack.Count - 1; i >= 0; --i)
					{
						AfterPlay temp = delayStack[i];
						if(!temp.IsDelay)
						{
							Talk(temp.Code);
							delayStack.RemoveAt(i);
						}
					}
				}
			}
		}

		//중복체크
		private void TalkStart()
		{
			TalkCode.Code c = TalkCode.Code.NONE;
			TalkCode.Code[] talkArr = NoramlTalkStart;

			// Outside boss battles, and in boss battles on stages other than 1 to 5, the normal
			// opening list is used.
			bool isBoss = StageData.Instance.IsBossBattle;
			if(isBoss)
			{
				switch(CommonState.StageIndex)
				{
					//1스테이지 보스전
					case 1:
						talkArr = Boss1;
						break;

					//2스테이지 보스전
					case 2:
						talkArr = Boss2;
						break;
						
					//3스테이지 보스전
					case 3:
						if(FreakBeeBossState == Player.Monster.FreakBeeBoss.FREAKBEE_BOSS_STATE.FOR_ATTACK)
						{
							talkArr = Boss3Fly;
						}
						else
						{
							talkArr = Boss3Ground;
						}
						break;

					//4스테이지 보스전
					case 4:
						talkArr = Boss4;
						break;

					//5스테이지 보스전
					case 5:
						talkArr = Boss5;
						break;
				}
			}
            
			//대사 체크
			for(int loop = 0; loop < 5; ++loop)
			{
				// Up to five random picks try to avoid a code still in codeLog; if all five hit
				// the log, the fifth pick is used anyway.
				int random = UnityEngine.Random.Range(0, talkArr.Length);
				c = talkArr[random];

				if(!codeLog.Contains(c))
				{
					break;
				}
			}
		
			codeLog.Add(c);
			// The log stays at three codes, oldest first: [A,B,C] plus D becomes [B,C,D].
			if(codeLog.Count > TALK_LIMIT)
			{
				codeLog.RemoveAt(0);
			}

			Talk(c);
		}

		//Talk 시작
		public void Talk(TalkCode.Code c)
		{
			// A code unknown to TalkManager falls back to a fresh TalkStart pick; a known code is
			// shown only in normal game mode.
			if(TalkManager.Instance.ContainTalk(c))
			{
				if(CommonState.GameMode == GAME_MODE.NORMAL)
				{
					int temp = (int)c;
					HERO h = HERO.NONE;

					// The speaker comes from the code's integer value: 1001–2000 knight, 2001–3000
					// archer, 3001–4000 wizard. For example, 2500 goes to the archer box, and
					// values outside these ranges map to NONE and show nothing.
					if(temp > 1000 && temp < 2001)
					{
						h = HERO.KNIGHT;
					}
					else if(temp > 2000 && temp < 3001)
					{
						h = HERO.ARCHER;
					}
					else if(temp > 3000 && temp < 4001)
					{
						h = HERO.WIZARD;
					}

					Say(h, c);
				}
			}
			else //없으면 다른 대사 나오게 하기..
			{
				TalkStart();
			}
		}		

		//딜레이 대사
		public bool AfterTalk(TalkCode.Code c, int index, float delayTime)
		{
			// Returns true when the code exists but nothing is queued (no message list, index out
			// of range, or no follow-ups). Returns false when follow-ups were queued or the code
			// is unknown.
			bool result = false;

			//대사가 있는지 검사
			if(TalkManager.Instance.ContainTalk(c))
			{
				SelvaTec.Common.Data.TalkMessage[] talkList = TalkManager.Instance.Talk(c);
				//대사 있으면
				if(talkList != null)
				{
					//인덱스 유효 검사
					if(index >= 0 && index < talkList.Length)
					{
						//인덱스로 대사정보 가져옴
						SelvaTec.Common.Data.TalkMessage temp = talkList[index];
						//해당 대사의 후속 대사 검사
						TalkCode.Code[] nextCodeList = temp.afterCode;
						//한번에 나올 수 있는지 검사
						bool isPlayOnce = temp.afterTogather;

						//다음 대사가 있으면
						if(nextCodeList != null && nextCodeList.Length > 0)
						{
							//한번에 나오는 거면 스택에 셋팅 하고 나옴
							if(isPlayOnce)
							{
								// With afterTogather set, every follow-up is queued with the same
								// delay, so all of them become due together.
								for(int loop = 0, length = nextCodeList.Length; loop < length; ++loop)
								{
									delayStack.Add(new AfterPlay(nextCodeList[loop], delayTime));
								}
							}
							else //한번에 나오는 거 아니면 랜덤으로 하나만 픽해서 셋팅
							{
								if(nextCodeList.Length > 0)
								{
									// Otherwise one follow-up is chosen at random; among three
									// codes, Range(0, 3) yields index 0, 1 or 2.
									int random = UnityEngine.Random.Range(0, nextCodeList.Length);
									delayStack.Add(new AfterPlay(nextCodeList[random], delayTime));
								}
							}
						}
						else //다음 대사가 없으면 바로 끝냄
						{
							result = true;
						}
					}
					else
					{
						result = true;
					}
				}
				else
				{
					result = true;
				}
			}

			return result;
		}

		//강제 대사 실행
		public void ForceTalk(TalkCode.Code c)
		{
			//중복 소스 방어 코드
			if(playCode != c)
			{
				// Repeated calls with the code already playing are ignored until TalkComplete or
				// SetAct resets playCode.
				playCode = c;

				//딜레이 대사 스택 비우기
				if(delayStack != null)
				{
					delayStack.Clear();
				}

				//모든 대사창 닫기
				for(int loop = 0, length = TalkList.Length; loop < length; ++loop)
				{
					TalkBoxManager t = TalkList[loop];
					t.Stop();
				}

				// Marking a line as showing and resetting the timer holds back the automatic cycle
				// until TalkComplete.
				isTalking = true;
				talkTimeChecker = 0f;

				//대사 실행
				Talk(c);
			}
			
		}

		//스킬 발동후 마무리 대사
		public void FinishTalk(SKILL_TYPE skill)
		{
			//발동 스킬
			TalkCode.Code[] arr = null;

			// Skill types other than these three leave arr null, and nothing is said.
			switch(skill)
			{
				//전사 필살기
				case SKILL_TYPE.STRONG_ATTACK:
					arr = FinishStrongAttack;
					break;
					//스나이퍼 궁수 기둥괘기
				case SKILL_TYPE.HEAD_SHOT:
					arr = FinishHeadShot;
					break;

					//마법사 메테오
				case SKILL_TYPE.METEOR:
					arr = FinishMeteor;
					break;
			}

			if(arr != null)
			{
				int length = arr.Length;
				// Integer Range excludes the upper bound, so three entries give an index from 0 to
				// 2.
				int random = UnityEngine.Random.Range(0, length);
                
				ForceTalk(arr[random]);
			}
		}
		//대사창 닫기
		public void Close(HERO h)
		{
			// Uses the same hero-to-index layout as GetBox; other hero values do nothing.
			switch(h)
			{
				case HERO.KNIGHT:
					TalkList[0].Stop();
					break;
				case HERO.ARCHER:
					TalkList[1].Stop();
					break;
				case HERO.WIZARD:
					TalkList[2].Stop();
					break;
			}
		}

		/// <summary>
		/// Re-arms the automatic cycle, so the next automatic line comes TALK_TERM seconds after
		/// this call.
		/// </summary>
		public void TalkComplete()
		{
			playCode = TalkCode.Code.NONE;
			talkTimeChecker = 0f;
			isTalking = false;
		}

		private void Start()
		{
			codeLog = new List<TalkCode.Code>();
			delayStack = new List<AfterPlay>();
		}

		public void Stop()
		{
			// Run and Stop call SetAct only on a real state change, so repeated calls do not close
			// the boxes again.
			if(isPlay)
			{
				SetAct(false);
			}
		}

		public void Run()
		{
			if(!isPlay)
			{
				SetAct(true);
			}
		}
		
		public bool IsPlay
		{
			get { return isPlay; }
		}

		/// <summary>
		/// Shared reset for Run and Stop: it drops queued follow-ups and the forced code, closes
		/// all talk boxes and restarts the timer before setting the play flag.
		/// </summary>
		private void SetAct(bool p)
		{
			playCode = TalkCode.Code.NONE;
			if(delayStack != null)
			{
				delayStack.Clear();
			}
			
			//모든 대사창 닫기
			for(int loop = 0, length = TalkList.Length; loop < length; ++loop)
			{
				TalkBoxManager t = TalkList[loop];
				t.Stop();
			}

			talkTimeChecker = 0f;
			isTalking = false;
			isPlay = p;
		}
		
		public void UpdateFreakBeeBossState(Player.Monster.FreakBeeBoss.FREAKBEE_BOSS_STATE state)
		{
			FreakBeeBossState = state;
		}
	}
}
