/*
 * Holds the costume table parsed from the JSON text asset GameData/armor in Resources: a head and
 * a body list per hero, in costume code order. Load replaces the singleton with the parsed object;
 * if the asset is missing, or Load has not run, Instance creates an empty object whose hero tables
 * are null and every lookup answers null, NONE or -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common
{
	public class ArmorDataManager
	{
		private static ArmorDataManager _instance;

		public static ArmorDataManager Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new ArmorDataManager();
				}
				return _instance;
			}
		}

		public static void Load()
		{
			TextAsset ta = Resources.Load<TextAsset>( "GameData/armor" );
			if( ta != null )
			{
				_instance = JsonUtility.FromJson<ArmorDataManager>( ta.text );
			}
		}

		public string version;
		public HeroArmor warrior;
		public HeroArmor archer;
		public HeroArmor wizard;

		public HeroArmor GetArmor( CommonData.HERO h )
		{
			HeroArmor ha = null;
			switch( h )
			{
			case CommonData.HERO.KNIGHT: ha = warrior; break;
			case CommonData.HERO.ARCHER: ha = archer; break;
			case CommonData.HERO.WIZARD: ha = wizard; break;
			}
			return ha;
		}

		public ArmorData GetArmor( CommonData.HERO h, CommonData.ARMOR_CODE code )
		{
			ArmorData ad = null;
			HeroArmor ha = GetArmor( h );
			if( ha != null )
			{
				ad = ha.GetArmor( code );
			}
			return ad;
		}

		public ArmorData GetArmor( CommonData.ARMOR_CODE code )
		{
			return GetArmor( GetArmorOwner( code ), code );
		}

		/// <summary>
		/// The hero whose table holds the code; NONE when no table does.
		/// </summary>
		public CommonData.HERO GetArmorOwner( CommonData.ARMOR_CODE code )
		{
			CommonData.HERO owner = CommonData.HERO.NONE;
			if( GetArmor( CommonData.HERO.KNIGHT, code ) != null )
			{
				owner = CommonData.HERO.KNIGHT;
			}
			else if( GetArmor( CommonData.HERO.ARCHER, code ) != null )
			{
				owner = CommonData.HERO.ARCHER;
			}
			else if( GetArmor( CommonData.HERO.WIZARD, code ) != null )
			{
				owner = CommonData.HERO.WIZARD;
			}
			return owner;
		}

		public List<ArmorData> GetHeadList( CommonData.HERO h )
		{
			List<ArmorData> list = null;
			HeroArmor ha = GetArmor( h );
			if( ha != null )
			{
				list = ha.head;
			}
			return list;
		}

		public List<ArmorData> GetBodyList( CommonData.HERO h )
		{
			List<ArmorData> list = null;
			HeroArmor ha = GetArmor( h );
			if( ha != null )
			{
				list = ha.body;
			}
			return list;
		}

		/// <summary>
		/// Position of the costume in the hero's head or body list, which is also its sprite index
		/// (ARMOR_KH0003 gives 2); -1 when the hero has no such costume.
		/// </summary>
		public int GetCostumeIndex( CommonData.HERO h, CommonData.ARMOR_CODE code )
		{
			int idx = -1;
			HeroArmor ha = GetArmor( h );
			if( ha != null )
			{
				idx = ha.GetIndex( code );
			}
			return idx;
		}
	}

	/// <summary>
	/// One hero's costumes: heads and bodies, each list in code order.
	/// </summary>
	[System.Serializable]
	public class HeroArmor
	{
		public List<ArmorData> head;
		public List<ArmorData> body;

		public ArmorData GetArmor( CommonData.ARMOR_CODE code )
		{
			ArmorData ad = null;
			int idx = IndexOf( head, code );
			if( idx != -1 )
			{
				ad = head[ idx ];
			}
			else
			{
				idx = IndexOf( body, code );
				if( idx != -1 )
				{
					ad = body[ idx ];
				}
			}
			return ad;
		}

		public int GetIndex( CommonData.ARMOR_CODE code )
		{
			int idx = IndexOf( head, code );
			if( idx == -1 )
			{
				idx = IndexOf( body, code );
			}
			return idx;
		}

		private static int IndexOf( List<ArmorData> list, CommonData.ARMOR_CODE code )
		{
			int idx = -1;
			if( list != null )
			{
				for( int i = 0, cnt = list.Count; i < cnt; i++ )
				{
					if( list[ i ].code == code )
					{
						idx = i;
						break;
					}
				}
			}
			return idx;
		}
	}
}
