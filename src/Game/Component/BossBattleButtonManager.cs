/*
 * Drives the boss retry button. Each OnSetBattle call flips IsBattle and updates the label and the
 * Animator's Try flag to match, while Show resets the button to off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.Component
{
	public class BossBattleButtonManager : MonoBehaviour
	{
		public Animator Anim;
		public Text BattleInfoText;
		private bool isBattle;

		public void Show()
		{
			isBattle = false;
			SetInfoText();
			gameObject.SetActive(true);
            Anim.SetBool("Try", false);
        }
        
		public void Hide()
		{
			gameObject.SetActive(false);
		}

		//보스전 재도전 버튼 누름
		public void OnSetBattle()
		{
			if(isBattle)
			{
				isBattle = false;
			}
			else
			{
				isBattle = true;
			}

			SetInfoText();
		}

		//보스전 재도전 상태
		public bool IsBattle
		{
			get { return isBattle; }
		}

		private void SetInfoText()
		{
			if(isBattle)
			{
				// The label and the Try flag change together, so the text and animation stay in
				// step with IsBattle.
				BattleInfoText.text = "보스전이\r\n시작됩니다";
                Anim.SetBool("Try", true);
            }
			else
			{
				BattleInfoText.text = "클릭하여\r\n보스 재도전";
                Anim.SetBool("Try", false);
            }
		}
	}

}
