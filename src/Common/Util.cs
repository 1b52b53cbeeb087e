/*
 * Shared helpers: the log line, number and gold text, digit splitting for sprite numbers, short
 * nicknames, the rewards a killed monster drops, and the server reply text.
 * Drops follow the current stage level: gold grows with the level and again every
 * DROP_GOLD_UP_TERM levels; weapon coins, enchant stones, stage tokens and diamonds drop by chance
 * from normal monsters and as a fixed count from bosses, raised by the heroes' and pet's drop
 * abilities.
 */
using UnityEngine;

using SelvaTec.Save;

namespace SelvaTec.Common
{
	public class Util
	{
		// 보스(이벤트) 보상 배율 / 갯수
		private const int BOSS_GOLD_RATE = 10;			// 보스 골드 = 일반 골드 x 10
		private const int BOSS_WEAPON_COUNT = 3;		// 보스 무기코인
		private const int BOSS_ENCHANT_STONE_COUNT = 5;	// 보스 강화석
		private const int BOSS_TOKEN_COUNT = 5;			// 보스 스테이지 증표
		private const int BOSS_DIAMOND_COUNT = 1;		// 보스 다이아
		private const int BOSS_KEY_COUNT = 1;			// 보스 열쇠

		// 일반 몬스터 드랍 확률 (1개)
		private const float WEAPON_DROP_PER = 0.05f;
		private const float ENCHANT_STONE_DROP_PER = 0.1f;
		private const float TOKEN_DROP_PER = 0.05f;
		private const float DIAMOND_DROP_PER = 0.005f;

		// 금액 단위
		private static readonly string[] GOLD_UNIT = { "K", "M", "B", "T", "Qa", "Qi" };

		public static void Log( object message )
		{
			Debug.Log( message );
		}

		/// <summary>
		/// Whole number with group separators, e.g. 1234567 gives "1,234,567".
		/// </summary>
		public static string NumberDisplay( long n )
		{
			return string.Format( "{0:n0}", n );
		}

		/// <summary>
		/// Short gold text: below 1000 the number itself, above it the value in the largest unit
		/// with at most two decimals cut off, e.g. 1500 gives "1.5K" and 1234567 gives "1.23M".
		/// </summary>
		public static string GoldDisplay( long g )
		{
			double val = g;
			int unit = -1;
			while( val >= 1000d && unit < GOLD_UNIT.Length - 1 )
			{
				val /= 1000d;
				unit++;
			}

			string text;
			if( unit < 0 )
			{
				text = string.Format( "{0}", g );
			}
			else
			{
				double cut = System.Math.Truncate( val * 100d ) / 100d;
				text = string.Format( "{0:0.##}{1}", cut, GOLD_UNIT[ unit ] );
			}
			return text;
		}

		/// <summary>
		/// Digits of a value of zero or more from the highest place down, e.g. 305 gives { 3, 0, 5 }
		/// and 0 gives { 0 }.
		/// </summary>
		public static int[] DigitArr( int n )
		{
			string s = n.ToString();
			int[] digits = new int[ s.Length ];
			for( int i = 0; i < s.Length; i++ )
			{
				digits[ i ] = s[ i ] - '0';
			}
			return digits;
		}

		/// <summary>
		/// Cuts text longer than len to its first len characters followed by "..".
		/// </summary>
		public static string StringShort( string s, int len )
		{
			string r = s;
			if( s != null && s.Length > len )
			{
				r = s.Substring( 0, len ) + "..";
			}
			return r;
		}

		#region Reward

		/// <summary>
		/// Gold of one kill at the current stage level: level * DROP_GOLD_UP_GOLD, raised by one
		/// more step every DROP_GOLD_UP_TERM levels (level 12 gives 12 * 50 * 3 = 1800); bosses
		/// give BOSS_GOLD_RATE times as much.
		/// </summary>
		public static int RewardGold( CommonData.COIN_DROP_TYPE cdt )
		{
			int level = StageData.Instance.StageLevel;
			int step = level / CommonData.DROP_GOLD_UP_TERM + 1;
			int gold = level * CommonData.DROP_GOLD_UP_GOLD * step;

			if( cdt != CommonData.COIN_DROP_TYPE.NORMAL )
			{
				gold *= BOSS_GOLD_RATE;
			}
			return gold;
		}

		public static int RewardWeapon( CommonData.COIN_DROP_TYPE cdt )
		{
			return Drop( cdt, WEAPON_DROP_PER, BOSS_WEAPON_COUNT, HeroData.Instance.AbilityWeaponDrop );
		}

		public static int RewardEnchantStone( CommonData.COIN_DROP_TYPE cdt )
		{
			return Drop( cdt, ENCHANT_STONE_DROP_PER, BOSS_ENCHANT_STONE_COUNT, HeroData.Instance.AbilityEnchantStoneDrop );
		}

		public static int RewardToken( CommonData.COIN_DROP_TYPE cdt )
		{
			return Drop( cdt, TOKEN_DROP_PER, BOSS_TOKEN_COUNT, HeroData.Instance.PetAbility( CommonData.EQUIPMENT_ABILITY.TOKEN_DROP ) );
		}

		public static int RewardDiamond( CommonData.COIN_DROP_TYPE cdt )
		{
			return Drop( cdt, DIAMOND_DROP_PER, BOSS_DIAMOND_COUNT, 0f );
		}

		/// <summary>
		/// Keys come from bosses only.
		/// </summary>
		public static int RewardKey( CommonData.COIN_DROP_TYPE cdt )
		{
			int count = 0;
			if( cdt != CommonData.COIN_DROP_TYPE.NORMAL )
			{
				count = BOSS_KEY_COUNT;
			}
			return count;
		}

		/// <summary>
		/// A normal kill drops one piece with chance per * (1 + addPer); a boss drops bossCount
		/// raised by the same share, e.g. 5 with 0.1 gives 5 + 0 = 5 and 10 with 0.1 gives 11.
		/// </summary>
		private static int Drop( CommonData.COIN_DROP_TYPE cdt, float per, int bossCount, float addPer )
		{
			int count = 0;
			if( cdt == CommonData.COIN_DROP_TYPE.NORMAL )
			{
				if( Random.Range( 0f, 1f ) < per * ( 1f + addPer ) )
				{
					count = 1;
				}
			}
			else
			{
				count = bossCount + (int)( bossCount * addPer );
			}
			return count;
		}

		#endregion

		/// <summary>
		/// The encoding of the server's encrypted replies is not in this code, and the server
		/// stand-in sends its replies unencrypted, so the text is handed back as it came. Nothing is
		/// decoded here.
		/// </summary>
		public static string DataDecode( string data )
		{
			return data;
		}
	}
}
