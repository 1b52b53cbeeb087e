/*
 * Lazily created singleton that lets any code subscribe to a parameterless hero-update
 * notification and broadcast it. Subscribers stay registered until ClearEvent drops them all.
 */
using UnityEngine;

namespace SelvaTec.Common
{
	public class CommonEventManager
	{
		public delegate void CommonEventManagerDelegate ();

		private static CommonEventManager _instance;

		public static CommonEventManager Instance {
			get {
				if( _instance == null )
				{
					_instance = new CommonEventManager();
				}
				return _instance;
			}
		}

		public event CommonEventManagerDelegate OnHeroUpdateEvent;

		public CommonEventManager(){}

		public void ClearEvent()
		{
			OnHeroUpdateEvent = null;
		}

		/// <summary>
		/// Null delegates are ignored. Adding the same delegate twice makes it run twice per
		/// HeroUpdate.
		/// </summary>
		public void AddHeroUpdateEvent( CommonEventManagerDelegate e )
		{
			if( e != null )
			{
				OnHeroUpdateEvent += e;
			}
		}

		public void HeroUpdate()
		{
			if( OnHeroUpdateEvent != null )
			{
				OnHeroUpdateEvent();
			}
		}
		
	}
}
