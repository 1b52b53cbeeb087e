/*
 * Moves a set of child sprites across a band as independent drifting objects. Init wraps each
 * child in a ScrollObj, scatters up to the first four across the width, and queues the rest at the
 * entry edge after a random wait. GameUpdateProc then moves each object in Direction and
 * re-initializes any that has passed the far edge. The same children therefore recycle endlessly,
 * each time with a fresh height, speed and delay.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Component.Engine;

namespace SelvaTec.Background.Component {
	public class ScrollComponent : SelvaTecBehaviour {
		public CommonData.SCROLL_DIRECTION Direction;

		[Header("Y좌표 범위")]
		public float MinRangeYPos;
		public float MaxRangeYPos;

		[Header("생성 대기시간 범위")]
		public float MinTerm;
		public float MaxTerm;

		[Header("이동 속도 범위")]
		public float MinSpeed;
		public float MaxSpeed;

		public float HalfWidth;

		private List<ScrollObj> ObjectPool;
		private List<ScrollObj> ScrollList;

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

		private bool isFix;
		public void Init(int stage) {
			// A fixed instance hides all its children and builds no list, so GameUpdateProc has
			// nothing to move.
			if (isFix) {
				for(int i=0;i<transform.childCount;i++) {
					Transform tf = transform.GetChild(i);
					tf.gameObject.SetActive(false);
				}
				return;
			}
			ScrollList = new List<ScrollObj>();
			int fcnt = 0;
			Sprite[] sprites = GetStageSprite(stage);

			for (int i = 0, cnt = transform.childCount; i < cnt; i++) {
				Transform tf = transform.GetChild(i);
				if (tf != null) {
					GameObject go = tf.gameObject;
					SpriteRenderer sp = go.GetComponent<SpriteRenderer>();
					ScrollObj so = new ScrollObj(go);
					ScrollList.Add(so);

					// fcnt counts 0 to 3, so up to the first four children start on screen with
					// sprites[0], and later children start off the edge with sprites[1]. Every
					// child needs a SpriteRenderer.
					if (fcnt <= 3) {
						InitObj(so);
						fcnt++;
						sp.sprite = sprites[0];
					} else {
						InitObj(so, true);
						sp.sprite = sprites[1];
					}
				}
			}

		}

		private Sprite[] GetStageSprite(int stage) {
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

		private void InitObj(ScrollObj so, bool hasWaitTime = false) {
			// Position, height and speed are drawn fresh on each call. Only waiting objects are
			// pinned to the entry edge, for example x = HalfWidth when moving right to left.
			float x = UnityEngine.Random.Range(-HalfWidth, HalfWidth);
			float y = UnityEngine.Random.Range(MinRangeYPos, MaxRangeYPos);
			float sp = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
			float wt = 0;
			if (hasWaitTime) {
				switch (Direction) {
					case CommonData.SCROLL_DIRECTION.RIGHT_TO_LEFT:
						x = HalfWidth;
						break;
					case CommonData.SCROLL_DIRECTION.LEFT_TO_RIGHT:
						x = -HalfWidth;
						break;
				}
				wt = UnityEngine.Random.Range(MinTerm, MaxTerm);
			}
			so.Init(x, y, sp, wt);
		}

		protected override void GameUpdateProc() {
			if (!isFix) {
				if (ScrollList != null) {
					for (int i = ScrollList.Count - 1; i >= 0; i--) {
						ScrollObj so = ScrollList[i];
						so.Update(Direction);
						// An object past the far edge is sent back to the entry edge with a new
						// wait, speed and height instead of being destroyed.
						if (!so.IsLive(Direction, HalfWidth)) {
							InitObj(so, true);
						}
					}
				}
			}
		}


		#region "INNER CLASS"

		private class ScrollObj {
			public GameObject Object;
			public float Speed;
			private float waitStart;
			private float waitTime;

			public ScrollObj(GameObject o) {
				this.Object = o;
			}

			public void Init(float x, float y, float sp, float wt = 0.0f) {
				// The wait is measured from this moment in game time.
				this.waitStart = Time.time;
				this.waitTime = wt;
				Object.transform.localPosition = new Vector3(x, y, 0.0f);
				this.Speed = sp;
			}

			public float X {
				get {
					return this.Object.transform.localPosition.x;
				}
			}

			public void Update(CommonData.SCROLL_DIRECTION dir) {
				// Until waitTime has elapsed, the object stays at its spawn point.
				if (Time.time - waitStart >= waitTime) {
					float x = X;
					float amountX = Speed * Time.deltaTime;
					switch (dir) {
						case CommonData.SCROLL_DIRECTION.RIGHT_TO_LEFT:
							x -= amountX;
							break;
						case CommonData.SCROLL_DIRECTION.LEFT_TO_RIGHT:
							x += amountX;
							break;
					}

					this.Object.transform.localPosition = new Vector3(x, this.Object.transform.localPosition.y, this.Object.transform.localPosition.z);
				}
			}

			public bool IsLive(CommonData.SCROLL_DIRECTION dir, float halfWidth) {
				bool isLive = false;
				float x = X;
				switch (dir) {
					case CommonData.SCROLL_DIRECTION.RIGHT_TO_LEFT:
						// Example with halfWidth 5: an object entering at 5 stays live until it
						// reaches -5. Directions other than the two handled count as not live, so
						// such objects are reset on every update.
						if (x > -halfWidth) {
							isLive = true;
						}
						break;
					case CommonData.SCROLL_DIRECTION.LEFT_TO_RIGHT:
						if (x < halfWidth) {
							isLive = true;
						}
						break;
				}
				return isLive;
			}

		}

		#endregion

	}
}
