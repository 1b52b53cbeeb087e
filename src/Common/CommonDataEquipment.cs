/*
 * Loads the weapon table shipped with the game, answers per-hero weapon lookups and rolls random
 * equipment ability values. EquipmentData is a singleton created on first access. Load parses the
 * GameData/weapondata text asset and stores its hero sets as defaults through SetDefault. SetData
 * installs override sets, which the Warrior, Archer and Wizard properties prefer over the defaults
 * until Clear drops them. Each HeroEquipment must run Init before any lookup: Init removes hidden
 * weapons and builds the code index that GetWeapon, GetNextWeaponCode and GetWeaponIndex search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common
{
    [System.Serializable]
    public class EquipmentAbility
    {
        public CommonData.EQUIPMENT_ABILITY ability;
        public float value;

        public float prob;
        public float min_value;
        public float max_value;

        public EquipmentAbility() { }
        public EquipmentAbility(CommonData.EQUIPMENT_ABILITY a, float p)
        {
            ability = a;
            value = p;
        }
        public EquipmentAbility(CommonData.EQUIPMENT_ABILITY a, float p, float min, float max)
        {
            ability = a;
            prob = p;
            min_value = min;
            max_value = max;
        }

        /// <summary>
        /// Rolls a value for this ability. When max_value exceeds 0.05, the range is split into
        /// five equal bands and one band is picked with weighted odds. Smaller ranges are drawn
        /// uniformly between min_value and max_value.
        /// </summary>
        public CommonData.EquipmentAbilityState GetAbility()
        {
            float r = 0;
            if (max_value > 0.05f)
            {
                float clampVal = (max_value - min_value) / 5f;
                float clamp_min = 0f;
                float clamp_max = 0f;
                int valueLevel = 0;
                
                // The thresholds give these odds: level 1 is 50%, level 2 is 30%, level 3 is 18%,
                // level 4 is 1.5% and level 5 is 0.5%.
                float rarity = UnityEngine.Random.Range(0f, 1f);
                if (rarity >= 0.995f)
                {
                    valueLevel = 5;
                }
                else if (rarity >= 0.98f)
                {
                    valueLevel = 4;
                }
                else if (rarity >= 0.8f)
                {
                    valueLevel = 3;
                }
                else if (rarity >= 0.5f)
                {
                    valueLevel = 2;
                }
                else
                {
                    valueLevel = 1;
                }
                
                // Bands are measured from min_value and are then clamped into the
                // range. Example: min 0 and max 10 give a band width of 2; a rarity of 0.9 picks
                // level 3, so the value is drawn between 4 and 6.
                clamp_min = min_value + (valueLevel - 1) * clampVal;
                if (clamp_min < min_value) //최소값 보정.
                {
                    clamp_min = min_value;
                }
                clamp_max = min_value + valueLevel * clampVal;
                if (clamp_max > max_value) //최대값 보정.
                {
                    clamp_max = max_value;
                }

                r = UnityEngine.Random.Range(clamp_min, clamp_max);
            }
            else
            {
                r = UnityEngine.Random.Range(min_value, max_value);
            }

            return new CommonData.EquipmentAbilityState(ability, r);
        }
    }

    public class EquipmentData
    {
        /// <summary>
        /// Backing field for Instance. The getter creates an empty object on first access, so
        /// Instance is never null, but its hero sets stay null until Load or SetData runs.
        /// </summary>
        private static EquipmentData _instance;
        public string version;

        public HeroEquipment warrior;
        public HeroEquipment archer;
        public HeroEquipment wizard;

        public HeroEquipment d_warrior;
        public HeroEquipment d_archer;
        public HeroEquipment d_wizard;

        public static EquipmentData Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new EquipmentData();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Does nothing when the asset is missing, which leaves the defaults null. The parsed
        /// object only feeds SetDefault; it does not replace the singleton.
        /// </summary>
        public static void Load()
        {
            TextAsset t = Resources.Load<TextAsset>("GameData/weapondata");
            if (t != null) {
                EquipmentData ed = JsonUtility.FromJson<EquipmentData>(t.text);
                Instance.SetDefault(ed);
            }
        }

        public HeroEquipment GetHeroEquipment(CommonData.HERO h)
        {
            HeroEquipment he = null;
            switch (h) {
            case CommonData.HERO.KNIGHT :   he = Warrior; break;
            case CommonData.HERO.ARCHER :   he = Archer;  break;
            case CommonData.HERO.WIZARD :   he = Wizard;  break;
            }
            return he;
        }

        public WeaponData GetWeapon(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            WeaponData wd = null;
            HeroEquipment he = GetHeroEquipment(h);
            if (he != null)
                wd = he.GetWeapon(code);
            return wd;
        }

        /// <summary>
        /// Reads the override fields directly and does not fall back to the defaults, so SetData
        /// must have run for that hero. Any other hero value returns null. The returned list is the
        /// stored one, not a copy.
        /// </summary>
        public System.Collections.Generic.List<WeaponData> GetWeaponList(CommonData.HERO h)
        {
            System.Collections.Generic.List<WeaponData> l = null;

            switch (h)
            {
                case SelvaTec.Common.CommonData.HERO.KNIGHT:     l = warrior.weapon;  break;
                case SelvaTec.Common.CommonData.HERO.ARCHER:     l = archer.weapon;   break;
                case SelvaTec.Common.CommonData.HERO.WIZARD:     l = wizard.weapon;   break;
            }
            return l;
        }

        /// <summary>
        /// Returns the code that follows c in the hero's displayed weapon order. It returns NONE
        /// when the hero has no set, when c is missing, or when c is the last weapon.
        /// </summary>
        public CommonData.WEAPON_CODE GetNextWeaponCode(CommonData.HERO h, CommonData.WEAPON_CODE c)
        {
            CommonData.WEAPON_CODE n = CommonData.WEAPON_CODE.NONE;
            HeroEquipment he = GetHeroEquipment(h);
            if (he != null) {
                n = he.GetNextWeaponCode(c);
            }
            return n;
        }

        public int GetWeaponIndex(CommonData.HERO h, CommonData.WEAPON_CODE w)
        {
            int idx = -1;
            HeroEquipment he = GetHeroEquipment(h);
            if (he != null)
            {
                idx = he.GetWeaponIndex(w);
            }
            return idx;
        }

        public HeroEquipment Warrior
        {
            get
            {
                HeroEquipment h = d_warrior;
                if ( warrior != null)
                {
                    h = warrior;
                }
                return h;
            }
        }
        public HeroEquipment Archer
        {
            get
            {
                HeroEquipment h = d_archer;
                if (archer != null)
                {
                    h = archer;
                }
                return h;
            }
        }
        public HeroEquipment Wizard
        {
            get
            {
                HeroEquipment h = d_wizard;
                if (wizard != null)
                {
                    h = wizard;
                }
                return h;
            }
        }

        /// <summary>
        /// Replaces the overrides with ed's sets and runs Init on each one. All three sets must be
        /// present in ed, because Init is called on them directly. Init filters the lists in place,
        /// so ed ends up holding the same filtered objects.
        /// </summary>
        public void SetData(EquipmentData ed)
        {
			warrior = ed.warrior;
			warrior.Init();

			archer = ed.archer;
			archer.Init();

			wizard = ed.wizard;
			wizard.Init();
        }

		public void SetDefault(EquipmentData ed)
		{
			d_warrior = ed.warrior;
			d_warrior.Init();

			d_archer = ed.archer;
			d_archer.Init();

			d_wizard = ed.wizard;
			d_wizard.Init();
		}

        /// <summary>
        /// Drops only the overrides, so the properties fall back to the defaults from Load.
        /// </summary>
        public void Clear()
        {
			warrior = null;
			archer = null;
			wizard = null;
		}
    }

    [System.Serializable]
    public class HeroEquipment
    {
        public float enchantPower;
        public List<WeaponData> weapon;
        /// <summary>
        /// Holds the weapon codes in the same order as weapon after filtering. Init builds it;
        /// because the field is private and unmarked, JsonUtility never reads it from JSON.
        /// </summary>
        List<CommonData.WEAPON_CODE> weaponCode;

        public HeroEquipment()
        {
        }

        /// <summary>
        /// Must run after deserialization and before any lookup. Otherwise weaponCode stays null,
        /// and lookups return null, NONE or -1. A null weapon list leaves the set without an index.
        /// </summary>
        public void Init()
        {
            if (weapon != null)
            {
                // Walks backwards so that RemoveAt does not shift entries that are still waiting
                // to be checked.
                for (int i = weapon.Count - 1; i >= 0; i--)
                {
                    WeaponData wd = weapon[i];
                    if (!wd.display)
                    {
                        weapon.RemoveAt(i);
                    }
                }

                weaponCode = new List<CommonData.WEAPON_CODE>();
                for (int i = 0, cnt = weapon.Count; i < cnt; i++)
                {
                    weaponCode.Add(weapon[i].weaponCode);
                }
            }
        }

        public WeaponData GetWeapon(CommonData.WEAPON_CODE code)
        {
            WeaponData d = null;
            if (weaponCode!=null && weaponCode.Contains(code))
            {
                int idx = weaponCode.IndexOf(code);
                d = weapon[idx];
            }
            return d;
        }

        /// <summary>
        /// Example: codes [A, B, C] give B for A, C for B and NONE for C.
        /// </summary>
        public CommonData.WEAPON_CODE GetNextWeaponCode(CommonData.WEAPON_CODE code)
        {
            CommonData.WEAPON_CODE c = CommonData.WEAPON_CODE.NONE;
            if (code != CommonData.WEAPON_CODE.NONE && weaponCode != null && weaponCode.Contains(code))
            {
                int idx = weaponCode.IndexOf(code);
                idx++;
                if (idx < weaponCode.Count)
                {
                    c = weaponCode[idx];
                }
            }
            return c;
        }

        public int GetWeaponIndex(CommonData.WEAPON_CODE code)
        {
            int idx = -1;
            if (weaponCode != null && weaponCode.Contains(code))
            {
                idx = weaponCode.IndexOf(code);
            }
            return idx;
        }
    }
}
