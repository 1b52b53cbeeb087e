/*
 * Plays sound effects and background music through preset AudioSources, following the on/off
 * settings in SetupData. Effects go to the first idle source in Sounds, using the SOUND value as
 * the index into Clips; if every source is busy the sound is dropped. Music uses the single
 * BGMPlayer, where PlayBGM maps each BGM value to a BGMClips slot and ignores repeats. StanPlay
 * keeps one source looping the FAINT clip until it is turned off.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component {
	public class SoundManager : MonoBehaviour {
        /// <summary>
        /// Each non-negative value is the index of its clip in Clips, so the array order must
        /// match; NONE is rejected by the range check in PlayClip.
        /// </summary>
        public enum SOUND {
            NONE = -1,
            BUTTON = 0,
            BUFF = 1,
            FAINT = 2,
            SKILL_READY = 3,
            NORMAL_HIT = 4,
            CRITICAL_HIT = 5,
            JUMP = 6,
            WAIT = 7,
            COIN1 = 8,
            COIN2 = 9,
            COIN3 = 10,
            ITEM = 11,
            BOW = 12,
            PURCHASE = 13,
            APPLE_BOMB = 14,
            APPLE_START = 15,
            LEVEL_UP = 16,
            HAMMER = 17,
            EARTH_QUAKE = 18,
            BOSS1_VOICE = 19,
            BOSS2_FIRE1 = 20,
            BOSS2_FIRE2 = 21,
            BOSS2_UPDOWN = 22,
            BOSS2_VOICE = 23,
            BOSS3_FIRE1 = 24,
            BOSS3_FIRE2 = 25,
            BOSS3_FLY = 26,
            BOSS4_BAT = 27,
            BOSS4_BANDING = 28,
            BOSS4_BANDRELEASE = 29,
            BOSS4_VOICE = 30,
            BOSS5_FLY = 31,
            BOSS5_GROUND = 32,
            BOSS5_VOICE = 33,
            CURE_EFFECT = 34,
            HEAL_EFFECT = 35,
            SHIELD_EFFECT = 36,
            MAGIC_EFFECT = 37,
            DEBUFF_EFFECT = 38,
            AIM_EFFECT = 39,
            STAR_EFFECT = 40,
            FIRE_SHOT = 41,
            FIRE_BOMB = 42,
            MONSTER_DIE = 43,
            STAGE_CLEAR = 44,
            WEAPON_FADE_IN = 45,
            WEAPON_FADE_OUT = 46,
            OPTION_ROLL = 47,
            OPTION_COMPLETE = 48,
            TIME_COUNT = 49,
            QUEST_COMPLETE = 50,
            SLASH_EFFECT = 51,
            RUN_WARRIOR = 52,
            RUN_ARCHER = 53,
            RUN_WIZARD = 54,
            RUN_TOGATHER = 55,
            SKILL_DEFENCE = 56,
        }

        /// <summary>
        /// These values are not used as indices: PlayBGM maps them through a switch in which NONE
        /// and BATTLE_LOBBY have no case.
        /// </summary>
        public enum BGM {
            NONE,
            STAGE1,
            STAGE2,
            STAGE3,
            STAGE4,
            STAGE5,
            BOSS_FIELD,
            BOSS_BATTLE,
            BATTLE_LOBBY,
            BOSS_CLEAR,
            BOSS_LOBBY,
            TITLE,
            ROOST
        }


        private static SoundManager _instance;

		public static SoundManager Instance { get { if (!_instance) { _instance = FindObjectOfType<SoundManager> (); if (!_instance) { Util.Log ("There needs to be one active Prefabs/Game/SoundManager script on a GameObject in your scene."); } } return _instance; } }

        /// <summary>
        /// Starts at 0, which is BGM.NONE, so PlayBGM(NONE) has no effect until other music has
        /// been chosen.
        /// </summary>
        private BGM NowBgm = 0;

        public AudioSource BGMPlayer;
        public AudioClip[] BGMClips;



        public AudioSource[] Sounds;
        public AudioClip[] Clips;

        /// <summary>
        /// Source currently looping the stun sound; while it plays it counts as busy, so Play never
        /// takes it.
        /// </summary>
        private AudioSource StanSound;

        /// <summary>
        /// True only when SetBGMPause paused the player, so unpausing resumes only a pause made
        /// here.
        /// </summary>
        private bool BGMPause = false;

        void Start() {
            SetBGMEnable();
        }

        /// <summary>
        /// 해당 사운드을 플레이함
        /// </summary>
        /// <param name="s"></param>
        public void Play(SOUND s) {
            if (SetupData.Instance.EffectPlay) {
                for (int i = 0, max = Sounds.Length; i < max; i++) {
                    AudioSource es = Sounds[i];
                    if (!es.isPlaying) {
                        PlayClip(es, s);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 사운드 클립을 해당 플레이어에서 재생
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private AudioClip PlayClip(AudioSource s, SOUND ct) {
            // Returns the clip that was started, or null when the value has no clip or the source
            // is null; the source is stopped first so the new clip starts from its beginning.
            AudioClip res = null;
            int p = (int)ct;
            if (p >= 0 && p < Clips.Length) {
                res = Clips[p];
            }
            if (s != null && res != null) {
                s.Stop();
                s.clip = res;
                s.Play();
            }
            return res;
        }

        /// <summary>
        /// BGM을 실행함
        /// </summary>
        /// <param name="bgm"></param>
        public void PlayBGM(BGM bgm) {
            // NowBgm is updated before the lookup, so a value with no clip leaves the old music
            // playing yet still counts as current: a second PlayBGM(BATTLE_LOBBY) does nothing.
            if (NowBgm != bgm) {
                NowBgm = bgm;
                AudioClip clip = null;
                switch (NowBgm) {
                    case BGM.STAGE1:
                        clip = BGMClips[0];
                        break;
                    case BGM.STAGE2:
                        clip = BGMClips[1];
                        break;
                    case BGM.STAGE3:
                        clip = BGMClips[2];
                        break;
                    case BGM.STAGE4:
                        clip = BGMClips[3];
                        break;
                    case BGM.STAGE5:
                        clip = BGMClips[4];
                        break;
                    case BGM.BOSS_FIELD:
                        clip = BGMClips[5];
                        break;
                    case BGM.BOSS_BATTLE:
                        clip = BGMClips[6];
                        break;
                    case BGM.BOSS_CLEAR:
                        clip = BGMClips[7];
                        break;
                    case BGM.BOSS_LOBBY:
                        clip = BGMClips[8];
                        break;
                    case BGM.TITLE:
                        clip = BGMClips[9];
                        break;
                    case BGM.ROOST:
                        clip = BGMClips[10];
                        break;
                }
                if (clip != null) {
                    if (BGMPlayer.isPlaying) {
                        BGMPlayer.Stop();
                    }
                    BGMPlayer.clip = clip;
                    BGMPlayer.Play();
                }
            }
        }

        /// <summary>
        /// 배경음 켜기 또는 끔
        /// </summary>
        public void SetBGMEnable() {
            // Mutes by volume instead of stopping, so playback continues and turning music back on
            // resumes at the current point.
            this.BGMPlayer.volume = SetupData.Instance.BGMPlay ? 0.5f : 0f;
        }

        public void SetBGMPause(bool isPause) {
            if(isPause) {
                if (BGMPlayer.isPlaying) {
                    BGMPause = true;
                    BGMPlayer.Pause();
                }
            } else {
                if(BGMPause) {
                    // Any exception from UnPause is swallowed, and the flag is still cleared.
                    try {
                        BGMPlayer.UnPause();
                    } catch {

                    }
                }
                BGMPause = false;
            }
        }

        public void PlayHeroRun() {
            Play(SOUND.RUN_TOGATHER);
        }

        public void StanPlay(bool isPlay) {
            // Turning the stun sound off works even with effects disabled; turning it on needs
            // them enabled.
            if (SetupData.Instance.EffectPlay || !isPlay) {
                if (isPlay) {
                    // Only one stun loop exists at a time; if no source is idle, StanSound stays
                    // null and nothing plays.
                    if (StanSound == null) {
                        for (int i = 0, max = Sounds.Length; i < max; i++) {
                            AudioSource es = Sounds[i];
                            if (!es.isPlaying) {
                                StanSound = es;
                                StanSound.loop = true;
                                PlayClip(StanSound, SOUND.FAINT);
                                break;
                            }
                        }
                    }
                } else {
                    if (StanSound != null) {
                        StanSound.Stop();
                        // loop is reset so the source plays one-shots again when Play reuses it.
                        StanSound.loop = false;
                        StanSound = null;
                    }
                }
            }
        }
    }
}
