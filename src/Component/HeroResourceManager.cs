/*
 * Holds inspector-assigned tables of sprites, body folder names and pet prefabs, and turns game
 * codes into entries from them. Equipment lookups come in pairs. A code overload splits the enum's
 * numeric value into a hero and a zero-based index by range, then calls the hero-and-index
 * overload. That overload picks the hero's array, bounds-checks the index and returns null when
 * nothing matches. Body costumes differ: they are loaded from Resources at call time by folder
 * name, and the Set helpers write lookup results onto renderers or UI images. Callers reach the
 * one scene instance through the static Instance property, so the component must be active in the
 * loaded scene before first use.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.IAP;

namespace SelvaTec.Component
{
    public class HeroResourceManager : MonoBehaviour
    {
        [Header("전사 리소스")]
        public Sprite[] WarriorWeapon;
        public Sprite[] WarriorHead;
        /// <summary>
        /// Entries are folder names, not sprites; BodySprite builds a Resources path from them, so
        /// each string must name a folder under Costume/Warrior/Body holding the part sprites.
        /// </summary>
        public string[] WarriorBody;

        [Header("전사 아이콘 리소스")]
        public Sprite[] WarriorWeaponIcon;
        public Sprite[] WarriorHeadIcon;
        public Sprite[] WarriorBodyIcon;

        [Header("궁수 리소스")]
        public Sprite[] ArcherWeapon;
        public Sprite[] ArcherHead;
        /// <summary>
        /// Folder names under Costume/Archer/Body, read the same way as WarriorBody.
        /// </summary>
        public string[] ArcherBody;

        [Header("궁수 아이콘 리소스")]
        public Sprite[] ArcherWeaponIcon;
        public Sprite[] ArcherHeadIcon;
        public Sprite[] ArcherBodyIcon;

        [Header("마법사 리소스")]
        public Sprite[] WizardWeapon;
        public Sprite[] WizardHead;
        /// <summary>
        /// Folder names under Costume/Wizard/Body; for wizards only the torso and two arm parts are
        /// loaded.
        /// </summary>
        public string[] WizardBody;

        [Header("마법사 아이콘 리소스")]
        public Sprite[] WizardWeaponIcon;
        public Sprite[] WizardHeadIcon;
        public Sprite[] WizardBodyIcon;

        [Header("용사의 숲 소환수")]
        public Sprite[] PetIcon1;
        public GameObject[] PetBases1;

        [Header("끝없는 사막 소환수")]
        public Sprite[] PetIcon2;
        public GameObject[] PetBases2;

        [Header("환상의 숲 소환수")]
        public Sprite[] PetIcon3;
        public GameObject[] PetBases3;

        [Header("음산한 무덤가 소환수")]
        public Sprite[] PetIcon4;
        public GameObject[] PetBases4;

        [Header("지옥불 언덕 소환수")]
        public Sprite[] PetIcon5;
        public GameObject[] PetBases5;

        [Header("특별 소환수")]
        public Sprite[] PetSpecialIcon;
        public GameObject[] PetSpecialBase;

        [Header("스테이지 증표 아이콘")]
        public Sprite[] TokenSprite;

        [Header("스테이지 증표 배경 스프라이트")]
        public Sprite[] TokenStoreBackSprite;

        [Header("알수없는 상인 탭 이미지")]
        public Sprite[] UKStoreTabSprite;

        [Header("레벨 배너 이미지")]
        public Sprite[] LevelBannerSprite;

        [Header("재화 아이콘")]
        public Sprite[] PropertySprite;

        [Header("스킬 아이콘")]
        public Sprite[] SkillIconSprite;

        [Header("일반탭 이미지")]
        public Sprite[] TabSprite;

        [Header("상점 재화 아이콘")]
        public Sprite[] StorePropertySprite;

        [Header("패키지 아이템 이미지")]
        public Sprite[] PackageIconSprite;

        [Header("편지함 아이콘 이미지")]
        public Sprite[] LetterIconSprite;

        [Header("플랫폼별 이미지")]
        public Sprite[] AchievementsSprite;
        public Sprite[] CloudSaveSprite;
        public Sprite[] RankSprite;

        [Header("라디오버튼 선택이미지")]
        public Sprite[] RadioSprite;

        [Header("시간 숫자")]
        public Sprite[] TimeNumSprite;

        /// <summary>
        /// Filled on the first Instance read. Unity's overloaded null check treats a destroyed
        /// component as null, so a destroyed instance triggers a fresh scene search.
        /// </summary>
        private static HeroResourceManager _instance;

        /// <summary>
        /// Finds the component in the scene on first access and caches it. If none is active, it
        /// logs an error and returns null, and the search repeats on each later access until an
        /// instance exists.
        /// </summary>
        public static HeroResourceManager Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<HeroResourceManager>();
                    if (_instance == null) {
                        Debug.LogError("There needs to be one active Prefabs/Game/SoundManager script on a GameObject in your scene.");
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Applies the sprite for a weapon code to a renderer. When the code maps to nothing or the
        /// renderer is null, the renderer keeps its current sprite.
        /// </summary>
        public void SetWeaponSprite(SpriteRenderer sr, CommonData.WEAPON_CODE code)
        {
            Sprite sp = WeaponSprite(code);
            if (sp != null && sr != null)
            {
                sr.sprite = sp;
            }
        }

        /// <summary>
        /// Same as the code overload, but the hero and index are given directly.
        /// </summary>
        public void SetWeaponSprite(SpriteRenderer sr, CommonData.HERO h, int idx)
        {
            Sprite sp = WeaponSprite(h, idx);
            if (sp != null && sr != null)
            {
                sr.sprite = sp;
            }
        }

        // 무기
        public Sprite WeaponSprite(CommonData.WEAPON_CODE code)
        {
            // The NONE and -1 defaults let a code outside every block fall through to the hero
            // overload, which returns null for them.
            int idx = -1;
            CommonData.HERO h = CommonData.HERO.NONE;
            int c = (int)code;
            // Each hero owns a block of a thousand codes starting at x001. For example, code 2005
            // falls in the archer block and gives index 2005 - 2001 = 4, so ArcherWeapon[4]. Codes
            // 1000 and 4001 match no block.
            if (c >= 1001 && c < 2001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 1001;
            }
            else if (c >= 2001 && c < 3001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 2001;
            }
            else if (c >= 3001 && c < 4001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 3001;
            }
            return WeaponSprite(h, idx);
        }

        // 무기
        public Sprite WeaponSprite(CommonData.HERO h, int idx)
        {
            Sprite ret = null;
            Sprite[] arrSp = null;
            // NONE or any hero without a case leaves arrSp null, so the result is null.
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    arrSp = WarriorWeapon;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = ArcherWeapon;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = WizardWeapon;
                    break;
            }
            // A missing array, a negative index or an index past the end each yield null rather
            // than throwing.
            if (arrSp != null && idx >= 0 && idx < arrSp.Length)
            {
                ret = arrSp[idx];
            }
            return ret;
        }


        /// <summary>
        /// Head codes use the odd thousand blocks: 1001 for knight, 3001 for archer and 5001 for
        /// wizard; the even blocks belong to bodies. For example, 3002 gives ArcherHead[1], while
        /// 2002 is a body code and returns null here.
        /// </summary>
        public Sprite HeadSprite(CommonData.ARMOR_CODE code)
        {
            int c = (int)code;
            CommonData.HERO h = CommonData.HERO.NONE;
            int idx = -1;
            if (c >= 1001 && c < 2001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 1001;
            }
            else if (c >= 3001 && c < 4001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 3001;
            }
            else if (c >= 5001 && c < 6001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 5001;
            }
            return HeadSprite(h, idx);
        }

        public Sprite HeadSprite(CommonData.HERO h, int idx)
        {
            Sprite ret = null;
            Sprite[] arrSp = null;
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    arrSp = WarriorHead;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = ArcherHead;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = WizardHead;
                    break;
            }
            // Same bounds rule as the weapon lookup: a missing array or an out-of-range index
            // gives null.
            if (arrSp != null && idx >= 0 && idx < arrSp.Length)
            {
                ret = arrSp[idx];
            }
            return ret;
        }

        /// <summary>
        /// Writes the head sprite only when both the sprite and the renderer are non-null.
        /// </summary>
        public void SetHeadSprite(SpriteRenderer sr, CommonData.ARMOR_CODE code)
        {
            Sprite sp = HeadSprite(code);
            if (sp != null && sr != null)
            {
                sr.sprite = sp;
            }
        }

        public void SetHeadSprite(SpriteRenderer sr, CommonData.HERO h, int idx)
        {
            Sprite sp = HeadSprite(h, idx);
            if (sp != null && sr != null)
            {
                sr.sprite = sp;
            }
        }


        //몸 [0]몸통 [1]팔1 [2]팔2 [3]다리1 [4]다리2
        public Sprite[] BodySprite(CommonData.ARMOR_CODE code)
        {
            // Body codes use the even thousand blocks: 2001 for knight, 4001 for archer and 6001
            // for wizard. For example, 4003 gives archer index 2.
            int c = (int)code;
            CommonData.HERO h = CommonData.HERO.NONE;
            int idx = -1;
            if (c >= 2001 && c < 3001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 2001;
            }
            else if (c >= 4001 && c < 5001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 4001;
            }
            else if (c >= 6001 && c < 7001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 6001;
            }
            return BodySprite(h, idx);
        }

        /// <summary>
        /// Loads a body's part sprites from Resources on every call instead of reading a cached
        /// array. An unknown hero returns null. A known hero with an index outside its name array
        /// returns a correctly sized array whose entries are all null.
        /// </summary>
        public Sprite[] BodySprite(CommonData.HERO h, int idx)
        {
            Sprite[] arrSp = null;
            string[] arrName = null;
            string hStr = string.Empty;

            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    // Knight and archer arrays have six slots and wizard three, so SetBodySprite
                    // fills at most that many renderers for each hero.
                    arrSp = new Sprite[6];
                    hStr = "Warrior";
                    arrName = WarriorBody;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = new Sprite[6];
                    hStr = "Archer";
                    arrName = ArcherBody;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = new Sprite[3];
                    hStr = "Wizard";
                    arrName = WizardBody;
                    break;
            }
            if (arrName != null && idx >= 0 && idx < arrName.Length)
            {
                // The trailing slash lets LoadSprite just append the part name, so a knight whose
                // folder entry is "A" loads "Costume/Warrior/Body/A/Body", then RightArm and
                // LeftArm from the same folder. Resources.Load returns null for a missing asset,
                // which leaves that slot null.
                string bodyFolder = $"Costume/{hStr}/Body/{arrName[idx]}/";
                arrSp[0] = LoadSprite(bodyFolder, "Body");
                arrSp[1] = LoadSprite(bodyFolder, "RightArm");
                arrSp[2] = LoadSprite(bodyFolder, "LeftArm");
                // Wizards get no leg parts, matching their three-slot array; writing index 3 or
                // above for them would throw.
                if (h != CommonData.HERO.WIZARD)
                {
                    arrSp[3] = LoadSprite(bodyFolder, "RightLeg");
                    arrSp[4] = LoadSprite(bodyFolder, "LeftLeg");
                    arrSp[5] = LoadSprite(bodyFolder, "LeftLeg");
                }
            }
            return arrSp;
        }

        /// <summary>
        /// Joins the strings directly, so the path must already end with a separator, as
        /// BodySprite's folder string does.
        /// </summary>
        private Sprite LoadSprite(string path, string resName)
        {
            return Resources.Load<Sprite>(path + resName);
        }
        
        /// <summary>
        /// Assigns parts to renderers in slot order: torso, right arm, left arm, then the legs for
        /// non-wizards. Unlike the head and weapon setters, a null part sprite is still assigned
        /// and clears that renderer. Renderers past the array length are left unchanged, and a null
        /// array leaves every renderer unchanged.
        /// </summary>
        public void SetBodySprite(CommonData.ARMOR_CODE code, params SpriteRenderer[] list)
        {
            Sprite[] arrSp = BodySprite(code);
            if (arrSp != null && list != null)
            {
                for (int i = 0, iMax = list.Length; i < iMax; i++)
                {
                    var sr = list[i];
                    if (i < arrSp.Length)
                    {
                        var sp = arrSp[i];
                        sr.sprite = sp;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the code overload, but the hero and index are given directly.
        /// </summary>
        public void SetBodySprite(CommonData.HERO h, int idx, params SpriteRenderer[] list)
        {
            Sprite[] arrSp = BodySprite(h, idx);
            if (arrSp != null && list != null)
            {
                for (int i = 0, iMax = list.Length; i < iMax; i++)
                {
                    var sr = list[i];
                    if (i < arrSp.Length)
                    {
                        var sp = arrSp[i];
                        sr.sprite = sp;
                    }
                }
            }
        }


        //무기 아이콘
        public Sprite WeaponIconSprite(CommonData.WEAPON_CODE code)
        {
            // Uses the same thousand-code blocks as WeaponSprite, resolved against the icon
            // arrays.
            int idx = -1;
            CommonData.HERO h = CommonData.HERO.NONE;
            int c = (int)code;
            if (c >= 1001 && c < 2001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 1001;
            }
            else if (c >= 2001 && c < 3001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 2001;
            }
            else if (c >= 3001 && c < 4001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 3001;
            }
            return WeaponIconSprite(h, idx);
        }

        // 무기
        public Sprite WeaponIconSprite(CommonData.HERO h, int idx)
        {
            Sprite ret = null;
            Sprite[] arrSp = null;
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    arrSp = WarriorWeaponIcon;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = ArcherWeaponIcon;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = WizardWeaponIcon;
                    break;
            }
            if (arrSp != null && idx >= 0 && idx < arrSp.Length)
            {
                ret = arrSp[idx];
            }
            return ret;
        }

        /// <summary>
        /// Routes an armor code by its block: the odd blocks at 1001, 3001 and 5001 are heads, and
        /// the even blocks at 2001, 4001 and 6001 are bodies. For example, 6004 takes the body path
        /// and gives WizardBodyIcon[3]. Codes outside 1001 to 7000 return null.
        /// </summary>
        public Sprite CostumeIconSprite(CommonData.ARMOR_CODE code)
        {
            Sprite ret = null;
            int c = (int)code;
            if ((c >= 1001 && c < 2001) || (c >= 3001 && c < 4001) || (c >= 5001 && c < 6001))
            {
                ret = HeadIconSprite(code);
            }
            else if ((c >= 2001 && c < 3001) || (c >= 4001 && c < 5001) || (c >= 6001 && c < 7001))
            {
                ret = BodyIconSprite(code);
            }
            return ret;
        }


        // 머리
        public Sprite HeadIconSprite(CommonData.ARMOR_CODE code)
        {
            int idx = -1;
            CommonData.HERO h = CommonData.HERO.NONE;
            int c = (int)code;
            // Same head blocks as HeadSprite, resolved against the head icon arrays.
            if (c >= 1001 && c < 2001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 1001;
            }
            else if (c >= 3001 && c < 4001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 3001;
            }
            else if (c >= 5001 && c < 6001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 5001;
            }
            return HeadIconSprite(h, idx);
        }

        // 머리
        public Sprite HeadIconSprite(CommonData.HERO h, int idx)
        {
            Sprite ret = null;
            Sprite[] arrSp = null;
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    arrSp = WarriorHeadIcon;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = ArcherHeadIcon;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = WizardHeadIcon;
                    break;
            }
            if (arrSp != null && idx >= 0 && idx < arrSp.Length)
            {
                ret = arrSp[idx];
            }
            return ret;
        }

        // 몸
        public Sprite BodyIconSprite(CommonData.ARMOR_CODE code)
        {
            int idx = -1;
            CommonData.HERO h = CommonData.HERO.NONE;
            int c = (int)code;
            // Same body blocks as BodySprite(code), but it returns a single icon sprite rather
            // than loading parts.
            if (c >= 2001 && c < 3001)
            {
                h = CommonData.HERO.KNIGHT;
                idx = c - 2001;
            }
            else if (c >= 4001 && c < 5001)
            {
                h = CommonData.HERO.ARCHER;
                idx = c - 4001;
            }
            else if (c >= 6001 && c < 7001)
            {
                h = CommonData.HERO.WIZARD;
                idx = c - 6001;
            }
            return BodyIconSprite(h, idx);
        }

        // 몸
        public Sprite BodyIconSprite(CommonData.HERO h, int idx)
        {
            Sprite ret = null;
            Sprite[] arrSp = null;
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    arrSp = WarriorBodyIcon;
                    break;
                case CommonData.HERO.ARCHER:
                    arrSp = ArcherBodyIcon;
                    break;
                case CommonData.HERO.WIZARD:
                    arrSp = WizardBodyIcon;
                    break;
            }
            // A missing array or an index outside it gives null.
            if (arrSp != null && idx >= 0 && idx < arrSp.Length)
            {
                ret = arrSp[idx];
            }
            return ret;
        }


        // 소환수 아이콘
        public Sprite PetIconSprite(CommonData.PET_CODE code)
        {
            Sprite ret = null;
            // Code 0 returns null without any lookup.
            if ((int)code != 0)
            {
                Sprite[] arrSp = null;
                int petIdx = -1;
                int c = (int)code;
                // Checks run from the highest threshold down, so a code lands in the first block
                // whose start it reaches. For example, 305 fails 601, 501 and 401, matches 301 and
                // gives PetIcon3[4]. Codes above 700 still count as special pets at index code -
                // 601, and codes from 1 to 100 match nothing and return null.
                if (c >= 601)
                {
                    petIdx = c - 601;
                    arrSp = PetSpecialIcon;
                }
                else if (c >= 501)
                {
                    petIdx = c - 501;
                    arrSp = PetIcon5;
                }
                else if (c >= 401)
                {
                    petIdx = c - 401;
                    arrSp = PetIcon4;
                }
                else if (c >= 301)
                {
                    petIdx = c - 301;
                    arrSp = PetIcon3;
                }
                else if (c >= 201)
                {
                    petIdx = c - 201;
                    arrSp = PetIcon2;
                }
                else if (c >= 101)
                {
                    petIdx = c - 101;
                    arrSp = PetIcon1;
                }

                if (arrSp != null && petIdx >= 0 && petIdx < arrSp.Length)
                {
                    ret = arrSp[petIdx];
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns a new instance of the pet prefab on every call, with no parent, so it starts at
        /// the scene root and the caller owns it. It uses the same code mapping as PetIconSprite
        /// and returns null for code 0 or an unmatched code.
        /// </summary>
        public GameObject PetObject(CommonData.PET_CODE code)
        {
            GameObject ret = null;
            if ((int)code != 0)
            {
                GameObject[] arrGo = null;
                int petIdx = -1;
                int c = (int)code;
                if (c >= 601)
                {
                    petIdx = c - 601;
                    arrGo = PetSpecialBase;
                }
                else if (c >= 501)
                {
                    petIdx = c - 501;
                    arrGo = PetBases5;
                }
                else if (c >= 401)
                {
                    petIdx = c - 401;
                    arrGo = PetBases4;
                }
                else if (c >= 301)
                {
                    petIdx = c - 301;
                    arrGo = PetBases3;
                }
                else if (c >= 201)
                {
                    petIdx = c - 201;
                    arrGo = PetBases2;
                }
                else if (c >= 101)
                {
                    petIdx = c - 101;
                    arrGo = PetBases1;
                }

                if (arrGo != null && petIdx >= 0 && petIdx < arrGo.Length)
                {
                    // Instantiate clones the prefab; the stored array entry itself is never
                    // returned.
                    ret = Instantiate(arrGo[petIdx]);
                }
            }
            return ret;
        }


        //  스테이지 증표 이미지
        public Sprite TokenIconSprite(CommonData.PROPERTY_CODE code)
        {
            Sprite ret = null;
            // Maps the five token currencies to TokenSprite slots 0 to 4; any other property code
            // returns null. There is no bounds check, so TokenSprite needs at least five entries.
            switch (code)
            {
                case Common.CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                    ret = TokenSprite[0];
                    break;
                case Common.CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                    ret = TokenSprite[1];
                    break;
                case Common.CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                    ret = TokenSprite[2];
                    break;
                case Common.CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                    ret = TokenSprite[3];
                    break;
                case Common.CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                    ret = TokenSprite[4];
                    break;
            }
            return ret;
        }

        //  스테이지 증표 이미지
        public Sprite TokenIconSprite(CommonData.STAGE_TYPE st)
        {
            // The stage enum's numeric value is used directly as the TokenSprite index, so the
            // stage order must match the token order.
            return TokenIconSprite((int)st);
        }

        //  스테이지 증표 이미지
        public Sprite TokenIconSprite(int stage)
        {
            Sprite ret = null;
            // Out-of-range stage numbers, including negatives, return null.
            if (stage >= 0 && stage < TokenSprite.Length)
            {
                ret = TokenSprite[stage];
            }
            return ret;
        }

        //  스테이지 증표 상점 배경 이미지
        public Sprite TokenBackSprite(CommonData.PROPERTY_CODE code)
        {
            // Uses the same five-way mapping as TokenIconSprite, read from the store background
            // array.
            Sprite ret = null;
            switch (code)
            {
                case Common.CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                    ret = TokenStoreBackSprite[0];
                    break;
                case Common.CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                    ret = TokenStoreBackSprite[1];
                    break;
                case Common.CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                    ret = TokenStoreBackSprite[2];
                    break;
                case Common.CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                    ret = TokenStoreBackSprite[3];
                    break;
                case Common.CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                    ret = TokenStoreBackSprite[4];
                    break;
            }
            return ret;
        }

        public Sprite UKStoreTab(bool isAct)
        {
            Sprite ret = null;
            if (isAct)
            {
                // The length checks make a short array return null for the missing state instead
                // of throwing.
                if (UKStoreTabSprite.Length >= 2)
                {
                    ret = UKStoreTabSprite[1];
                }
            }
            else
            {
                if (UKStoreTabSprite.Length >= 1)
                {
                    ret = UKStoreTabSprite[0];
                }
            }
            return ret;
        }

        /// <summary>
        /// Picks a banner by bracket. For example, level 35 fails lv &lt; 20 and passes lv &lt; 50,
        /// giving index 1. Level 100 falls through to index 3, and zero or negative levels get
        /// index 0.
        /// </summary>
        public Sprite LevelBanner(int lv)
        {
            Sprite ret = null;
            if (lv < 20)
            {
                ret = LevelBannerSprite[0];
            }
            else if (lv < 50)
            {
                ret = LevelBannerSprite[1];
            }
            else if (lv < 100)
            {
                ret = LevelBannerSprite[2];
            }
            else
            {
                ret = LevelBannerSprite[3];
            }
            return ret;
        }

        /// <summary>
        /// Gold, diamond, weapon and enchant stone read PropertySprite. The five tokens reuse
        /// TokenSprite entries and the gold-hit item reuses letter icon 16, so editing those arrays
        /// changes these icons too. Any other code returns null.
        /// </summary>
        public Sprite PropertyIcon(CommonData.PROPERTY_CODE p)
        {
            Sprite ret = null;
            switch (p)
            {
                case CommonData.PROPERTY_CODE.GOLD:
                    ret = PropertySprite[0];
                    break;
                case CommonData.PROPERTY_CODE.DIAMOND:
                    ret = PropertySprite[1];
                    break;
                case CommonData.PROPERTY_CODE.WEAPON:
                    ret = PropertySprite[2];
                    break;
                case CommonData.PROPERTY_CODE.ENCHANT_STONE:
                    ret = PropertySprite[3];
                    break;
                case CommonData.PROPERTY_CODE.LEAF_OF_LIFE:
                    ret = TokenSprite[0];
                    break;
                case CommonData.PROPERTY_CODE.SAND_OF_GOLD:
                    ret = TokenSprite[1];
                    break;
                case CommonData.PROPERTY_CODE.TEARS_OF_FOREST:
                    ret = TokenSprite[2];
                    break;
                case CommonData.PROPERTY_CODE.BONE_OF_DEATH:
                    ret = TokenSprite[3];
                    break;
                case CommonData.PROPERTY_CODE.ESSENCE_OF_FIRE:
                    ret = TokenSprite[4];
                    break;
                case CommonData.PROPERTY_CODE.GOLD_HIT_ITEM:
                    ret = LetterIconSprite[16];
                    break;
            }
            return ret;
        }

        public Sprite SkillIcon(CommonData.SKILL_TYPE skill)
        {
            Sprite ret = null;
            switch (skill)
            {
                case CommonData.SKILL_TYPE.STRONG_ATTACK:
                    ret = SkillIconSprite[0];
                    break;
                case CommonData.SKILL_TYPE.PROVOKE:
                    ret = SkillIconSprite[1];
                    break;
                case CommonData.SKILL_TYPE.CRITICAL_UP:
                    ret = SkillIconSprite[2];
                    break;
                case CommonData.SKILL_TYPE.HEAD_SHOT:
                    ret = SkillIconSprite[3];
                    break;
                case CommonData.SKILL_TYPE.AIMING_ATTACK:
                    ret = SkillIconSprite[4];
                    break;
                case CommonData.SKILL_TYPE.ATTACK_SPEED_UP:
                    ret = SkillIconSprite[5];
                    break;
                case CommonData.SKILL_TYPE.METEOR:
                    ret = SkillIconSprite[6];
                    break;
                case CommonData.SKILL_TYPE.CURE_DEBUFF:
                    ret = SkillIconSprite[7];
                    break;
                case CommonData.SKILL_TYPE.ATTACK_POWER_UP:
                    ret = SkillIconSprite[8];
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Swaps an image to its active or inactive tab sprite and resizes it to the sprite's
        /// native pixel size. A null image or a missing sprite leaves the image untouched.
        /// </summary>
        public void SetTab(Image img, bool isAct)
        {
            if (img != null)
            {
                Sprite sp = NormalTab(isAct);
                if (sp != null)
                {
                    img.sprite = sp;
                    img.SetNativeSize();
                }
            }
        }

        /// <summary>
        /// Index 1 is the active tab and index 0 the inactive one; there is no bounds check.
        /// </summary>
        public Sprite NormalTab(bool isAct)
        {
            Sprite ret = null;
            if (isAct)
            {
                ret = TabSprite[1];
            }
            else
            {
                ret = TabSprite[0];
            }
            return ret;
        }


        /// <summary>
        /// Each listed package maps to a fixed slot. Any code without a case, including non-package
        /// products, falls back to slot 0, the same icon as SPECIAL_PACK1.
        /// </summary>
        public Sprite PackageIcon(CommonIAP.IAP_CODE ic)
        {
            Sprite ret = null;
            switch (ic)
            {
                case CommonIAP.IAP_CODE.SPECIAL_PACK1:
                    ret = PackageIconSprite[0];
                    break;
                case CommonIAP.IAP_CODE.SPECIAL_PACK2:
                    ret = PackageIconSprite[2];
                    break;
                case CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
                    ret = PackageIconSprite[3];
                    break;
                case CommonIAP.IAP_CODE.CHARACTER_ARCHER:
                    ret = PackageIconSprite[4];
                    break;
                case CommonIAP.IAP_CODE.CHARACTER_WIZARD:
                    ret = PackageIconSprite[5];
                    break;
                case CommonIAP.IAP_CODE.ENCHANT_PACK1:
                    ret = PackageIconSprite[6];
                    break;
                case CommonIAP.IAP_CODE.ENCHANT_PACK2:
                    ret = PackageIconSprite[7];
                    break;
                case CommonIAP.IAP_CODE.ENCHANT_PACK3:
                    ret = PackageIconSprite[8];
                    break;
                default:
                    ret = PackageIconSprite[0];
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only the five diamond products have icons; every other code returns null.
        /// </summary>
        public Sprite StorePropertyIcon(CommonIAP.IAP_CODE ic)
        {
            Sprite ret = null;
            switch (ic)
            {
                case CommonIAP.IAP_CODE.DIAMOND_1:
                    ret = StorePropertySprite[0];
                    break;
                case CommonIAP.IAP_CODE.DIAMOND_2:
                    ret = StorePropertySprite[1];
                    break;
                case CommonIAP.IAP_CODE.DIAMOND_3:
                    ret = StorePropertySprite[2];
                    break;
                case CommonIAP.IAP_CODE.DIAMOND_4:
                    ret = StorePropertySprite[3];
                    break;
                case CommonIAP.IAP_CODE.DIAMOND_5:
                    ret = StorePropertySprite[4];
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Each letter type maps to one fixed slot. The two special packs are placed in reverse
        /// order, PACK_SPECIAL1 at 6 and PACK_SPECIAL2 at 5, so the inspector order must follow
        /// this table rather than the enum order. Unlisted types return null.
        /// </summary>
        public Sprite LetterIcon(CommonData.LETTER_TYPE letterType)
        {
            Sprite ret = null;
            switch (letterType)
            {
                case CommonData.LETTER_TYPE.EVENT:
                    ret = LetterIconSprite[0];
                    break;
                case CommonData.LETTER_TYPE.GIFT:
                    ret = LetterIconSprite[1];
                    break;
                case CommonData.LETTER_TYPE.PACK_KNIGHT1:
                    ret = LetterIconSprite[2];
                    break;
                case CommonData.LETTER_TYPE.PACK_ARCHER1:
                    ret = LetterIconSprite[3];
                    break;
                case CommonData.LETTER_TYPE.PACK_WIZARD1:
                    ret = LetterIconSprite[4];
                    break;
                case CommonData.LETTER_TYPE.PACK_SPECIAL1:
                    ret = LetterIconSprite[6];
                    break;
                case CommonData.LETTER_TYPE.PACK_SPECIAL2:
                    ret = LetterIconSprite[5];
                    break;
                case CommonData.LETTER_TYPE.PACK_ENCHANT1:
                    ret = LetterIconSprite[7];
                    break;
                case CommonData.LETTER_TYPE.PACK_ENCHANT2:
                    ret = LetterIconSprite[8];
                    break;
                case CommonData.LETTER_TYPE.PACK_ENCHANT3:
                    ret = LetterIconSprite[9];
                    break;
                case CommonData.LETTER_TYPE.GOLD:
                    ret = LetterIconSprite[10];
                    break;
                case CommonData.LETTER_TYPE.DIAMOND:
                    ret = LetterIconSprite[11];
                    break;
                case CommonData.LETTER_TYPE.WEAPON_COIN:
                    ret = LetterIconSprite[12];
                    break;
                case CommonData.LETTER_TYPE.ENCHANT_STONE:
                    ret = LetterIconSprite[13];
                    break;
                case CommonData.LETTER_TYPE.KEY:
                    ret = LetterIconSprite[14];
                    break;
                case CommonData.LETTER_TYPE.SPEED_ITEM:
                    ret = LetterIconSprite[15];
                    break;
                case CommonData.LETTER_TYPE.GOLD_HIT_ITEM:
                    ret = LetterIconSprite[16];
                    break;
                case CommonData.LETTER_TYPE.AUTO_ITEM:
                    ret = LetterIconSprite[17];
                    break;
                case CommonData.LETTER_TYPE.CRITICAL_ITEM:
                    ret = LetterIconSprite[18];
                    break;
                case CommonData.LETTER_TYPE.POWER_ITEM:
                    ret = LetterIconSprite[19];
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns index 1 only when running as the iPhone player; every other platform, including
        /// the editor, gets index 0.
        /// </summary>
        public Sprite AchievementIcon
        {
            get
            {
                Sprite ret = AchievementsSprite[0];
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        ret = AchievementsSprite[1];
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Same platform rule as AchievementIcon: index 1 on the iPhone player and index 0
        /// elsewhere.
        /// </summary>
        public Sprite CloudSaveIcon
        {
            get
            {
                Sprite ret = CloudSaveSprite[0];
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        ret = CloudSaveSprite[1];
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Same platform rule as AchievementIcon, read from RankSprite.
        /// </summary>
        public Sprite RankIcon
        {
            get
            {
                Sprite ret = RankSprite[0];
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        ret = RankSprite[1];
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Checked gives index 1 and unchecked gives index 0.
        /// </summary>
        public Sprite RadioIcon(bool isChecked)
        {
            Sprite ret = null;
            if (isChecked)
            {
                ret = RadioSprite[1];
            }
            else
            {
                ret = RadioSprite[0];
            }
            return ret;
        }

        /// <summary>
        /// Out-of-range indices, including negatives, return null instead of throwing.
        /// </summary>
        public Sprite TimeNumber(int idx)
        {
            Sprite ret = null;
            if (idx >= 0 && idx < TimeNumSprite.Length)
            {
                ret = TimeNumSprite[idx];
            }
            return ret;
        }
    }
}
