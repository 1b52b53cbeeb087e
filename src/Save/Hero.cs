/*
 * Holds one hero's saved progress: type, grade, level, skills, owned weapons and costume pieces,
 * and the summed bonuses of what is equipped. InitData seeds starting weapons and costumes, but
 * only into lists that are still null. Init resets progress, nulls those lists and calls InitData
 * to reseed them. Costume codes are sorted into head or body by numeric range. Knight, archer and
 * wizard heads use 1001–2000, 3001–4000 and 5001–6000, and bodies use the next thousand above
 * each. SetAbility zeroes the totals and adds up the abilities of the attached weapon, head and
 * body, and BossAddDamage reads those totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SelvaTec.Common;
using SelvaTec.Api.Data;

namespace SelvaTec.Save
{
    [Serializable]
    public class Hero
    {
        public CommonData.HERO heroType;
        /// <summary>
        /// Init sets grade back to 0.
        /// </summary>
        public int grade;
        /// <summary>
        /// Starts at 1 for a new object, and Init sets it back to 1.
        /// </summary>
        public int level = 1;

        /// <summary>
        /// Skills stay in this list across Init; only their level and state are reset.
        /// </summary>
        public List<Skill> skill;
        /// <summary>
        /// Every AddWeapon call appends here, even for a code already present; GetWeapon returns
        /// the first match.
        /// </summary>
        public List<Weapon> weapon;
        public List<Armor> armor;
        /// <summary>
        /// AddWeapon keeps this list alongside weapon, holding each code only once.
        /// </summary>
        public List<CommonData.WEAPON_CODE> weaponCode;

        /// <summary>
        /// Inventory order of head costume codes. AddArmor adds each code once and puts purchased
        /// ones at position 1. GetHeadInvenIndex and ContainCostume return positions in this order.
        /// </summary>
        public List<CommonData.ARMOR_CODE> headCostumeList;
        /// <summary>
        /// Inventory order of body costume codes, filled by AddArmor in the same way as
        /// headCostumeList.
        /// </summary>
        public List<CommonData.ARMOR_CODE> bodyCostumeList;

        /// <summary>
        /// Init puts this back to NONE.
        /// </summary>
        public CommonData.WEAPON_CODE working;        // 젤 처음에는 아무것도 없음

        // 능력치 합산
        // 무기에서 옴
        public float ability_damage;
        /// <summary>
        /// Like ability_damage above, each of these is a sum that SetAbility() rebuilds from zero.
        /// After equipment changes, a value keeps its old sum until SetAbility() runs again.
        /// </summary>
        public float ability_speed;
        public float ability_critical;
        public float ability_gold;
        public float ability_fever_time;
        public float ability_state_over_immunity;

        // 투구에서 옴
        public float ability_goblin_boss_damage;                // 고블린 보스 피해량 증가
        public float ability_desert_snake_boss_damage;          // 사막뱀 보스 피해량 증가
        public float ability_freak_bee_boss_damage;             // 프릭 비 보스 피해량 증가
        public float ability_mummy_boss_damage;                 // 미라 보스 피해량 증가
        public float ability_dragon_boss_damange;               // 드래곤 보스 피해량 증가
        public float ability_enchant_stone_drop;                // 마석 추가 획득
        public float ability_weapon_coin_drop;                  // 무기 동전 추가 획득
        public float ability_silent_immunity;                   // 침묵 면역
        public float ability_power_down_immunity;              // 힘 감소 면역
        public float ability_speed_down_immunity;               // 속도 감소 면역


        // 데이터 최초 생성시 가지고 있는 아이템 세팅 및 계산
        public void InitData()
        {
            // Weapons are seeded only when the list is null, so a loaded save that already holds
            // weapons is left as it is.
            if (weapon == null)
            {
                List<WeaponData> wds = null;
                // Any heroType other than these three leaves wds null, and the hero gets no
                // starting weapons.
                switch (heroType)
                {
                    case CommonData.HERO.KNIGHT:
                        {
                            // Knights take their starting weapons from the Warrior entry of
                            // EquipmentData.
                            wds = EquipmentData.Instance.Warrior.weapon;
                        }
                        break;
                    case CommonData.HERO.ARCHER:
                        {
                            wds = EquipmentData.Instance.Archer.weapon;
                        }
                        break;
                    case CommonData.HERO.WIZARD:
                        {
                            wds = EquipmentData.Instance.Wizard.weapon;
                        }
                        break;
                }

                if(wds != null)
                {
                    for (int i = 0, imax=wds.Count; i < imax; i++)
                    {
                        WeaponData wd = wds[i];

                        Weapon pWeapon = AddWeapon(wd.weaponCode, CommonData.ITEM_STATE.BEFORE);
                        // The first weapon in the hero's data list starts attached; the rest stay
                        // BEFORE.
                        if (i == 0)
                        {
                            // This works because AddWeapon returns the same object it stored in
                            // the list.
                            pWeapon.itemState = CommonData.ITEM_STATE.ATTACHED;
                        }
                    }
                }
            }

            // Only head data whose propertyCode is NONE or QUEST is seeded here; other head
            // costumes are left out.
            if (headCostumeList == null)
            {
                // ArmorDataManager supplies the heads for this heroType.
                List<ArmorData> hads = ArmorDataManager.Instance.GetHeadList(heroType);

                if (hads != null)
                {
                    for (int i = 0, imax = hads.Count; i < imax; i++)
                    {
                        ArmorData had = hads[i];
                        if(had.propertyCode == CommonData.PROPERTY_CODE.NONE || had.propertyCode == CommonData.PROPERTY_CODE.QUEST)
                        {
                            // AddArmor creates headCostumeList on its first successful head add.
                            // Once any head qualifies, the null check above is false on later
                            // InitData calls.
                            AddArmor(had.code, CommonData.ITEM_STATE.BEFORE, false);
                        }
                    }
                }
            }

            // Body seeding mirrors the head seeding above, with the same NONE or QUEST filter.
            if (bodyCostumeList == null)
            {
                // Body data for this heroType comes from GetBodyList.
                List<ArmorData> bods = ArmorDataManager.Instance.GetBodyList(heroType);

                if (bods != null)
                {
                    for (int i = 0, imax = bods.Count; i < imax; i++)
                    {
                        ArmorData bod = bods[i];
                        if (bod.propertyCode == CommonData.PROPERTY_CODE.NONE || bod.propertyCode == CommonData.PROPERTY_CODE.QUEST)
                        {
                            AddArmor(bod.code, CommonData.ITEM_STATE.BEFORE, false);
                        }
                    }
                }
            }
        }

        // 환생했을때 초기화
        public void Init()
        {
            level = 1;
            grade = 0;

            // No weapon is marked as working after a reset.
            working = CommonData.WEAPON_CODE.NONE;

            if (skill == null)
            {
                skill = new List<Skill>();
            }

            // Skills are kept and relocked at level 0 rather than removed, so GetSkill still finds
            // them afterwards.
            for (int i = 0, imax = skill.Count; i < imax; i++)
            {
                Skill s = skill[i];
                s.skillLevel = 0;
                s.skillState = CommonData.SKILL_STATE.LOCK;
            }

            // Lists are cleared and then nulled so InitData below reseeds the starting weapon and
            // costumes.
            if (weapon != null) weapon.Clear();
            weapon = null;
            // The armor list is emptied but kept as the same instance, so AddArmor inside InitData
            // appends into it.
            if (armor != null)
            {
                armor.Clear();

                headCostumeList.Clear();
                bodyCostumeList.Clear();
            }
            headCostumeList = null;
            bodyCostumeList = null;

            Debug.Log("초기화?");

            // This must run after the nulling above, because InitData skips any list that is still
            // non-null.
            InitData();
        }

        //////////////////////////////////// Skill ////////////////////////////////////
        public void AddSkill(CommonData.SKILL_CODE c, CommonData.SKILL_STATE state = CommonData.SKILL_STATE.LOCK)
        {
            // There is no duplicate check. Adding a code twice gives two entries; GetSkill returns
            // the first, while UpdateSkill updates both.
            if (skill == null)
            {
                skill = new List<Skill>();
            }

            // A new skill takes the given state and the default skillLevel of 0.
            Skill s = new Skill();
            s.skillCode = c;
            s.skillState = state;

            skill.Add(s);
        }

        public Skill GetSkill(CommonData.SKILL_CODE c)
        {
            // Returns null when the list is null or no entry has the code; unlike GetWeapon it
            // never adds one.
            Skill ret = null;

            if (skill != null)
            {
                for (int i = 0, imax = skill.Count; i < imax; i++)
                {
                    Skill s = skill[i];

                    if (s.skillCode == c)
                    {
                        ret = s;

                        break;
                    }
                }
            }

            return ret;
        }

        //////////////////////////////////// Weapon ////////////////////////////////////

        public Weapon AddWeapon(CommonData.WEAPON_CODE c, CommonData.ITEM_STATE s = CommonData.ITEM_STATE.BEFORE)
        {
            // Appends a new weapon with the given state and returns that same object, so callers
            // such as InitData can change it afterwards.
            if (weapon == null)
            {
                weapon = new List<Weapon>();
            }
            
            Weapon w = new Weapon();
            w.weaponCode = c;
            w.itemState = s;
       
            weapon.Add(w);

            // weaponCode gets c only if it is not already there. For example, adding the same code
            // twice gives two weapons but one weaponCode entry.
            if (weaponCode == null)
            {
                weaponCode = new List<CommonData.WEAPON_CODE>();
                weaponCode.Add(c);
            }
            else
            {
                if (!weaponCode.Contains(c))
                {
                    weaponCode.Add(c);
                }
            }

            return w;
        }

        public Weapon GetWeapon(CommonData.WEAPON_CODE c)
        {
            Weapon ret = null;

            // NONE returns null without touching the list.
            if (c != CommonData.WEAPON_CODE.NONE)
            {
                if (weapon == null)
                {
                    weapon = new List<Weapon>();
                }

                // The scan returns the first weapon with a matching code.
                for (int i = 0, imax = weapon.Count; i < imax; i++)
                {
                    Weapon w = weapon[i];

                    if (w.weaponCode == c)
                    {
                        ret = w;

                        break;
                    }
                }

                // A code with no weapon is added as BEFORE, so any code other than NONE yields a
                // weapon.
                if (ret == null)
                {
                    ret = AddWeapon(c);
                }
            }

            return ret;
        }

        public void UpdateWeapon(WeaponLog log)
        {
            // Through GetWeapon, a log naming a weapon not yet held first creates it, then the log
            // is applied to it.
            Weapon wp = GetWeapon(log.weapon);
            if (wp != null)
            {
                wp.UpdateWeapon(log);
            }
        }

        public Weapon AttachedWeapon()
        {
            // Returns the first weapon whose state is ATTACHED, or null when none is; any later
            // ATTACHED entry is ignored.
            Weapon wp = null;

            if (weapon != null)
            {
                for (int i = 0, imax = weapon.Count; i < imax; i++)
                {
                    Weapon w = weapon[i];

                    if (w.itemState == CommonData.ITEM_STATE.ATTACHED)
                    {
                        wp = w;

                        break;
                    }
                }
            }

            return wp;
        }

        //////////////////////////////////// Armor ////////////////////////////////////
        public Armor AddArmor(CommonData.ARMOR_CODE c, CommonData.ITEM_STATE s = CommonData.ITEM_STATE.BEFORE, bool isPurchased = false)
        {
            if (armor == null)
            {
                armor = new List<Armor>();
            }

            // isAdd records whether the code was new to its costume list, and an Armor is created
            // only then. The method therefore returns null for a repeated code or one outside
            // every range.
            bool isAdd = false;
            int ic = (int)c;

            // Head ranges of all three hero types are accepted here, whatever heroType is; for
            // example, code 3005 goes to the head list even on a knight.
            if (ic >= 1001 && ic < 2001
                                    || ic >= 3001 && ic < 4001
                                    || ic >= 5001 && ic < 6001)
            {
                if (headCostumeList == null)
                {
                    headCostumeList = new List<CommonData.ARMOR_CODE>();
                    headCostumeList.Add(c);

                    isAdd = true;
                }
                else
                {
                    if (!headCostumeList.Contains(c))
                    {
                        if (isPurchased)    //코스튬상점에서 구입한 코스튬은 맨 앞으로
                        {
                            // Purchased codes go to position 1, after the current first entry. For
                            // example, [A, B] plus purchased C gives [A, C, B], and an empty list
                            // just takes the code.
                            if (headCostumeList.Count > 0)
                            {
                                headCostumeList.Insert(1, c);
                            }
                            else
                            {
                                headCostumeList.Add(c);
                            }
                            isAdd = true;
                        }
                        else
                        {
                            headCostumeList.Add(c);
                            isAdd = true;
                        }
                    }
                }
            }
            else if (ic >= 2001 && ic < 3001
                                        || ic >= 4001 && ic < 5001
                                        || ic >= 6001 && ic < 7001)
            {
                // Body codes follow the head branch, using the thousand above each head range.
                if (bodyCostumeList == null)
                {
                    bodyCostumeList = new List<CommonData.ARMOR_CODE>();
                    bodyCostumeList.Add(c);

                    isAdd = true;
                }
                else
                {
                    if (!bodyCostumeList.Contains(c))
                    {
                        if (isPurchased)    
                        {
                            if (bodyCostumeList.Count > 0)
                            {
                                bodyCostumeList.Insert(1, c);
                            }
                            else
                            {
                                bodyCostumeList.Add(c);
                            }
                            isAdd = true;
                        }
                        else
                        {
                            bodyCostumeList.Add(c);
                            isAdd = true;
                        }

                    }
                }
            }

            Armor r = null;
            if (isAdd)
            {
                // The new Armor carries only code and state; its level and abilities start at
                // their defaults.
                r = new Armor();
                r.amorCode = c;
                r.itemState = s;

                // The new Armor goes to the end of armor, wherever its code landed in the costume
                // list.
                armor.Add(r);
            }

            return r;
        }

        public void UpdateCostume(CostumeLog log)
        {
            // GetArmor adds a missing costume first, so a log for a new code inside a valid range
            // creates it. A code that AddArmor refuses gives null, and that log is not applied.
            Armor ar = GetArmor(log.costume);
            if (ar != null)
            {
                ar.UpdateArmor(log);
            }
        }

        // 스테이지 한정판 코스튬 갯수
        public int GetStageCostumeCount()
        {
            int cnt = 0;

            // Counts every held armor, attached or not, whose ArmorData property is one of the
            // five listed codes; other property codes add nothing.
            for(int i=0, imax= armor.Count; i< imax; i++)
            {
                Armor ar = armor[i];

                // Each held code is looked up in ArmorDataManager to read its propertyCode.
                ArmorData ad = ArmorDataManager.Instance.GetArmor(ar.amorCode);
                switch(ad.propertyCode)
                {
                    case CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                    case CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                    case CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                    case CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                    case CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                        {
                            cnt++;
                        }
                        break;
                }
            }

            return cnt;
        }

        public Armor GetArmor(CommonData.ARMOR_CODE c)
        {
            // Looks the code up and adds it through AddArmor when it is missing, so the result is
            // null only when AddArmor refuses the code.
            Armor ret = null;

            if (armor == null)
            {
                armor = new List<Armor>();

                ret = AddArmor(c);
            }
            else
            {
                for (int i = 0, imax = armor.Count; i < imax; i++)
                {
                    Armor ar = armor[i];

                    if (ar.amorCode == c)
                    {
                        ret = ar;

                        break;
                    }
                }

                if(ret == null)
                {
                    ret = AddArmor(c);
                }
            }

            return ret;
        }

        public CommonData.ARMOR_CODE AttachedHead()
        {
            // Scans armor in order and returns the code of the first ATTACHED piece in this hero's
            // own head range, for example only 3001–4000 for an archer. Returns NONE when nothing
            // matches.
            CommonData.ARMOR_CODE head = CommonData.ARMOR_CODE.NONE;

            if (armor != null)
            {
                for (int i = 0, imax = armor.Count; i < imax; i++)
                {
                    bool isHead = false;
                    Armor ar = armor[i];

                    // A piece in another hero's range, or one not attached, leaves isHead false,
                    // and the scan moves on.
                    if (ar.itemState == CommonData.ITEM_STATE.ATTACHED)
                    {
                        int ic = (int)ar.amorCode;
                        switch (heroType)
                        {
                            case CommonData.HERO.KNIGHT:
                                isHead = (ic >= 1001 && ic < 2001);
                                break;

                            case CommonData.HERO.ARCHER:
                                isHead = (ic >= 3001 && ic < 4001);
                                break;

                            case CommonData.HERO.WIZARD:
                                isHead = (ic >= 5001 && ic < 6001);
                                break;
                        }
                    }

                    if (isHead)
                    {
                        head = ar.amorCode;

                        break;
                    }
                }
            }

            return head;
        }

        public int GetHeadIndex(CommonData.HERO h, CommonData.ARMOR_CODE head)
        {
            // Gives the offset of the code within hero h's head range; for example, ARCHER 3005
            // gives 4.
            int ret = -1;

            // A NONE code, or a hero other than the three listed, returns -1.
            if (head != CommonData.ARMOR_CODE.NONE)
            {
                int ic = (int)head;
                switch (h)
                {
                    case CommonData.HERO.KNIGHT:
                        ret = ic - 1001;
                        break;

                    case CommonData.HERO.ARCHER:
                        ret = ic - 3001;
                        break;

                    case CommonData.HERO.WIZARD:
                        ret = ic - 5001;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same as AttachedHead but for this hero's body range.
        /// </summary>
        public CommonData.ARMOR_CODE AttachedBody()
        {
            CommonData.ARMOR_CODE body = CommonData.ARMOR_CODE.NONE;

            if (armor != null)
            {
                for (int i = 0, imax = armor.Count; i < imax; i++)
                {
                    bool isBody = false;
                    Armor ar = armor[i];

                    if (ar.itemState == CommonData.ITEM_STATE.ATTACHED)
                    {
                        int ic = (int)ar.amorCode;
                        switch (heroType)
                        {
                            case CommonData.HERO.KNIGHT:
                                isBody = (ic >= 2001 && ic < 3001);
                                break;

                            case CommonData.HERO.ARCHER:
                                isBody = (ic >= 4001 && ic < 5001);
                                break;

                            case CommonData.HERO.WIZARD:
                                isBody = (ic >= 6001 && ic < 7001);
                                break;
                        }
                    }

                    if (isBody)
                    {
                        body = ar.amorCode;

                        break;
                    }
                }
            }

            return body;
        }

        /// <summary>
        /// Offset of the code in the hero's body range, e.g. WIZARD 6003 gives 2.
        /// </summary>
        public int GetBodyIndex(CommonData.HERO h, CommonData.ARMOR_CODE body)
        {
            int ret = -1;

            if (body != CommonData.ARMOR_CODE.NONE)
            {
                int ic = (int)body;
                switch (h)
                {
                    case CommonData.HERO.KNIGHT:
                        ret = ic - 2001;
                        break;

                    case CommonData.HERO.ARCHER:
                        ret = ic - 4001;
                        break;

                    case CommonData.HERO.WIZARD:
                        ret = ic - 6001;
                        break;
                }
            }

            return ret;
        }

        public int GetHeadInvenIndex(CommonData.HERO h, CommonData.ARMOR_CODE head)
        {
            // Returns the code's position in headCostumeList, which is its inventory order, not
            // its range offset. Returns -1 when the code is absent or the list is null.
            int ret = -1;

            if(headCostumeList != null)
            {
                ret = headCostumeList.IndexOf(head);
            }

            return ret;
        }

        public int GetBodyInvenIndex(CommonData.HERO h, CommonData.ARMOR_CODE body)
        {
            // Returns the position in bodyCostumeList, or -1 when the code is absent or the list
            // is null.
            int ret = -1;

            if (bodyCostumeList != null)
            {
                ret = bodyCostumeList.IndexOf(body);
            }

            return ret;
        }

        public void UpdateSkill(SkillLog sl)
        {
            // Unlike GetSkill there is no break, so every skill with the log's code is updated.
            if (skill != null)
            {
                for(int i=0, max = skill.Count; i<max; i++)
                {
                    Skill s = skill[i];

                    if (s.skillCode == sl.skill)
                    {
                        s.UpdateSkill(sl);
                    }
                }
            }
        }

        // 장착 중인 무기, 투구, 몸체의 능력치 합산
        public void SetAbility()
        {
            // All totals are zeroed first, so repeated calls rebuild the sums instead of adding
            // onto old ones.
            ability_damage = 0f;
            ability_speed = 0f;
            ability_critical = 0f;
            ability_gold = 0f;
            ability_fever_time = 0f;
            ability_state_over_immunity = 0f;

            ability_goblin_boss_damage = 0f;
            ability_desert_snake_boss_damage = 0f;
            ability_freak_bee_boss_damage = 0f;
            ability_mummy_boss_damage = 0f;
            ability_dragon_boss_damange = 0f;
            ability_enchant_stone_drop = 0f;
            ability_weapon_coin_drop = 0f;
            ability_silent_immunity = 0f;
            ability_power_down_immunity = 0f;
            ability_speed_down_immunity = 0f;

            // 무기
            Weapon w = HeroData.Instance.GetAttachedWeapon(heroType);
            // The equipped weapon, head and body are looked up through HeroData.Instance by
            // heroType. Their values are summed per ability; for example, DAMAGE 10 on the weapon
            // and 5 on the head give ability_damage 15.
            if (w != null)
            {
                List<EquipmentAbility> abs = w.abilitys;

                if (abs != null)
                {
                    for (int i = 0, imax = abs.Count; i < imax; i++)
                    {
                        EquipmentAbility ab = abs[i];
                        // Each ability goes through the SetAbility overload below, which picks the
                        // matching total.
                        SetAbility(ab.ability, ab.value);
                    }
                }
            }

            // 투구
            Armor head = HeroData.Instance.GetArmor(heroType, HeroData.Instance.GetAttachedHead(heroType));
            // A null Armor or a null abilitys list adds nothing; the same holds for the body
            // below.
            if (head != null)
            {
                List<EquipmentAbility> abs = head.abilitys;

                if (abs != null)
                {
                    for (int i = 0, imax = abs.Count; i < imax; i++)
                    {
                        EquipmentAbility ab = abs[i];
                        SetAbility(ab.ability, ab.value);
                    }
                }
            }

            //몸체
            Armor body = HeroData.Instance.GetArmor(heroType, HeroData.Instance.GetAttachedBody(heroType));
            if (body != null)
            {
                List<EquipmentAbility> abs = body.abilitys;

                if (abs != null)
                {
                    for (int i = 0, imax = abs.Count; i < imax; i++)
                    {
                        EquipmentAbility ab = abs[i];
                        SetAbility(ab.ability, ab.value);
                    }
                }
            }
        }

        public void SetAbility(CommonData.EQUIPMENT_ABILITY ability, float power)
        {
            // Adds power to the matching total; an ability not listed in the switch changes
            // nothing.
            switch (ability)
            {
                // 데미지 (광역 공격의 경우 강화 당 25% 증가)     .:.
                case CommonData.EQUIPMENT_ABILITY.DAMAGE:
                    {
                        ability_damage += power;
                    }
                    break;

                // 이동 속도 (기본 공격 속도 증가)     .:.
                case CommonData.EQUIPMENT_ABILITY.SPEED:
                    {
                        ability_speed += power;
                    }
                    break;

                // 치명타 확률 (기본 공격 치명타, 광역 공격 치명타)     .:.
                case CommonData.EQUIPMENT_ABILITY.CRITICAL:
                    {
                        ability_critical += power;
                    }
                    break;

                // 골드 획득량     .:.
                case CommonData.EQUIPMENT_ABILITY.GOLD:
                    {
                        ability_gold += power;
                    }
                    break;

                // 피버 타임 지속 시간     .:.
                case CommonData.EQUIPMENT_ABILITY.FEVER_TIME:
                    {
                        ability_fever_time += power;
                    }
                    break;

                // 모든 상태이상 지속 시간 감소     .:.
                case CommonData.EQUIPMENT_ABILITY.STATE_OVER_IMMUNITY:
                    {
                        ability_state_over_immunity += power;
                    }
                    break;

                // 고블린 보스시 보스 데미지 증가     .:.
                case CommonData.EQUIPMENT_ABILITY.GOBLIN_BOSS_DAMAGE:
                    {
                        ability_goblin_boss_damage += power;
                    }
                    break;

                // 사막뱀 보스시 보스 데미지 증가     .:.
                case CommonData.EQUIPMENT_ABILITY.DESERT_SNAKE_BOSS_DAMANGE:
                    {
                        ability_desert_snake_boss_damage += power;
                    }
                    break;

                // 프릭비 보스시 보스 데미지 증가     .:.
                case CommonData.EQUIPMENT_ABILITY.FREAK_BEE_BOSS_DAMAGE:
                    {
                        ability_freak_bee_boss_damage += power;
                    }
                    break;

                // 미라 보스시 보스 데미지 증가     .:.
                case CommonData.EQUIPMENT_ABILITY.MUMMY_BOSS_DAMAGE:
                    {
                        ability_mummy_boss_damage += power;
                    }
                    break;

                // 드래곤 보스시 보스 데미지 증가     .:.
                case CommonData.EQUIPMENT_ABILITY.DRAGON_BOSS_DAMAGE:
                    {
                        ability_dragon_boss_damange += power;
                    }
                    break;

                // 마석 추가 획득
                case CommonData.EQUIPMENT_ABILITY.ENCHANT_STONE_DROP:
                    {
                        ability_enchant_stone_drop += power;
                    }
                    break;

                // 무기 동전 추가 획득
                case CommonData.EQUIPMENT_ABILITY.WEAPON_COIN_DROP:
                    {
                        ability_weapon_coin_drop += power;
                    }
                    break;

                // 침묵 면역
                case CommonData.EQUIPMENT_ABILITY.SILENT_IMMUNITY:
                    {
                        ability_silent_immunity += power;
                    }
                    break;

                // 힘 감소 면역
                case CommonData.EQUIPMENT_ABILITY.POWER_DOWN_IMMUNITY:
                    {
                        ability_power_down_immunity += power;
                    }
                    break;

                // 속도 감소 면역
                case CommonData.EQUIPMENT_ABILITY.SPEED_DOWN_IMMUNITY:
                    {
                        ability_speed_down_immunity += power;
                    }
                    break;
            }
        }

        public float BossAddDamage(CommonData.MONSTER m)
        {
            // Returns the bonus total for the given boss and 0 for any other monster. The totals
            // are only current after SetAbility() has run.
            float ret = 0f;

            switch(m)
            {
                // 고블린 보스시 보스 데미지 증가     .:.
                case CommonData.MONSTER.GOBLIN_BOSS:
                    {
                        ret = ability_goblin_boss_damage;
                    }
                    break;

                // 사막뱀 보스시 보스 데미지 증가     .:.
                case CommonData.MONSTER.DESERT_SNAKE_BOSS:
                    {
                        ret = ability_desert_snake_boss_damage;
                    }
                    break;

                // 프릭비 보스시 보스 데미지 증가     .:.
                case CommonData.MONSTER.FREAK_BEE_BOSS:
                    {
                        ret = ability_freak_bee_boss_damage;
                    }
                    break;

                // 미라 보스시 보스 데미지 증가     .:.
                case CommonData.MONSTER.MUMMY_BOSS:
                    {
                        ret=ability_mummy_boss_damage;
                    }
                    break;

                // 드래곤 보스시 보스 데미지 증가     .:.
                case CommonData.MONSTER.DRAGON_BOSS:
                    {
                        ret= ability_dragon_boss_damange;
                    }
                    break;
            }

            return ret;
        }


        public int GetEnchantAllCount
        {
            get
            {
                // Sums enchantLevel over every held weapon, equipped or not, and gives 0 when the
                // list is null.
                int ret = 0;

                if (weapon != null)
                {
                    for (int i = 0, imax = weapon.Count; i < imax; i++)
                    {
                        Weapon w = weapon[i];

                        ret += w.enchantLevel;
                    }
                }

                return ret;
            }
        }

        public int GetCostumeCount(CommonData.ITEM_TYPE item)
        {
            // Counts held armor by code range across all three hero types.
            int ret = 0;

            for (int i = 0, imax = armor.Count; i < imax; i++)
            {

                Armor ar = armor[i];

                int code = (int)ar.amorCode;
                // Item types other than ARMOR_HEAD and ARMOR_BODY add nothing, so they return 0.
                switch (item)
                {
                    case CommonData.ITEM_TYPE.ARMOR_HEAD:
                        {
                            if (code >= 1001 && code < 2001
                                                                    || code >= 3001 && code < 4001
                                                                    || code >= 5001 && code < 6001)
                            {
                                ret++;
                            }
                        }
                        break;

                    case CommonData.ITEM_TYPE.ARMOR_BODY:
                        {
                            if (code >= 2001 && code < 3001
                                                                    || code >= 4001 && code < 5001
                                                                    || code >= 6001 && code < 7001)
                            {
                                ret++;
                            }
                        }
                        break;
                }
            }

            return ret;
        }

        public List<CommonData.ARMOR_CODE> GetHeadCodeList
        {
            get
            {
                // Returns the list itself, so a caller's changes alter this hero's inventory
                // order; it stays null until a head code is added.
                return headCostumeList;
            }
        }

        public List<CommonData.ARMOR_CODE> GetBodyCodeList
        {
            get
            {
                // Returns the body list itself, with the same sharing as GetHeadCodeList.
                return bodyCostumeList;
            }
        }

        public int ContainCostume(CommonData.ARMOR_CODE code)
        {
            // Checks the head list first, then the body list, and returns the position in
            // whichever holds the code. The number alone does not say which list it came from, and
            // -1 means neither.
            int ret = -1;

            ret = headCostumeList.IndexOf(code);            //0부터 인덱싱
            if (ret == -1)
            {
                ret = bodyCostumeList.IndexOf(code);
            }

            return ret;
        }
    }
}
