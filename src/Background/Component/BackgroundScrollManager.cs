/*
 * Builds and drives the stage background. On a stage change it picks a stage index from the game
 * mode, loads the matching sprites into the sky and the repeating scroll layers, and swaps in a
 * stage effect object. After that, GameUpdateProc advances any ground tint transition and then
 * updates every layer. Tint changes run as a small state machine: callers ask for NORMAL or DARK,
 * SetState starts the matching TO_ transition, and UpdateGroundColor eases GroundMaterial.color
 * until its progress counter passes 0.95. DARK is held while any skill registered through SetDark
 * is still active.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component.Engine;


namespace SelvaTec.Background.Component {
	public class BackgroundScrollManager : SelvaTecBehaviour {
		private enum BACKGROUND_STATE {
			NORMAL,
			TO_NORMAL,
			BOSS,
			TO_BOSS,
			DARK,
			TO_DARK
		}

		/// <summary>
		/// Current tint state. The TO_ values mean a transition is being advanced in
		/// GameUpdateProc; the other values mean the tint is settled.
		/// </summary>
		private BACKGROUND_STATE State;
		private BACKGROUND_STATE BackupState;
		public ScrollComponent SkyScroll;
		public ScrollRepeatComponent[] Scrolls;

		public Material GroundMaterial;

		private float CHANGE_TIME = 1.5f;
		/// <summary>
		/// Progress of the current tint transition, eased from 0 toward 1 and reset by SetState. It
		/// is tracked apart from how close the color actually is to its target.
		/// </summary>
		private float changeChecker;
		private Color NormalColor = new Color(.0f, .0f, .0f, .0f);
		private Color BossColor = new Color(.4f, .0f, .0f, .5f);
		private Color DarkColor = new Color(.0f, .0f, .0f, .8f);
		private float CHANGE_SPEED = 30.0f;
		private float CHANGE_BOSS_SPEED = 5.0f;
		private bool isRollback;

		public Sprite[] Stage1;
		public Sprite[] Stage1Night;
		public Sprite[] Stage1Hard;
		public Sprite[] Stage2;
		public Sprite[] Stage2Hard;
		public Sprite[] Stage3;
		public Sprite[] Stage3Hard;
		public Sprite[] Stage4;
		public Sprite[] Stage4Hard;
		public Sprite[] Stage5;
		public Sprite[] Stage5Hard;

		[Header("현재 플레이 중인 스테이지 이펙트")]
		private GameObject ActStageEffect;
		[Header("스테이지 이펙트")]
		public GameObject[] StageEffect;


		private bool isScroll;
		public bool isFront;

		/// <summary>
		/// Skills currently asking for the dark tint, each held once. The list is created the first
		/// time Init handles a stage change.
		/// </summary>
		private List<CommonData.SKILL_TYPE> actSkill;
		public void Init() {
			// The body runs once per stage change flag and clears it here, so repeated calls do
			// nothing until the flag is set again.
			if (CommonState.StageChange) {
				CommonState.StageChange = false;
				if (actSkill == null) {
					actSkill = new List<CommonData.SKILL_TYPE>();
				}

				int sIndex = CommonState.StageIndex;
				// isFront forces stage 1, but the game-mode switch below still overrides it for
				// ROOST, BOSS_RUSH and a matched TIME_ATTACK boss. Example: TIME_ATTACK against
				// MUMMY_BOSS gives 4, while an unlisted boss keeps the earlier index.
				if (isFront) {
					sIndex = 1;
				}
				switch (CommonState.GameMode) {
					case CommonData.GAME_MODE.ROOST:
						sIndex = 0;
						break;
					case CommonData.GAME_MODE.BOSS_RUSH:
						sIndex = 5;
						break;
					case CommonData.GAME_MODE.TIME_ATTACK:
					switch(CommonState.TimeAttackBoss) {
						case CommonData.MONSTER.GOBLIN_BOSS:
							sIndex = 1;
							break;
						case CommonData.MONSTER.DESERT_SNAKE_BOSS:
							sIndex = 2;
							break;
						case CommonData.MONSTER.FREAK_BEE_BOSS:
							sIndex = 3;
							break;
						case CommonData.MONSTER.MUMMY_BOSS:
							sIndex = 4;
							break;
						case CommonData.MONSTER.DRAGON_BOSS:
							sIndex = 5;
							break;
						default:
							break;
					}
						break;
				}
				SkyScroll.Init(sIndex);
				bool skyAlpha = false;
				if (sIndex == 3) {
					skyAlpha = true;
				}
				// The sky depth defaults to z 4 and is pulled forward to 2 only for index 2.
				SkyScroll.gameObject.transform.position = new Vector3(SkyScroll.gameObject.transform.position.x, SkyScroll.gameObject.transform.position.y, 4f);
				switch (sIndex) {
					case 2:
						SkyScroll.gameObject.transform.position = new Vector3(SkyScroll.gameObject.transform.position.x, SkyScroll.gameObject.transform.position.y, 2f);
						break;
					case 3:
						skyAlpha = true;
						break;
					default:
						break;
				}
				Sprite[] sprites = GetBackSprite(sIndex);
				// skyAlpha is passed as the layer's fix flag, so at index 3 the first layer gets
				// its sprite but does not scroll. Both Scrolls and the sprite set need at least
				// two entries.
				Scrolls[0].Init(sprites[0], skyAlpha);
				Scrolls[1].Init(sprites[1]);
				PlayBackEffect(sIndex);

			}

		}

		/// <summary>
		/// Replaces the running effect with a copy of StageEffect[s - 1], parented here with its
		/// local transform kept. ROOST mode, index 0 or an out-of-range index leaves no effect at
		/// all.
		/// </summary>
		private void PlayBackEffect(int s) {
			if (ActStageEffect != null) {
				Destroy(ActStageEffect);
				ActStageEffect = null;
			}
			if (CommonState.GameMode != CommonData.GAME_MODE.ROOST) {
				GameObject og = null;
				int ind = s - 1;
				if (ind >= 0 && ind < StageEffect.Length) {
					og = StageEffect[ind];
					ActStageEffect = Instantiate(og);
					ActStageEffect.transform.SetParent(this.gameObject.transform, false);
				}
			}

		}

		/// <summary>
		/// Maps index 0 to the night set and 1 to 5 to the matching stage set. Any other value
		/// returns null.
		/// </summary>
		private Sprite[] GetBackSprite(int stage) {
			Sprite[] rSprite = null;
			switch (stage) {
				case 0:
					rSprite = Stage1Night;
					break;
				case 1:
					rSprite = Stage1;
					break;
				case 2:
					rSprite = Stage2;
					break;
				case 3:
					rSprite = Stage3;
					break;
				case 4:
					rSprite = Stage4;
					break;
				case 5:
					rSprite = Stage5;
					break;
			}
			return rSprite;
		}

		public void ScrollStart() {
			for(int i=0, cnt=Scrolls.Length; i<cnt;i++) {
				ScrollRepeatComponent src = Scrolls[i];
				src.SetScoll(ScrollRepeatComponent.SCROLL_STATE.SCROLL);
			}
			isScroll = true;
		}

		public void ScrollPause() {
			for(int i=0,cnt=Scrolls.Length;i<cnt;i++) {
				ScrollRepeatComponent src = Scrolls[i];
				src.SetScoll(ScrollRepeatComponent.SCROLL_STATE.STOP);
			}
			isScroll = false;
		}

		public bool IsScroll {
			get {
				return isScroll;
			}
		}

		public void SetNormal(bool isAni = true) {
			// Without animation the tint and state are set at once, and changeChecker is left
			// untouched.
			if (isAni) {
				SetState(BACKGROUND_STATE.TO_NORMAL);
			} else {
				ToNormalUpdateComplete();
			}
		}

		public void SetBoss(bool isAni = true) {
		}

		public void SetDark(CommonData.SKILL_TYPE skill, bool isAni = true) {
			// Each skill is stored once, so a repeated SetDark needs only one SetRollback.
			if (!actSkill.Contains(skill)) {
				actSkill.Add(skill);
			}
			// Darkening starts only from the settled NORMAL state. A request made in any other
			// state only records the skill.
			if (State == BACKGROUND_STATE.NORMAL) {
				if (isAni) {
					SetState(BACKGROUND_STATE.TO_DARK);
				} else {
					ToDarkUpdateComplete();
				}
			}
		}

		/// <summary>
		/// The tint returns to normal only when the last active skill ends; the transition is
		/// started through SetState, so changeChecker is reset by this path.
		/// </summary>
		public void SetRollback(CommonData.SKILL_TYPE skill) {
			if (actSkill.Contains(skill)) {
				actSkill.Remove(skill);
			}
			if (actSkill.Count == 0) {
				SetState(BACKGROUND_STATE.TO_NORMAL);
			}
		}

		private void SetState(BACKGROUND_STATE s) {
			// Progress is reset first, so every transition started here runs from zero.
			changeChecker = 0f;
			BackupState = State;
			State = s;
		}

		protected override void GameUpdateProc() {
			switch(State) {
				case BACKGROUND_STATE.TO_NORMAL:
					ToNormalUpdate();
					break;
				case BACKGROUND_STATE.TO_BOSS:
					ToBossUpdate();
					break;
				case BACKGROUND_STATE.TO_DARK:
					ToDarkUpdate();
					break;
				default:
					break;
			}
			// Layers are updated on every call, even while paused, because each layer checks its
			// own scroll state.
			for (int i = 0, cnt = Scrolls.Length; i < cnt; i++) {
				ScrollRepeatComponent srp = Scrolls[i];
				srp.GameUpdate();
			}
			SkyScroll.GameUpdate();
		}

		private void ToNormalUpdate() {
			if (UpdateGroundColor(NormalColor, CHANGE_SPEED)) {
				ToNormalUpdateComplete();
			}
		}

		private void ToNormalUpdateComplete() {
			GroundMaterial.color = NormalColor;
			State = BACKGROUND_STATE.NORMAL;
			isRollback = false;
		}

		private void ToBossUpdate() {
			// Rollbacks use the faster CHANGE_SPEED; otherwise the slower CHANGE_BOSS_SPEED makes
			// the boss tint fade in over a longer time.
			if (UpdateGroundColor(BossColor, (isRollback) ? CHANGE_SPEED : CHANGE_BOSS_SPEED)) {
				ToBossUpdateComplete();
			}
		}

		private void ToBossUpdateComplete() {
			GroundMaterial.color = BossColor;
			State = BACKGROUND_STATE.BOSS;
			isRollback = false;
		}

		private void ToDarkUpdate() {
			if (UpdateGroundColor(DarkColor, CHANGE_SPEED)) {
				ToDarkUpdateComplete();
			}
		}

		private void ToDarkUpdateComplete() {
			GroundMaterial.color = DarkColor;
			State = BACKGROUND_STATE.DARK;
			isRollback = false;
		}

		private bool UpdateGroundColor(Color toColor, float s) {
			// Each channel moves a fraction sp of its remaining distance. Mathf.Lerp clamps sp to
			// 0..1, so a long frame with sp of 1 or more jumps straight to the target.
			float sp = s * Time.deltaTime;
			bool isComplete = false;

			Color groundCacheColor = GroundMaterial.color;
			float fromR = groundCacheColor.r;
			float fromG = groundCacheColor.g;
			float fromB = groundCacheColor.b;
			float fromA = groundCacheColor.a;

			float toR = toColor.r;
			float toG = toColor.g;
			float toB = toColor.b;
			float toA = toColor.a;

			float lerpR = Mathf.Lerp(fromR, toColor.r, sp);
			float lerpG = Mathf.Lerp(fromG, toColor.g, sp);
			float lerpB = Mathf.Lerp(fromB, toColor.b, sp);
			float lerpA = Mathf.Lerp(fromA, toColor.a, sp);
			GroundMaterial.color = new Color(lerpR, lerpG, lerpB, lerpA);

			// Example at CHANGE_SPEED 30 and 1/60 s per frame, so sp = 0.5: the checker goes 0.5,
			// 0.75, 0.875, 0.9375, 0.96875, and the fifth call reports completion. The caller then
			// snaps the color to its target.
			changeChecker = Mathf.Lerp(changeChecker, 1.0f, sp);
			if (changeChecker > 0.95f) {
				isComplete = true;
			}

			return isComplete;
		}
	}
}
