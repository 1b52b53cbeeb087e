/*
 * Schedules Android local reminders for each hero's weapon that is being crafted or enchanted, and
 * can cancel them all later. The constructor restores the list of issued notification ids, stored
 * as JSON under the PlayerPrefs key "Noti". RegistNoti walks the three heroes, AddWeaponNoti
 * builds each message and delay, and AddNoti sends the reminder and records the returned id.
 * ClearNoti cancels every recorded id and empties the list. On other platforms the id list stays
 * null, so every id helper does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SelvaTec.Save;
using SelvaTec.Lang;
namespace SelvaTec.Common
{
	public class CommonNotification
	{
		private static CommonNotification _instance;
		public static CommonNotification Instance {
			get {
				if( _instance == null )
				{
					_instance = new CommonNotification();
				}
				return _instance;
			}
		}

		private Notis notis;
		private CommonNotification()
		{
			switch( Application.platform )
			{
			case RuntimePlatform.Android :
				string n = PlayerPrefs.GetString("Noti",string.Empty);
				if( !string.Empty.Equals(n))
				{
					notis = JsonUtility.FromJson<Notis>(n);
				}
				else
				{
					notis = new Notis();
				}
				break;

			case RuntimePlatform.IPhonePlayer :
				break;
			}
		}

		/// <summary>
		/// JsonUtility-serializable holder of notification ids. The list is created on the first
		/// add.
		/// </summary>
		[Serializable]
		public class Notis
		{
			public List<int> notiIds;
			public Notis()
			{
			}

			public void AddNotiId( int id )
			{
				if(notiIds == null)
				{
					notiIds = new List<int>();
				}
				notiIds.Add(id);
			}

			public void ClearNotiId()
			{
				if(notiIds != null)
				{
					notiIds.Clear();
				}
			}

			/// <summary>
			/// The next id is one past the last stored id, not the largest one: ids [3, 7] give 8,
			/// and an empty or null list gives 1.
			/// </summary>
			public int GetId()
			{
				int id = -1;
				if(notiIds == null || notiIds.Count == 0)
				{
					id = 1;
				}else
				{
					id = notiIds[notiIds.Count-1]+1;
				}
				return id;
			}
		}

		private int GetNotiId()
		{
			int id = -1;
			if( notis != null )
			{
				id = notis.GetId();
			}
			return id;
		}

		private void AddNotiId( int id )
		{
			if( notis != null )
			{
				notis.AddNotiId(id);
			}
		}

		private void ClearNotiIds()
		{
			if( notis != null )
			{
				notis.ClearNotiId();
			}
		}

		private void Save()
		{
			if( notis != null )
			{
				string data = JsonUtility.ToJson(notis);
				PlayerPrefs.SetString("Noti",data);
				PlayerPrefs.Save();
			}
		}

		#region Notification 

		public void RegistNoti()
		{
			AddWeaponNoti(CommonData.HERO.KNIGHT);
			AddWeaponNoti(CommonData.HERO.ARCHER);
			AddWeaponNoti(CommonData.HERO.WIZARD);
		}

		private void AddWeaponNoti( CommonData.HERO hero )
		{
			CommonData.WEAPON_CODE workingWeapon = HeroData.Instance.WorkingWeapon(hero);
			if( workingWeapon != CommonData.WEAPON_CODE.NONE )
			{
				Weapon weapon = HeroData.Instance.GetWeapon(hero,workingWeapon);
				WeaponData wap = EquipmentData.Instance.GetWeapon( hero, workingWeapon );
				TimeSpan ts = weapon.CompleteLeftTime; 
				string wName = EquipmentInfo.Instance.WeaponName(wap.weaponCode);
				string message = string.Empty;
				// Enchanting is checked before crafting, so a weapon in both states gets the
				// enchant message.
				if( weapon.enchantState == CommonData.WEAPON_ENCHANT_STATE.MAKING )
				{
					message = Language.Instance.MESSAGE_115;
				}else if( weapon.itemState == CommonData.ITEM_STATE.MAKING )
				{
					message = Language.Instance.MESSAGE_114;
				}
				AddNoti("Hero C", string.Format(message,wName), ts.TotalSeconds );
			}
		}

		private void AddNoti( string t, string m, double time )
		{
			switch( Application.platform )
			{
			case RuntimePlatform.Android :
				// The delay is the weapon's remaining time, so 90 seconds left schedules the alert
				// 90 seconds from now. The id the plugin returns is kept so ClearNoti can cancel
				// it.
				int id = LocalNotification.SendNotification(TimeSpan.FromSeconds( time ), t, m, Color.white, smallIcon:"heroc_icon");
				AddNotiId( id );
				Save();
				break;

			case RuntimePlatform.IPhonePlayer :
				break;
			}
		}

		public void ClearNoti()
		{
			switch( Application.platform )
			{
			case RuntimePlatform.Android :
				if( notis != null)
				{
					if( notis.notiIds != null )
					{
						// Cancels from last to first, then empties the stored list.
						for( int i = notis.notiIds.Count-1;i>=0;i-- )
						{
							int id = notis.notiIds[i];
							LocalNotification.CancelNotification(id);
						}
					}
					ClearNotiIds();
				}
				break;

			case RuntimePlatform.IPhonePlayer :
				break;
			}
		}
		#endregion




	}
}
