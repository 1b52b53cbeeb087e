/*
 * Holds the localized names, descriptions and unlock texts for weapons, costumes and pets. Load
 * deserializes them from a per-language JSON resource into a single shared instance. Item codes
 * are split into numeric blocks of 1000: the block picks the hero and, for costumes, whether the
 * entry is a head or body piece. The offset within the block is the index into that hero's list.
 * HeroDetail answers those index lookups, while pets are found by matching their stored code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Save;

namespace SelvaTec.Lang
{
    public class EquipmentInfo
    {
        /// <summary>
        /// Only Load assigns this and there is no lazy creation, so Instance is null until a
        /// language file has loaded successfully.
        /// </summary>
        private static EquipmentInfo _instance = null;

        /// <summary>
        /// JsonUtility fills these public fields by matching JSON keys to field names, so renaming
        /// them breaks loading.
        /// </summary>
        public HeroDetail Warrior;
        public HeroDetail Archer;
        public HeroDetail Wizard;
        public List<PetDetail> Pet;

        public static EquipmentInfo Instance
        {
            get { return EquipmentInfo._instance; }
        }

        public static void Load()
        {
            string fileName = string.Empty;
            // Korean and Japanese pick their own file and any other language falls back to
            // English, so fileName is never empty here.
            switch (PlayData.Instance.Lang)
            {
                case CommonData.LANGUAGE.KOREAN:
                    fileName = string.Format("{0}{1}", "Language/Equipment", "_Korean");
                    break;
                case CommonData.LANGUAGE.JAPAN:
                    fileName = string.Format("{0}{1}", "Language/Equipment", "_Japan");
                    break;
                default:
                    fileName = string.Format("{0}{1}", "Language/Equipment", "_English");
                    break;
            }
            if (!string.Empty.Equals(fileName))
            {
                // If the resource is missing, the previous instance is kept, which is null on the
                // first call.
                TextAsset textAsset = Resources.Load<TextAsset>(fileName);
                if (textAsset != null)
                {
                    // The parsed object replaces the shared instance, so calling Load again after
                    // a language change switches every later lookup to the new texts.
                    _instance = JsonUtility.FromJson<EquipmentInfo>(textAsset.text);
                }
            }
        }

		/// <summary>
		/// 武器の名前
		/// </summary>
		/// <returns>武器の名前</returns>
        public string WeaponName(CommonData.WEAPON_CODE code)
		{
			string weaponName = string.Empty;
            // Each hero owns a block of weapon codes, and the offset within the block is the list
            // index. Example: 1005 gives Warrior index 4 and 2001 gives Archer index 0. Any code
            // outside 1001–3999 returns an empty string.
            int bidx = (int)code;
            if (bidx >= 1001 && bidx < 2001)
            {
                int idx = bidx - 1001;
                weaponName = Warrior.WeaponName(idx);
            }
            else if (bidx >= 2001 && bidx < 3001)
            {
                int idx = bidx - 2001;
                weaponName = Archer.WeaponName(idx);
            }
            else if (bidx >= 3001 && bidx < 4000)
            {
                // Wizard codes end before 4000, so 4000 itself falls through to the empty result.
                int idx = bidx - 3001;
                weaponName = Wizard.WeaponName(idx);
            }
			return weaponName;
		}

        /// <summary>
        /// 衣装コードから適用する装備一覧を取得する
        /// </summary>
        /// <param name="code">衣装コード</param>
        /// <returns>HeroDetail</returns>
        private HeroDetail CostumeHero(CommonData.ARMOR_CODE code)
        {
            // Costume codes use two blocks per hero: 1001–3000 Warrior, 3001–5000 Archer,
            // 5001–7000 Wizard. Anything else yields null, which callers treat as not found.
            HeroDetail hero = null;
            int bidx = (int)code;
            if (bidx >= 1001 && bidx < 3001)
            {
                hero = Warrior;
            }
            else if (bidx >= 3001 && bidx < 5001)
            {
                hero = Archer;
            }
            else if (bidx >= 5001 && bidx < 7001)
            {
                hero = Wizard;
            }
            return hero;
        }

        /// <summary>
        /// 衣装コードから表示するインデックスを取得する
        /// </summary>
        /// <param name="code">衣装コード</param>
        /// <returns>インデックス 取得できない場合は-1</returns>
        private int CostumeIndex(CommonData.ARMOR_CODE code)
        {
            // Gives the offset inside the 1000-wide block regardless of hero or slot; CostumeHero
            // decides the hero. Example: 4002 gives 1.
            int idx = -1;
            int bidx = (int)code;
            if (bidx >= 1001 && bidx < 2001)
            {
                idx = bidx - 1001;
            }
            else if (bidx >= 2001 && bidx < 3001)
            {
                idx = bidx - 2001;
            }
            else if (bidx >= 3001 && bidx < 4001)
            {
                idx = bidx - 3001;
            }
            else if (bidx >= 4001 && bidx < 5001)
            {
                idx = bidx - 4001;
            }
            else if (bidx >= 5001 && bidx < 6001)
            {
                idx = bidx - 5001;
            }
            else if (bidx >= 6001 && bidx < 7001)
            {
                idx = bidx - 6001;
            }
            return idx;
        }

        /// <summary>
        /// 名前を返す
        /// </summary>
        /// <param name="code">衣装コード</param>
        /// <returns>装備名</returns>
        public string CostumeName(CommonData.ARMOR_CODE code)
        {
            string costumeName = string.Empty;
            // Returns an empty string when the code falls outside every hero's costume range.
            HeroDetail hero = CostumeHero(code);
            if (hero != null)
            {
                int bidx = (int)code;
                int idx = CostumeIndex(code);
                if(idx != -1)
                {
                    // The first block of each hero's pair is head gear and the second is body
                    // gear. Example: 4002 resolves to Archer body index 1, and 3001 to Archer head
                    // index 0.
                    if(
                        (bidx >= 1001 && bidx < 2001) ||
                        (bidx >= 3001 && bidx < 4001) ||
                        (bidx >= 5001 && bidx < 6001))
                    {
                        costumeName = hero.HeadName(idx);
                    }
                    else
                    {
                        costumeName = hero.BodyName(idx);
                    }
                }
            }
            return costumeName;
        }

        /// <summary>
        /// 説明を返す
        /// </summary>
        /// <param name="code">衣装コード</param>
        /// <returns>文章 取得できない場合は空文字を返す</returns>
        public string CostumeInfo(CommonData.ARMOR_CODE code)
        {
            string costumeInfo = string.Empty;
            // Descriptions are returned only when the current language is Korean; every other
            // language gets an empty string.
            if (PlayData.Instance.Lang == CommonData.LANGUAGE.KOREAN)
            {
                HeroDetail hero = CostumeHero(code);
                if (hero != null)
                {
                    int idx = CostumeIndex(code);
                    if (idx != -1)
                    {
                        int bidx = (int)code;
                        if (
                            (bidx >= 1001 && bidx < 2001) ||
                            (bidx >= 3001 && bidx < 4001) ||
                            (bidx >= 5001 && bidx < 6001))
                        {
                            costumeInfo = hero.HeadInfo(idx);
                        }
                        else
                        {
                            costumeInfo = hero.BodyInfo(idx);
                        }
                    }
                }
            }
            return costumeInfo;
        }

        /// <summary>
        /// 取得条件を返す
        /// </summary>
        /// <param name="code">衣装コード</param>
        /// <returns>文章 取得できない場合は空文字を返す</returns>
        public string CostumeUnlock(CommonData.ARMOR_CODE code)
        {
            string costumeUnlock = string.Empty;
            // Uses the same hero, index and head-or-body resolution as CostumeName, but with no
            // language restriction.
            HeroDetail hero = CostumeHero(code);
            if (hero != null)
            {
                int idx = CostumeIndex(code);
                if (idx != -1)
                {
                    int bidx = (int)code;
                    if (
                        (bidx >= 1001 && bidx < 2001) ||
                        (bidx >= 3001 && bidx < 4001) ||
                        (bidx >= 5001 && bidx < 6001))
                    {
                        costumeUnlock = hero.HeadUnlock(idx);
                    }
                    else
                    {
                        costumeUnlock = hero.BodyUnlock(idx);
                    }
                }
            }
            return costumeUnlock;
        }

        /// <summary>
        /// ペット詳細を取得する
        /// </summary>
        /// <param name="code">ペットコード</param>
        /// <returns>PetDetail、取得出来ない場合はnullを返す</returns>
        public PetDetail GetPet(CommonData.PET_CODE code)
        {
            PetDetail pet = null;
            if (Pet != null)
            {
                // Linear search that returns the first entry with a matching code, so a duplicate
                // code in the JSON hides later entries. Returns null when the list is missing or
                // no entry matches.
                for (int idx = 0, len = Pet.Count; idx < len; idx++)
                {
                    PetDetail p = Pet[idx];
                    if (p.Code == code)
                    {
                        pet = p;
                        break;
                    }
                }
            }
            return pet;
        }

        /// <summary>
        /// ペットコードからペット名を返す
        /// </summary>
        /// <param name="code">ペットコード</param>
        /// <returns>ペット名、取得出来ない場合は空文字を返す</returns>
        public string PetName(CommonData.PET_CODE code)
        {
            // PetName and PetInfo both go through GetPet and return an empty string when no pet
            // matches.
            string petName = string.Empty;
            PetDetail pet = GetPet(code);
            if (pet != null)
            {
                petName = pet.Name;
            }
            return petName;
        }

        /// <summary>
        /// ペットコードからペット説明を返す
        /// </summary>
        /// <param name="code">ペットコード</param>
        /// <returns>ペット説明、取得出来ない場合は空文字を返す</returns>
        public string PetInfo(CommonData.PET_CODE code)
        {
            string petInfo = string.Empty;
            PetDetail pet = GetPet(code);
            if (pet != null)
            {
                petInfo = pet.Info;
            }
            return petInfo;
        }
    }

    [Serializable]
    public class HeroDetail
    {
        /// <summary>
        /// Entries are picked by the offset computed from the item code, so their position in the
        /// JSON decides which code gets which text.
        /// </summary>
        public List<WeaponDetail> Weapon;
        public List<CostumeDetail> Head;
        public List<CostumeDetail> Body;

        public string WeaponName(int idx)
        {
            string weaponName = string.Empty;
            // A missing list or an out-of-range index gives an empty string rather than an error.
            if (Weapon != null && idx >= 0 && idx < Weapon.Count)
            {
                weaponName = Weapon[idx].Name;
            }
            return weaponName;
        }

        private CostumeDetail HeadDetail(int idx)
        {
            CostumeDetail head = null;
            // Returns null when the index is outside the list or the list is missing.
            if (Head != null && idx >= 0 && idx < Head.Count)
            {
                head = Head[idx];
            }
            return head;
        }

        public string HeadName(int idx)
        {
            return HeadDetail(idx) != null ? HeadDetail(idx).Name : string.Empty;
        }

        public string HeadInfo(int idx)
        {
            return HeadDetail(idx) != null ? HeadDetail(idx).Info : string.Empty;
        }

        public string HeadUnlock(int idx)
        {
            return HeadDetail(idx) != null ? HeadDetail(idx).Unlock : string.Empty;
        }

        private CostumeDetail BodyDetail(int idx)
        {
            CostumeDetail body = null;
            if (Body != null && idx >= 0 && idx < Body.Count)
            {
                body = Body[idx];
            }
            return body;
        }

        public string BodyName(int idx)
        {
            return BodyDetail(idx) != null ? BodyDetail(idx).Name : string.Empty;
        }

        public string BodyInfo(int idx)
        {
            return BodyDetail(idx) != null ? BodyDetail(idx).Info : string.Empty;
        }

        public string BodyUnlock(int idx)
        {
            return BodyDetail(idx) != null ? BodyDetail(idx).Unlock : string.Empty;
        }
    }

    [Serializable]
    public class WeaponDetail
    {
        public CommonData.WEAPON_CODE Code;
        public string Name;
    }

    [Serializable]
    public class CostumeDetail
    {
        public CommonData.ARMOR_CODE Code;
        public string Name;
        public string Info;
        public string Unlock;
    }

    [Serializable]
    public class PetDetail
    {
        /// <summary>
        /// Code is the value GetPet matches against; Name and Info come from the same entry.
        /// </summary>
        public CommonData.PET_CODE Code;
        public string Name;
        public string Info;
    }
}
