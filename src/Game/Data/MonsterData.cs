/*
 * Pairs a monster with its target position and forwards placement, moves, arrival and per-frame
 * updates to it. The constructor places the monster immediately. Most getters return Vector3.zero
 * for a null monster, but Arrive does not check for null.
 */
using UnityEngine;
using SelvaTec.Game.Component;
using SelvaTec.Player;

namespace SelvaTec.Game.Data
{
	//몬스터 데이터
	public class MonsterData
	{
		public MonsterBase Monster;
		public Vector3 Position;

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="mb">몬스터.</param>
		/// <param name="p">포지션.</param>
		public MonsterData(MonsterBase mb, Vector3 p)
		{
			Monster = mb;
			Position = p;
			
			mb.SetPosition(p);
		}

		public Vector3 AttackPoint
		{
			get
			{
				Vector3 attackPoint = Vector3.zero;
				if(Monster != null)
				{
					attackPoint = Monster.AttackPoint.transform.position;
				}
				return attackPoint;
			}
		}

		public Vector3 MonsterPos
		{
			get
			{
				Vector3 p = Vector3.zero;
				if(Monster != null)
				{
                    // Unlike AttackPoint, which is in world space, this returns the local
                    // position.
                    p = Monster.transform.localPosition;
				}
				return p;
			}
		}

		public Vector3 MonsterAttackPoint
		{
			get
			{
				Vector3 p = Vector3.zero;
				if(Monster != null)
				{
					p = Monster.AttackPosition;
				}
				return p;
			}
		}

		public Vector3 MonsterAttackFixPoint
		{
			get
			{
				Vector3 p = Vector3.zero;
				if(Monster != null)
				{
					p = Monster.AttackFixPosition;
				}
				return p;
			}

		}

		/// <summary>
		/// 뒤로 이동
		/// </summary>
		/// <param name="p">포지션</param>
		public void Back(Vector3 p)
		{
			if(Monster != null)
			{
				// Position is only recorded while a monster exists.
				Position = p;
				
				Monster.ToMove(Position);
				Monster.SetBack();
			}	
		}
		
		/// <summary>
		/// 앞으로 이동
		/// </summary>
		/// <param name="p">포지션</param>
		public void ToMove(Vector3 p)
		{
			if(Monster != null)
			{
				Position = p;
				Monster.ToMove(p);
				Monster.SetFront();
			}			
		}
		
		/// <summary>
		/// 도착 처리
		/// </summary>
		public void Arrive()
		{
			// There is no null check here, so a null Monster throws.
			Monster.SetPlayState();
		}
		
		/// <summary>
		/// 업데이트
		/// </summary>
		public void UpdateMe()
		{
			if(Monster != null)
			{
				Monster.GameUpdate();
			}
		}
	}
}
