/*
 * Keeps the running time-attack score and shows it in ScoreText; InitScore zeroes every value, and
 * AddScore adds points and redraws the text at once.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;

namespace SelvaTec.Component.TimeAttack
{
    /// <summary>
    /// 어택 모드 화면
    /// </summary>
    public class TimeAttackScoreManager : MonoBehaviour
    {
        public UnityEngine.UI.Text ScoreText;

        private long totalScore;

        private long startScore;
        private long endScore;

        private bool isScoreAct;

        public void InitScore()
        {
            isScoreAct = false;
            totalScore = 0;
            startScore = 0;
            endScore = 0;
            ScoreText.text = "0";
        }

        /// <summary>
        /// 점수 추가
        /// </summary>
        public void AddScore(int score)
        {
            // While isScoreAct is false, each call first saves the previous total as startScore:
            // from 100, AddScore(50) gives startScore 100, totalScore 150 and endScore 150.
            if(isScoreAct)
            {
                totalScore += score;
                endScore = totalScore;
            }
            else
            {
                startScore = totalScore;
                totalScore += score;
                endScore = totalScore;
            }
            DisplayScore();
        }

        public void Show()
        {
            CommonUtil.SetActive(gameObject, true);
        }

        public void Hide()
        {
            CommonUtil.SetActive(gameObject, false);
        }

        private void Update()
        {
            // UpdateScore runs each frame only while isScoreAct is set, and InitScore clears that
            // flag.
            if(isScoreAct)
            {
                UpdateScore();
            }
        }

        private void UpdateScore()
        {

        }

        /// <summary>
        /// 텍스트로 표시
        /// </summary>
        private void DisplayScore()
        {
            ScoreText.text = string.Format("{0}", totalScore);
        }

        public long TotalScore {
            get {
                return totalScore;
            }
        }
    }
}
