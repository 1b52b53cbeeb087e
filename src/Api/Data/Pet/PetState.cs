/*
 * One owned pet as kept in the hero save (HeroData.pets): its code and its state.
 */
using System;
using SelvaTec.Common;

namespace SelvaTec.Api.Data.Pet
{
	[Serializable]
	public class PetState
	{
		public CommonData.PET_CODE petCode;
		public CommonData.PET_STATE state;

		public void SetPet( CommonData.PET_CODE code, CommonData.PET_STATE s )
		{
			petCode = code;
			state = s;
		}

		public void UpdateState( CommonData.PET_STATE s )
		{
			state = s;
		}
	}
}
