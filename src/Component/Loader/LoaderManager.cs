/*
 * Plays a loading screen while a scene loads in the background. Loading spawns a random hero at
 * the left edge; the show animation's event sets it running, Update walks it to the centre, and
 * arrival starts an async load that is held back from activating. A second after the load reaches
 * 90 percent, Update walks the hero off to the right and only then releases the new scene. State
 * alone tells Update which walk to run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SelvaTec.Component.Loader
{
	public class LoaderManager : MonoBehaviour
	{
		private enum HERO_STATE
		{
			IDLE,
			RUN_IN,
			RUN_OUT
		}

		public delegate void LoaderManagerDelegate();

		private HERO_STATE State;

		private static LoaderManager _instance;

		public GameObject[] HeroBase;

		public Animator Anim;

		public Text GameTitle;

		public Text GameTip;

		public Text LoadTipText;

		private Vector3 LeftPosition = new Vector3(-12f, -7.6f, -8f);

		private Vector3 CenterPosition = new Vector3(0f, -7.6f, -8f);

		private Vector3 RightPosition = new Vector3(12f, -7.6f, -8f);

		private string loadScene;

		private bool isLoad;

		private AsyncOperation async;

		private SelvaTec.Player.HeroManager Hero;

		/// <summary>
		/// Lazily finds the scene's instance on first use; if there is none it logs an error and
		/// returns null.
		/// </summary>
		public static LoaderManager Instance
		{
			get
			{
				if (!_instance)
				{
					_instance = (Object.FindObjectOfType(typeof(LoaderManager)) as LoaderManager);
					if (!_instance)
					{
						Debug.LogError("There needs to be one active MyClass script on a GameObject in your scene.");
					}
				}
				return _instance;
			}
		}

		public event LoaderManagerDelegate OnLoaderCloseEvent;

		public void Hide()
		{
			base.gameObject.SetActive(false);
		}

		public void Init()
		{
			SelvaTec.Common.Util.Log("LoadGameTip");
			LoadTipText.text = SelvaTec.Lang.Language.Instance.MESSAGE_118; //"Now Loading..";
			GameTip.text = GameTipManager.Instance.TipIndex(0);
			base.gameObject.SetActive(true);
			Anim.SetInteger("Play", 1);
		}

		public void OnCloseComplete()
		{
			if (this.OnLoaderCloseEvent != null)
			{
				this.OnLoaderCloseEvent();
			}
			base.gameObject.SetActive(false);
		}

		public void Loading(string sceneName)
		{
			loadScene = sceneName;
			base.gameObject.SetActive(true);
			GameTip.text = GameTipManager.Instance.Tip;
			LoadHero();
			Anim.SetInteger("Play", 2);
		}

		private void LoadHero()
		{
			// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can
			// be picked; HeroBase needs at least one prefab.
			int heroIndex = Random.Range(0, HeroBase.Length);
			GameObject heroObject = Object.Instantiate(HeroBase[heroIndex]);
			heroObject.transform.position = LeftPosition;
			Hero = heroObject.GetComponent<SelvaTec.Player.HeroManager>();
			Hero.SetFeverGauge(false);
			Hero.InitPlayerBase();
			Hero.Init();
		}

		#region Anim Event
		/// <summary>
		/// Animation event that reads Hero, so Loading must have run before it fires.
		/// </summary>
		public void OnShowComplete()
		{
			Hero.SetRun();
			State = HERO_STATE.RUN_IN;
		}
		#endregion

		private IEnumerator LoadProc()
		{
			async = SceneManager.LoadSceneAsync(loadScene);
			async.allowSceneActivation = false;
			while (!async.isDone)
			{
				// With activation off, Unity holds progress at 0.9 and isDone stays false, so this
				// check is what ends the loop.
				if (async.progress >= 0.9f)
				{
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds(1f);
			isLoad = true;
			State = HERO_STATE.RUN_OUT;
		}

		private void Update()
		{
			switch (State)
			{
			case HERO_STATE.RUN_IN:
				RunInUpdate();
				break;
			case HERO_STATE.RUN_OUT:
				RunOutUpdate();
				break;
			}
		}

		private void RunInUpdate()
		{
			// At 10 units per second, the 12-unit walk from LeftPosition to CenterPosition takes
			// about 1.2 seconds.
			Vector3 nextPosition = Vector3.MoveTowards(Hero.gameObject.transform.position, CenterPosition, 10f * Time.deltaTime);
			Hero.gameObject.transform.position = nextPosition;
			if (Vector3.Distance(nextPosition, CenterPosition) < 0.1f)
			{
				Hero.gameObject.transform.position = CenterPosition;
				State = HERO_STATE.IDLE;
				StartCoroutine("LoadProc");
			}
		}

		private void RunOutUpdate()
		{
			Vector3 nextPosition = Vector3.MoveTowards(Hero.gameObject.transform.position, RightPosition, 10f * Time.deltaTime);
			Hero.gameObject.transform.position = nextPosition;
			if (Vector3.Distance(nextPosition, RightPosition) < 0.1f)
			{
				Hero.gameObject.transform.position = RightPosition;
				State = HERO_STATE.IDLE;
				// Activation is released only once the hero has reached the right edge, letting
				// the held load finish switching scenes.
				async.allowSceneActivation = true;
			}
		}
	}
}
