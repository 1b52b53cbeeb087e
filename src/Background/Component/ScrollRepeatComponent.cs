/*
 * Scrolls one repeating background layer while ScrollState is SCROLL and the layer is not fixed.
 * With a BackgroundRenderer it slides the material's texture offset. Without one it moves the
 * ScrollObject tiles and wraps each tile that leaves one side back to the other.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.Engine;

namespace SelvaTec.Background.Component {
	public class ScrollRepeatComponent : SelvaTecBehaviour {
		public enum SCROLL_STATE {
			STOP,
			SCROLL
		}

		[Header("스크롤 방향")]
		public CommonData.SCROLL_DIRECTION Direciton;
		public SCROLL_STATE ScrollState = SCROLL_STATE.STOP;

		[Header("배경스크롤")]
		public MeshRenderer BackgroundRenderer;

		[Header("스크롤 객체")]
		public GameObject[] ScrollObject;
		[Header("스크롤 속도")]
		public float Speed;

		[Header("기본스크롤 속도 사용")]
		public bool DefaultSpeed = true;

		public float Term = 10.8f;
		[Header("왼쪽도착 좌표")]
		public float LeftLimitPos;
		[Header("오른쪽도착 좌표")]
		public float RightLimitPos;


		private float offset;
		private bool isFix;

		private float scrollTerm = 0.2f;

		public void Init(Sprite sp, bool fix = false) {
			// A fixed layer still gets the sprite, but GameUpdateProc never moves it.
			isFix = fix;
			for (int i = 0, cnt = ScrollObject.Length; i < cnt; i++) {
				GameObject go = ScrollObject[i];
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				sr.sprite = sp;
			}
		}

		public void SetScoll(SCROLL_STATE s) {
			ScrollState = s;
		}

		protected override void GameUpdateProc() {
			if (!isFix) {
				switch (ScrollState) {
					case SCROLL_STATE.SCROLL:
						UpdateScroll();
						break;
				}
			} else {
			}
		}

		private void UpdateScroll() {
			// Distance for this frame. DefaultSpeed picks the shared CommonData.SCROLL_SPEED
			// instead of the inspector Speed.
			float sp = ((DefaultSpeed) ? CommonData.SCROLL_SPEED : this.Speed) * Time.deltaTime;
			if (BackgroundRenderer != null) {
				// The offset only grows, in the positive direction, whatever Direciton says.
				offset += sp;
				BackgroundRenderer.material.mainTextureOffset = new Vector2(offset, 0);
			} else {
				switch (Direciton) {
					case CommonData.SCROLL_DIRECTION.RIGHT_TO_LEFT:
						RightToLeftUpdate(sp);
						break;
					case CommonData.SCROLL_DIRECTION.LEFT_TO_RIGHT:
						LeftToRightUpdate(sp);
						break;

				}
			}
		}

		private void RightToLeftUpdate(float sp) {
			GameObject lOut = null;
			// max starts at 0, so only tiles at positive x set the rightmost position and the y
			// and z used for the recycled tile.
			float max = 0.0f;
			float lx = 0.0f;
			float ly = 0.0f;
			float lz = 0.0f;
			for (int i = 0, cnt = ScrollObject.Length; i < cnt; i++) {
				GameObject go = ScrollObject[i];
				float x = go.transform.localPosition.x;
				float y = go.transform.localPosition.y;
				float z = go.transform.localPosition.z;

				if (x > max) {
					max = x;
					ly = y;
					lz = z;
				}

				// Example: tiles at -10.8, 0 and 10.8, LeftLimitPos -11, Term 10.8, sp 0.5. The
				// first tile would reach -11.3, so it moves to 10.8 + 10.8 = 21.6, and after the
				// shift below the tiles sit at 21.1, -0.5 and 10.3, still 10.8 apart.
				if (x + sp < this.LeftLimitPos) {
					lOut = go;
				}
			}

			if (lOut != null) {
				lOut.transform.localPosition = new Vector3(max + Term, ly, lz);
			}

			for (int i = 0, cnt = ScrollObject.Length; i < cnt; i++) {
				GameObject go = ScrollObject[i];
				float x = go.transform.localPosition.x;
				float y = go.transform.localPosition.y;
				float z = go.transform.localPosition.z;

				x -= sp;
				go.transform.localPosition = new Vector3(x, y, z);
			}
		}

		private void LeftToRightUpdate(float sp) {
			for (int i = 0, cnt = ScrollObject.Length; i < cnt; i++) {
				GameObject go = ScrollObject[i];
				float x = go.transform.localPosition.x;
				float y = go.transform.localPosition.y;
				float z = go.transform.localPosition.z;

				x += sp;
				// A tile past RightLimitPos restarts at LeftLimitPos plus this frame's step and
				// the fixed 0.2 gap.
				if (x > RightLimitPos) {
					go.transform.localPosition = new Vector3(this.LeftLimitPos + sp + scrollTerm, y, z);
				} else {
					go.transform.localPosition = new Vector3(x, y, z);
				}
			}
		}
	}
}
