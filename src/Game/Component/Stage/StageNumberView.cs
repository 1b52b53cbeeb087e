/*
 * Renders one phase marker in the stage strip and animates it between slots. The slots are left at
 * -105 with 0.6 scale (PREV), centre at full scale (ACTIVE) and right (NEXT), or the marker is
 * shrunk away (HIDE). Init places a marker at once. SetActPosition sets a new state and target and
 * raises isMove, after which GameUpdateProc eases position and scale each frame until the marker
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

using SelvaTec.Save;
using SelvaTec.Component.Engine;
using SelvaTec.Common;

namespace SelvaTec.Game.Component.Stage
{
	public class StageNumberView : SelvaTecBehaviour
	{
		/// <summary>
		/// PREV_SHOW and NEXT_SHOW grow a marker in at a side slot; HIDE shrinks it and then
		/// deactivates it.
		/// </summary>
		public enum MOVE_ACT
		{
			HIDE,
			PREV_SHOW,
			NEXT_SHOW,
			PREV,
			ACTIVE,
			NEXT
		}

		public Sprite[] IconSprite;
		public Image BackgroundImg;

		public RectTransform BaseRect;
		public Text StageNumber;

		private MOVE_ACT moveAct;

		private bool isMove;
		/// <summary>
		/// Horizontal distance between the centre slot and each side slot.
		/// </summary>
		private const float ViewTerm = 105f;
		/// <summary>
		/// Scale of the side markers; the centre marker uses 1.
		/// </summary>
		private const float Scale = 0.6f;
		/// <summary>
		/// X offset that MoveActPlay eases toward for PREV, ACTIVE and NEXT.
		/// </summary>
		private float toPosition;


		public void Init(int stage, int phase, MOVE_ACT act)
		{
			isMove = false;
			SetStageIcon(stage, phase);
			moveAct = act;
			SetFixPosition();
		}

		private void SetFixPosition()
		{
			bool isShow = true;
			// Only the three slot states get a position; HIDE just deactivates the marker, and the
			// SHOW states leave an active marker where it is.
			switch (moveAct)
			{
				case MOVE_ACT.HIDE:
					isShow = false;
					break;
				case MOVE_ACT.PREV:
					SetFixXPosition(-ViewTerm);
					break;
				case MOVE_ACT.ACTIVE:
					SetFixXPosition();
					break;
				case MOVE_ACT.NEXT:
					SetFixXPosition(ViewTerm);
					break;
			}

			CommonUtil.SetActive(gameObject, isShow);
		}


		private void SetStageIcon(int stage, int phase)
		{
			int sindex = stage;
			int pindex = phase;

			// Phases beyond 10 are labelled as phase 1 of the next stage, so stage 2 with phase 11
			// reads "3-1".
			if (phase > 10)
			{
				sindex++;
				pindex = 1;
			}

			// Boss phases use the first icon. Other phases use the stage's icon when the index is
			// in range, and otherwise keep the current sprite.
			if (StageData.Instance.BossBattleChecker(pindex))
			{
				BackgroundImg.sprite = IconSprite[0];
				BackgroundImg.SetNativeSize();
			}
			else
			{
				if (sindex >= 0 && sindex < IconSprite.Length)
				{
					BackgroundImg.sprite = IconSprite[sindex];
					BackgroundImg.SetNativeSize();
				}
			}

			StageNumber.text = string.Format("{0}-{1}", sindex, pindex);
		}

		public void SetActPosition(int stage, int phase, MOVE_ACT act)
		{
			isMove = false;
			// Snaps to the slot of the previous state first, so a move still in progress ends at
			// its target before the next one starts.
			switch (moveAct)
			{
				case MOVE_ACT.PREV:
					SetXPosition(-ViewTerm);
					transform.localScale = new Vector3(Scale, Scale, Scale);
					break;
				case MOVE_ACT.ACTIVE:
					SetXPosition(0f);
					transform.localScale = new Vector3(1f, 1f, 1f);
					break;
				case MOVE_ACT.NEXT:
					SetXPosition(ViewTerm);
					transform.localScale = new Vector3(Scale, Scale, Scale);
					break;
			}

			moveAct = act;
			SetStageIcon(stage, phase);

			// The SHOW states start at scale 0 on their side slot, and ShowActPlay then changes
			// only their scale.
			switch (moveAct)
			{
				case MOVE_ACT.PREV:
					toPosition = -ViewTerm;
					break;
				case MOVE_ACT.ACTIVE:
					toPosition = 0f;
					break;
				case MOVE_ACT.NEXT:
					toPosition = ViewTerm;
					break;
				case MOVE_ACT.PREV_SHOW:
					gameObject.SetActive(true);
					transform.localScale = new Vector3(0f, 0f, 0f);
					SetXPosition(-ViewTerm);
					break;
				case MOVE_ACT.NEXT_SHOW:
					gameObject.SetActive(true);
					transform.localScale = new Vector3(0f, 0f, 0f);
					SetXPosition(ViewTerm);
					break;
			}

			isMove = true;
		}


		private void SetFixXPosition(float x = 0f)
		{
			BaseRect.offsetMin = new Vector2(x, BaseRect.offsetMin.y);
			BaseRect.offsetMax = new Vector2(x, BaseRect.offsetMax.y);

			if (x != 0)
			{
				transform.localScale = new Vector3(Scale, Scale, Scale);
			}
			else
			{
				transform.localScale = new Vector3(1f, 1f, 1f);
			}

		}

		private void SetXPosition(float x = 0f)
		{
			BaseRect.offsetMin = new Vector2(x, BaseRect.offsetMin.y);
			BaseRect.offsetMax = new Vector2(x, BaseRect.offsetMax.y);
		}


		protected override void GameUpdateProc()
		{
			MoveAct();
		}

		private void MoveAct()
		{
			if (isMove)
			{
				// Lerp factor per frame: at 60 frames per second it is about 0.067, so each frame
				// closes roughly 7% of the remaining gap.
				float speed = 4f * Time.deltaTime;
				float s = speed;
				switch (moveAct)
				{
					case MOVE_ACT.PREV_SHOW:
						ShowActPlay(s);
						break;
					case MOVE_ACT.NEXT_SHOW:
						ShowActPlay(s);
						break;
					case MOVE_ACT.HIDE:
						HideActPlay(s);
						break;
					default:
						MoveActPlay(speed);
						break;
				}
			}

		}

		private void ShowActPlay(float speed)
		{
			float cscale = transform.localScale.x;

			float lerpScale = Mathf.Lerp(cscale, Scale, speed);
			BaseRect.localScale = new Vector3(lerpScale, lerpScale, lerpScale);

			// The lerp only approaches its target, so the grow ends once it passes 90% of the side
			// scale and then snaps to it.
			if (lerpScale > Scale * 0.9f)
			{
				isMove = false;
				BaseRect.localScale = new Vector3(Scale, Scale, Scale);
			}
		}

		private void HideActPlay(float speed)
		{
			float cscale = BaseRect.localScale.x;

			float lerpScale = Mathf.Lerp(cscale, 0f, speed);
			BaseRect.localScale = new Vector3(lerpScale, lerpScale, lerpScale);

			// Below 0.1 the shrink is treated as done and the marker is deactivated.
			if (lerpScale < 0.1f)
			{
				isMove = false;
				BaseRect.localScale = new Vector3(0f, 0f, 0f);
				gameObject.SetActive(false);
			}
		}

		private void MoveActPlay(float speed)
		{
			float itemWidth = BaseRect.rect.width / 2;
			// Reads the current position from the left offset, as written by SetXPosition.
			float cposX = BaseRect.offsetMin.x;

			float cscale = transform.localScale.x;
			float lerpScale = 0f;
			switch (moveAct)
			{
				case MOVE_ACT.ACTIVE:
					lerpScale = Mathf.Lerp(cscale, 1f, speed);
					transform.localScale = new Vector3(lerpScale, lerpScale, lerpScale);
					break;
				case MOVE_ACT.PREV:
				case MOVE_ACT.NEXT:
					lerpScale = Mathf.Lerp(cscale, Scale, speed);
					transform.localScale = new Vector3(lerpScale, lerpScale, lerpScale);
					break;
			}


			float lerpX = Mathf.Lerp(cposX, toPosition, speed);

			SetXPosition(lerpX);
			// The lerp can stop one float step short of the target, so within half a unit counts as
			// arrived.
			if (Mathf.Abs(lerpX - toPosition) < 0.5f)
			{
				isMove = false;
				SetXPosition(toPosition);
			}

			// After arriving, the scale is set exactly, because the scale lerp may still be short
			// of its target.
			if (isMove == false)
			{
				if (moveAct == MOVE_ACT.ACTIVE)
				{
					transform.localScale = new Vector3(1f, 1f, 1f);
				}
				else
				{
					transform.localScale = new Vector3(Scale, Scale, Scale);
				}
			}


		}
	}
}
