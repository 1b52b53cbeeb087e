/*
 * Wires the lobby UI's continue, rest-reward and boss-battle events and prepares each hero at
 * startup. Continue loads the "Game" scene and boss battle loads "BossLobby" through
 * LoaderManager, while the overridden base hook OnRestRewardEvent reveals the rest-reward button.
 */
using UnityEngine;
using UnityEngine.Events;
using SelvaTec.Api;
using SelvaTec.Api.Data;
using SelvaTec.Api.Data.Skill;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Loader;
using SelvaTec.Player;


namespace SelvaTec.Lobby
{
    public class LobbyDirector : DirectorBase
    {
        public LobbyUIManager UIManager;

        public HeroManager[] Heros;

        void Start() {
            UIManager.OnContinueEvent += UIManager_OnContinueEvent;
            UIManager.OnRestRewardEvent += UIManager_OnRestRewardEvent;
            UIManager.OnBossBattleEvent += UIManager_OnBossBattleEvent;

            for (int i = 0, max = this.Heros.Length; i < max; i++) {
                HeroManager hero = this.Heros[i];

                // Every hero has its fever gauge switched off before Init runs.
                hero.SetFeverGauge(false);
                hero.Init();
            }
        }

        void UIManager_OnBossBattleEvent() {
            LoaderManager.Instance.Loading("BossLobby");
        }

        /// <summary>
        /// Subscribed in Start but has no body, so the UI's rest-reward event has no effect here.
        /// </summary>
        void UIManager_OnRestRewardEvent() {
        }

        void UIManager_OnContinueEvent() {
            LoaderManager.Instance.Loading("Game");
        }

        protected override void OnRestRewardEvent() {
            this.UIManager.ShowRestRewardBtn();
        }
    }
}
