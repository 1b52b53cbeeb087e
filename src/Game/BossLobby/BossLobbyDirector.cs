/*
 * Connects the boss lobby UI to scene changes. Init subscribes to the UI manager's three
 * game-start events; each handler records a game mode in CommonState and then loads the "Game"
 * scene. Back-key presses are passed on to the UI manager.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Component.Loader;

namespace SelvaTec.Game.BossLobby
{
	public class BossLobbyDirector : DirectorBase
	{
		public BossLobbyUIManager UManager;

		public BossLobbyDirector()
			: base()
		{
		}

		protected override void InitDirector()
		{
			// Handlers are attached before UManager.Init, which wires the child panels that later
			// raise these events.
			this.UManager.OnNormalGameEvent += new BossLobbyUIManager.BossLobbyDelegate(this.UManager_OnNormalGameEvent);
			this.UManager.OnTimeAttackGameEvent += new BossLobbyUIManager.BossLobbyDelegate(this.UManager_OnTimeAttackGameEvent);
			this.UManager.OnBossRushGameEvent += new BossLobbyUIManager.BossLobbyDelegate(this.UManager_OnBossRushGameEvent);
			this.UManager.Init();
			SoundManager.Instance.PlayBGM(SoundManager.BGM.BOSS_LOBBY);
		}

		private void UManager_OnBossRushGameEvent()
		{
			CommonState.SetGameMode(CommonData.GAME_MODE.BOSS_RUSH);
			LoaderManager.Instance.Loading("Game");
		}

		private void UManager_OnTimeAttackGameEvent()
		{
			CommonState.SetGameMode(CommonData.GAME_MODE.TIME_ATTACK);
			LoaderManager.Instance.Loading("Game");
		}

		private void UManager_OnNormalGameEvent()
		{
			// The mode is stored before Loading is called, so it is already in CommonState when
			// the scene change begins.
			CommonState.SetGameMode(CommonData.GAME_MODE.NORMAL);
			LoaderManager.Instance.Loading("Game");
		}

		protected override void OnBackKeyEvent()
		{
			this.UManager.BackKeyEvent();
		}
	}
}
