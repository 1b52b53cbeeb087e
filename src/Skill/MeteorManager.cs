/*
 * Animates one reusable meteor. Shot arms it with callbacks and a random landing point, Update
 * moves it from a fixed start toward that point, and on arrival the strike callback fires and an
 * impact animation plays. When the impact animation completes, the completion callback fires and
 * the object deactivates, clearing IsLive so the instance can be shot again. IsLive blocks a
 * second Shot while one is in flight. Both events are cleared after firing, so each callback runs
 * once per shot.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using SelvaTec.Player;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Save;

namespace SelvaTec.Skill {
    public class MeteorManager : MonoBehaviour {

        public GameObject baseView;
        public SkeletonAnimation ShotSpineAnim;
        public SkeletonAnimation EffectSpineAnim;

        public ParticleSystem SmokeParticle;

        public AudioSource Sound;
        public AudioClip[] SoundClip;

        Vector3 defaultPos = new Vector3(0, 0, 0);

        private SkillBase skill;

        private bool isMove;
        private Vector3 EndPosition;

        /// <summary>
        /// Start x and y shared by every shot. The z comes from the chosen end entry, so the meteor
        /// keeps one depth during its flight.
        /// </summary>
        float[] StartPos = new float[] { -8.45f, 12.78f };
        /// <summary>
        /// Candidate landing points as x, y, z triples. Shot picks one at random.
        /// </summary>
        float[][] EndPos = new float[][] {
            new float[] { 5.5f, 2.7f, -1.9f },
            new float[] { 1.7f, 1.9f, -1.94f },
            new float[] { 3.4f, 0f, -1.96f },
            new float[] { 3.5f, -1.3f, -1.99f },
            new float[] { 1.3f, -2.9f, -1.92f }
        };

        float speed = 0;

        bool isLive = false;
        bool isReady = false;
        public bool IsLive {
            get {
                return isLive;
            }
        }
        public bool IsReady {
            get {
                return isReady;
            }
        }

        public delegate void MeteorCompleteDelegate (MeteorManager mm);
        public delegate void MeteorManagerDelegate (PlayerBase p, SkillBase s);
        private event MeteorManagerDelegate OnStrikeEvent;
        private event MeteorCompleteDelegate OnMeteorCompleteEvent;

        PlayerBase from;

        void Start() {
            EffectSpineAnim.AnimationState.Complete += AnimationState_Complete;
        }

        private void AnimationState_Complete(TrackEntry trackEntry) {
            if (OnMeteorCompleteEvent != null) {
                OnMeteorCompleteEvent(this);
            }
            OnMeteorCompleteEvent = null;
            isLive = false;
            isReady = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The shot sprite is drawn 0.3 smaller than the impact, and smoke starts between 2s and 3s
        /// in size. For s = 1 the shot scale is 0.7 and smoke ranges from 2 to 3.
        /// </summary>
        public void SetSize(float s) {
            float shotSize = s - 0.3f;
            ShotSpineAnim.gameObject.transform.localScale = new Vector3(shotSize, shotSize, shotSize);
            EffectSpineAnim.gameObject.transform.localScale = new Vector3(s, s, s);

            float min = s * 2;
            float max = s * 3;
            ParticleSystem.MainModule m = SmokeParticle.main;
            m.startSize = new ParticleSystem.MinMaxCurve(min, max);
        }

        public void Shot(PlayerBase p, SkillBase skill, MeteorManagerDelegate callback, MeteorCompleteDelegate complateCallback = null) {
            if (!isLive) {
                from = p;
                isLive = true;
                OnStrikeEvent += callback;
                if (complateCallback != null) {
                    OnMeteorCompleteEvent += complateCallback;
                }
                this.skill = skill;
                isMove = false;
                gameObject.transform.position = defaultPos;
                gameObject.SetActive(true);
                // Float Random.Range gives a value from 5 to 10, so the final speed is between 35
                // and 40 units per second.
                speed = Random.Range(5.0f, 10.0f);
                speed += 30;

                int rand = Random.Range(0, EndPos.Length);
                float[] e = EndPos[rand];

                baseView.transform.localPosition = new Vector3(StartPos[0], StartPos[1], e[2]);

                EndPosition = new Vector3(e[0], e[1], e[2]);
                ShotSpineAnim.gameObject.SetActive(true);
                EffectSpineAnim.gameObject.SetActive(false);

                ShotSpineAnim.AnimationState.SetAnimation(0, "Meteo_1", true);
                PlayEffectSound(0);

                isMove = true;
            }
        }

        // Update is called once per frame
        void Update() {
            if (isMove) {
                MoveUpdate();
            }
        }

        private void MoveUpdate() {
            Vector3 p = Vector3.MoveTowards(baseView.transform.localPosition, EndPosition, speed * Time.deltaTime);
            baseView.transform.localPosition = p;
            // MoveTowards does not overshoot, so this threshold only ends the flight once the
            // meteor is close. The position then snaps to the exact end point.
            if (Vector3.Distance(p, EndPosition) < 0.05f) {
                isMove = false;
                baseView.transform.localPosition = EndPosition;
                ShotComplete();
            }
        }

        private void ShotComplete() {

            if (OnStrikeEvent != null) {
                OnStrikeEvent(from, skill);
            }
            // Cleared after firing so callbacks added for this shot do not run again on the next
            // Shot.
            OnStrikeEvent = null;

            PlayEffectSound(1);

            ShotSpineAnim.gameObject.SetActive(false);
            EffectSpineAnim.gameObject.SetActive(true);
            EffectSpineAnim.AnimationState.SetAnimation(0, "Meteo_2", false);
        }

        /// <summary>
        /// Plays clip 0 at launch and clip 1 at impact, only when effect sound is enabled in
        /// SetupData. An out-of-range index is ignored, and a clip already playing is stopped
        /// first.
        /// </summary>
        private void PlayEffectSound(int idx) {
            if (SetupData.Instance.EffectPlay) {
                if (idx >= 0 && idx < SoundClip.Length) {
                    if (Sound.isPlaying) {
                        Sound.Stop();
                    }
                    Sound.clip = SoundClip[idx];
                    Sound.Play();
                }
            }
        }

        /// <summary>
        /// Only sets the flag read through IsReady. The flag is cleared again when the impact
        /// animation completes.
        /// </summary>
        public void SetReady() {
            isReady = true;
        }

    }
}
