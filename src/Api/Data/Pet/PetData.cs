/*
 * Pet balance table, read once from the GameData/pet text asset into a lazily created singleton.
 * Each PetData holds a pet code, a property cost and its ability points. GetPetData looks up an
 * entry by pet code.
 */
using SelvaTec.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Api.Data.Pet
{
	[Serializable]
	public class PetAbility
	{
		public CommonData.EQUIPMENT_ABILITY abilityCode;
		public float abilityPoint;
	}

	[Serializable]
	public class PetData
	{
		public CommonData.PET_CODE petCode;
		public CommonData.PROPERTY_CODE propertyCode;
		public long propertyCount;

		public List<PetAbility> ability;
	}

	[Serializable]
	public class PetDataManager
	{
		private static PetDataManager _instance;

		public string version;
		public List<PetData> pets;

		public static PetDataManager Instance
		{
			get
			{
				// Load reads the asset only on the first call, so every later read returns the
				// same instance.
				Load();
				return _instance;
			}
		}

		public static void Load()
		{
			if (_instance == null)
			{
				TextAsset tempAsset = Resources.Load<TextAsset>("GameData/pet");
				if (tempAsset != null)
				{
					_instance = JsonUtility.FromJson<PetDataManager>(tempAsset.text);
				}
				else
				{
					// When there is no asset, pets stays null and GetPetData returns null for
					// every code.
					_instance = new PetDataManager();
				}

				_instance.Init();
			}
		}

		public void Init()
		{

		}

		public PetData GetPetData(CommonData.PET_CODE code)
		{
			PetData tempPetData = null;

			if (pets != null)
			{
				for (int i = 0, tempLength = pets.Count; i < tempLength; i++)
				{
					PetData tempData = pets[i];
					if (tempData.petCode == code)
					{
						tempPetData = tempData;

						break;
					}
				}
			}

			return tempPetData;
		}
	}
}
