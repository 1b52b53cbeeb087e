/*
 * Loads one JSON text asset from Resources, chosen by PlayData.Instance.Lang, into a single
 * LanguageData object, and then answers every text request by indexing into that object's string
 * arrays. Callers go through the lazily created Instance and must call Init before any lookup.
 * Every getter reads langData on each call, and only ProductName and ProductContent check it for
 * null. The enum-keyed methods turn a game enum into a fixed array position through a switch,
 * while the numbered properties map their suffix straight to the same array index. These positions
 * are a contract with the language files, so each file must keep the same order and length in
 * every array.
 */
using UnityEngine;
using SelvaTec.Save;
using SelvaTec.Common;

namespace SelvaTec.Lang
{
    /// <summary>
    /// A plain class rather than a component, so it has no scene lifetime. The one shared object
    /// lives in the static field below for the rest of the run. Its only state is the single parsed
    /// langData, which every public member reads directly on each call.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Backing field for Instance. It stays null until Instance is first read and is never
        /// cleared afterwards, so Init can be called on the same object again to switch languages.
        /// </summary>
        private static Language _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object on every later access.
        /// Creating it loads no text. A caller that reads a string through Instance before Init has
        /// run gets a NullReferenceException from langData, except in the two IAP product methods,
        /// which check for null.
        /// </summary>
        public static Language Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new Language();
                }

                return _instance;
            }

        }

        /// <summary>
        /// Parsed contents of the chosen language file. It is null from construction until Init
        /// runs, and each Init call replaces it wholesale. Later lookups therefore show the newly
        /// loaded language at once, while strings already handed out keep their old text.
        /// </summary>
        private LanguageData langData;

        /// <summary>
        /// Builds a Resources path of the form folder/file, loads the asset as text and parses it.
        /// PlayData.Instance must already hold the player's Lang value, because that value alone
        /// decides which file is loaded. Call Init again after the language setting changes to
        /// reload every group of strings.
        /// </summary>
        public void Init()
        {
            string path = string.Format("{0}/{1}",
                                        "Language",
                                        "Lang_Korean");

            // Three-way choice: KOREAN loads Lang_Korean, JAPAN loads Lang_Japan, and every other
            // LANGUAGE value falls to the default and loads Lang_English. The default branch
            // always assigns, so the path passed to Resources.Load is always one of these three.
            switch(PlayData.Instance.Lang)
            {
                case CommonData.LANGUAGE.KOREAN:
                    path = string.Format("{0}/{1}",
                                        "Language",
                                        "Lang_Korean");
                    break;

                case CommonData.LANGUAGE.JAPAN:
                    // For example, a player whose Lang is JAPAN gets the path Language/Lang_Japan.
                    // Resources.Load resolves that path inside a Resources folder, with the file
                    // extension left off.
                    path = string.Format("{0}/{1}",
                                        "Language",
                                        "Lang_Japan");
                    break;

                default:
                    path = string.Format("{0}/{1}",
                                        "Language",
                                        "Lang_English");
                    break;
            }

            // Resources.Load returns null when no text asset exists at the path, and reading .text
            // on null then throws. Each of the three files must therefore be present under a
            // Resources/Language folder in the build.
            TextAsset loaderAsset = Resources.Load<TextAsset>(path);
            // JsonUtility fills LanguageData by matching JSON keys to its field names. The arrays
            // read below (Quest, Achievements, IAPProduct, Token, Classes, Stage, Monster,
            // StoreItem, AndroidPrice, IOSPrice, Skills, EquipmentOption, UIText, Message) must
            // use exactly those key names in every language file. A fresh object is built each
            // time, so nothing from a previously loaded language carries over.
            langData = JsonUtility.FromJson<LanguageData>(loaderAsset.text);
        }

        /// <summary>
        /// Quest stores each quest's title at an even index and its content at the next odd index,
        /// as QuestContent shows. The array is laid out in three blocks of ten, 0-9, 10-19 and
        /// 20-29, and each quest type is tied to one block. A QUEST_TYPE value with no case here
        /// returns an empty string rather than throwing.
        /// </summary>
        public string QuestTitle(QuestData.QUEST_TYPE q)
        {
            string strText = string.Empty;

            // Examples: MONSTER_KILL reads Quest[0] whatever quest set is active, because this
            // method takes no set. HIT_METEOR reads Quest[18]. BOSS_BATTLE reads Quest[28], the
            // highest title index, so Quest needs at least 29 entries for titles and 30 once
            // contents are included.
            switch(q)
            {
                case QuestData.QUEST_TYPE.MONSTER_KILL:
                    strText = langData.Quest[0];
                    break;

                case QuestData.QUEST_TYPE.BOSS_KILL:
                    strText = langData.Quest[2];
                    break;

                case QuestData.QUEST_TYPE.FEVER_SKILL:
                    strText = langData.Quest[12];
                    break;

                case QuestData.QUEST_TYPE.AMING_SKILL:
                    strText = langData.Quest[22];
                    break;

                case QuestData.QUEST_TYPE.GOLD_RICH:
                    strText = langData.Quest[4];
                    break;

                case QuestData.QUEST_TYPE.ATTACK_AGAIN:
                    strText = langData.Quest[14];
                    break;

                case QuestData.QUEST_TYPE.COME_ON:
                    strText = langData.Quest[24];
                    break;

                case QuestData.QUEST_TYPE.SHINING:
                    strText = langData.Quest[6];
                    break;

                case QuestData.QUEST_TYPE.ONE_SHOT:
                    strText = langData.Quest[16];
                    break;

                case QuestData.QUEST_TYPE.FRAME_RAIN:
                    strText = langData.Quest[26];
                    break;

                case QuestData.QUEST_TYPE.FAR_AWAY:
                    strText = langData.Quest[8];
                    break;

                case QuestData.QUEST_TYPE.HIT_METEOR:
                    strText = langData.Quest[18];
                    break;

                case QuestData.QUEST_TYPE.BOSS_BATTLE:
                    strText = langData.Quest[28];
                    break;
            }

            return strText;
        }

        /// <summary>
        /// Returns the description that pairs with QuestTitle's entry. For every type except
        /// MONSTER_KILL the index is the title index plus one: GOLD_RICH, for example, has its
        /// title at Quest[4] and its content at Quest[5]. QuestSet is consulted only for
        /// MONSTER_KILL, and all other types ignore it.
        /// </summary>
        public string QuestContent(QuestData.QUEST_TYPE q, QuestData.QUEST_SET QuestSet)
        {
            string strText = string.Empty;

            switch (q)
            {
                case QuestData.QUEST_TYPE.MONSTER_KILL:
                    // MONSTER_KILL content comes from the first odd slot of a different block for
                    // each set. SET1 reads Quest[21], SET2 reads Quest[11] and SET3 reads
                    // Quest[1], so the sets run from the last block to the first. Any QUEST_SET
                    // value outside these three leaves the empty string.
                    switch(QuestSet)
                    {
                        case QuestData.QUEST_SET.SET1:
                            strText = langData.Quest[21];
                            break;

                        case QuestData.QUEST_SET.SET2:
                            strText = langData.Quest[11];
                            break;

                        case QuestData.QUEST_SET.SET3:
                            strText = langData.Quest[1];
                            break;
                    }
                    break;

                case QuestData.QUEST_TYPE.BOSS_KILL:
                    // BOSS_KILL content at Quest[3] sits directly after its title at Quest[2].
                    // Editing one of the pair in a language file without the other puts the title
                    // and description out of step.
                    strText = langData.Quest[3];
                    break;

                case QuestData.QUEST_TYPE.FEVER_SKILL:
                    strText = langData.Quest[13];
                    break;

                case QuestData.QUEST_TYPE.AMING_SKILL:
                    strText = langData.Quest[23];
                    break;

                case QuestData.QUEST_TYPE.GOLD_RICH:
                    strText = langData.Quest[5];
                    break;

                case QuestData.QUEST_TYPE.ATTACK_AGAIN:
                    strText = langData.Quest[15];
                    break;

                case QuestData.QUEST_TYPE.COME_ON:
                    strText = langData.Quest[25];
                    break;

                case QuestData.QUEST_TYPE.SHINING:
                    strText = langData.Quest[7];
                    break;

                case QuestData.QUEST_TYPE.ONE_SHOT:
                    strText = langData.Quest[17];
                    break;

                case QuestData.QUEST_TYPE.FRAME_RAIN:
                    strText = langData.Quest[27];
                    break;

                case QuestData.QUEST_TYPE.FAR_AWAY:
                    strText = langData.Quest[9];
                    break;

                case QuestData.QUEST_TYPE.HIT_METEOR:
                    strText = langData.Quest[19];
                    break;

                case QuestData.QUEST_TYPE.BOSS_BATTLE:
                    strText = langData.Quest[29];
                    break;
            }

            return strText;
        }

        /// <summary>
        /// Achievements is stored as title/content pairs: GOLD 0/1, ENCHANT 2/3, MONSTER_KILL 4/5,
        /// BOSS_KILL 6/7, LEVEL 8/9. The order of the cases does not follow the array order, so
        /// check the index, not the position of the case, when adding a type. Unmatched values
        /// return an empty string.
        /// </summary>
        public string AchievementTitle(AchievementsData.ACHIEVEMENT_TYPE at)
        {
            string strText = string.Empty;

            switch(at)
            {
                case AchievementsData.ACHIEVEMENT_TYPE.GOLD:
                    strText = langData.Achievements[0];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.BOSS_KILL:
                    strText = langData.Achievements[6];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.MONSTER_KILL:
                    strText = langData.Achievements[4];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.ENCHANT:
                    strText = langData.Achievements[2];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.LEVEL:
                    strText = langData.Achievements[8];
                    break;
            }

            return strText;
        }

        /// <summary>
        /// Returns the odd-index partner of AchievementTitle's entry, which is always the title
        /// index plus one. LEVEL, for example, reads Achievements[9], so the array needs ten
        /// entries.
        /// </summary>
        public string AchievementContent(AchievementsData.ACHIEVEMENT_TYPE at)
        {
            string strText = string.Empty;

            switch (at)
            {
                case AchievementsData.ACHIEVEMENT_TYPE.GOLD:
                    strText = langData.Achievements[1];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.BOSS_KILL:
                    strText = langData.Achievements[7];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.MONSTER_KILL:
                    strText = langData.Achievements[5];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.ENCHANT:
                    strText = langData.Achievements[3];
                    break;

                case AchievementsData.ACHIEVEMENT_TYPE.LEVEL:
                    strText = langData.Achievements[9];
                    break;
            }

            return strText;
        }

        /// <summary>
        /// IAPProduct holds name/description pairs in the order of the cases below. The k-th code
        /// here, counting from zero, has its name at 2k and its description at 2k+1.
        /// CHARACTER_KNIGHT is the eighth case, so k = 7 and its name is IAPProduct[14]. Thirteen
        /// codes need 26 entries.
        /// </summary>
        public string ProductName(IAP.CommonIAP.IAP_CODE code)
        {
            string strReturn = string.Empty;

            // Unlike the other lookups, these two product methods check for a missing langData or
            // IAPProduct and return an empty string instead of throwing, so they give a result
            // even before Init has run.
            if(langData != null && langData.IAPProduct != null)
            {
                switch (code)
                {
                    case IAP.CommonIAP.IAP_CODE.DIAMOND_1:
                        strReturn = langData.IAPProduct[0];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_2:
                        strReturn = langData.IAPProduct[2];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_3:
                        strReturn = langData.IAPProduct[4];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_4:
                        strReturn = langData.IAPProduct[6];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_5:
                        strReturn = langData.IAPProduct[8];
                        break;

                    case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK1:
                        strReturn = langData.IAPProduct[10];
                        break;

                    case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK2:
                        strReturn = langData.IAPProduct[12];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
                        strReturn = langData.IAPProduct[14];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_ARCHER:
                        strReturn = langData.IAPProduct[16];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_WIZARD:
                        strReturn = langData.IAPProduct[18];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK1:
                        strReturn = langData.IAPProduct[20];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK2:
                        strReturn = langData.IAPProduct[22];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK3:
                        strReturn = langData.IAPProduct[24];
                        break;

                    // Any IAP_CODE without a case yields an empty name rather than an index error.
                    default:
                        strReturn = string.Empty;
                        break;
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Uses the same layout as ProductName, one slot higher: each description sits right after
        /// its product's name. ENCHANT_PACK3, for example, reads IAPProduct[25], the last slot the
        /// file must supply.
        /// </summary>
        public string ProductContent(IAP.CommonIAP.IAP_CODE code)
        {
            string strReturn = string.Empty;

            if (langData != null && langData.IAPProduct != null)
            {
                switch (code)
                {
                    case IAP.CommonIAP.IAP_CODE.DIAMOND_1:
                        strReturn = langData.IAPProduct[1];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_2:
                        strReturn = langData.IAPProduct[3];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_3:
                        strReturn = langData.IAPProduct[5];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_4:
                        strReturn = langData.IAPProduct[7];
                        break;

                    case IAP.CommonIAP.IAP_CODE.DIAMOND_5:
                        strReturn = langData.IAPProduct[9];
                        break;

                    case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK1:
                        strReturn = langData.IAPProduct[11];
                        break;

                    case IAP.CommonIAP.IAP_CODE.SPECIAL_PACK2:
                        strReturn = langData.IAPProduct[13];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_KNIGHT:
                        strReturn = langData.IAPProduct[15];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_ARCHER:
                        strReturn = langData.IAPProduct[17];
                        break;

                    case IAP.CommonIAP.IAP_CODE.CHARACTER_WIZARD:
                        strReturn = langData.IAPProduct[19];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK1:
                        strReturn = langData.IAPProduct[21];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK2:
                        strReturn = langData.IAPProduct[23];
                        break;

                    case IAP.CommonIAP.IAP_CODE.ENCHANT_PACK3:
                        strReturn = langData.IAPProduct[25];
                        break;

                    default:
                        strReturn = string.Empty;
                        break;
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Token is indexed by stage in the order FOREST_OF_WARRIOR 0 to HELLFIRE_HILL 4. ROOST has
        /// no case here, so it and any other unmatched stage return an empty string. Stage differs:
        /// there ROOST takes slot 0 and the same five stages each move up by one.
        /// </summary>
        public string Token(CommonData.STAGE_TYPE st)
        {
            string strReturn = string.Empty;

            switch(st)
            {
                case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                    strReturn = langData.Token[0];
                    break;

                case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                    strReturn = langData.Token[1];
                    break;

                case CommonData.STAGE_TYPE.FANTASY_FOREST:
                    strReturn = langData.Token[2];
                    break;

                case CommonData.STAGE_TYPE.GRAVE_TOMB:
                    strReturn = langData.Token[3];
                    break;

                case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                    strReturn = langData.Token[4];
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Classes holds one name per hero: KNIGHT 0, ARCHER 1, WIZARD 2. Any other HERO value
        /// returns an empty string.
        /// </summary>
        public string Hero(CommonData.HERO h)
        {
            string strReturn = string.Empty;

            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    strReturn = langData.Classes[0];
                    break;

                case CommonData.HERO.ARCHER:
                    strReturn = langData.Classes[1];
                    break;

                case CommonData.HERO.WIZARD:
                    strReturn = langData.Classes[2];
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Stage puts ROOST first, so each of the other five stages reads one slot higher than in
        /// Token. GRAVE_TOMB, for example, is Token[3] but Stage[4]. Stage therefore needs six
        /// entries.
        /// </summary>
        public string Stage(CommonData.STAGE_TYPE st)
        {
            string strReturn = string.Empty;

            switch(st)
            {
                case CommonData.STAGE_TYPE.FOREST_OF_WARRIOR:
                    strReturn = langData.Stage[1];
                    break;

                case CommonData.STAGE_TYPE.ENDLESS_DESERT:
                    strReturn = langData.Stage[2];
                    break;

                case CommonData.STAGE_TYPE.FANTASY_FOREST:
                    strReturn = langData.Stage[3];
                    break;

                case CommonData.STAGE_TYPE.GRAVE_TOMB:
                    strReturn = langData.Stage[4];
                    break;

                case CommonData.STAGE_TYPE.HELLFIRE_HILL:
                    strReturn = langData.Stage[5];
                    break;

                case CommonData.STAGE_TYPE.ROOST:
                    // ROOST is the last case in the switch but slot 0 in the array, which is why
                    // every stage above it reads an index one higher than its Token index.
                    strReturn = langData.Stage[0];
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Monster holds five names, from GOBLIN_BOSS at 0 to DRAGON_BOSS at 4. Any MONSTER value
        /// outside these five cases returns an empty string, so this method gives no name for any
        /// other monster.
        /// </summary>
        public string Monster(CommonData.MONSTER m)
        {
            string strReturn = string.Empty;

            switch (m)
            {
                case CommonData.MONSTER.GOBLIN_BOSS:
                    strReturn = langData.Monster[0];
                    break;

                case CommonData.MONSTER.DESERT_SNAKE_BOSS:
                    strReturn = langData.Monster[1];
                    break;

                case CommonData.MONSTER.FREAK_BEE_BOSS:
                    strReturn = langData.Monster[2];
                    break;

                case CommonData.MONSTER.MUMMY_BOSS:
                    strReturn = langData.Monster[3];
                    break;

                case CommonData.MONSTER.DRAGON_BOSS:
                    strReturn = langData.Monster[4];
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Maps each store item to a StoreItem slot, with -1 meaning no slot. The first eight slots
        /// are name/description pairs for four items: GOLD_HIT 0/1, AUTO_PLAY 2/3, CRITICAL 4/5,
        /// POWER 6/7. Slots 8 to 12 are names only, for WEAPON_COIN, ENCHANT_STONE, RANDOM_TOKEN,
        /// GOLD and DIAMOND, so StoreItem needs 13 entries.
        /// </summary>
        public string StoreItemName(CommonData.STORE_ITEM si)
        {
            int storeItemIndex = -1;

            switch(si)
            {
                case CommonData.STORE_ITEM.AUTO_PLAY:
                    storeItemIndex = 2;
                    break;

                case CommonData.STORE_ITEM.POWER:
                    storeItemIndex = 6;
                    break;

                case CommonData.STORE_ITEM.CRITICAL:
                    storeItemIndex = 4;
                    break;

                case CommonData.STORE_ITEM.GOLD_HIT:
                    storeItemIndex = 0;
                    break;

                case CommonData.STORE_ITEM.WEAPON_COIN:
                    storeItemIndex = 8;
                    break;

                case CommonData.STORE_ITEM.ENCHANT_STONE:
                    storeItemIndex = 9;
                    break;

                case CommonData.STORE_ITEM.RANDOM_TOKEN:
                    storeItemIndex = 10;
                    break;

                case CommonData.STORE_ITEM.GOLD:
                    storeItemIndex = 11;
                    break;

                case CommonData.STORE_ITEM.DIAMOND:
                    storeItemIndex = 12;
                    break;
            }

            string strReturn = string.Empty;

            // The -1 check stops an unmatched item from reading StoreItem[-1], which would throw.
            // Such items get an empty name instead.
            if(storeItemIndex != -1)
            {
                strReturn = langData.StoreItem[storeItemIndex];
            }

            return strReturn;
        }

        /// <summary>
        /// Only the four paired items have descriptions, each at its name index plus one; CRITICAL,
        /// for example, reads StoreItem[5]. The five name-only items from slots 8 to 12 have no
        /// case here, so they keep -1 and return an empty string.
        /// </summary>
        public string StoreItemContent(CommonData.STORE_ITEM si)
        {
            int storeItemIndex = -1;

            switch (si)
            {
                case CommonData.STORE_ITEM.AUTO_PLAY:
                    storeItemIndex = 3;
                    break;

                case CommonData.STORE_ITEM.POWER:
                    storeItemIndex = 7;
                    break;

                case CommonData.STORE_ITEM.CRITICAL:
                    storeItemIndex = 5;
                    break;

                case CommonData.STORE_ITEM.GOLD_HIT:
                    storeItemIndex = 1;
                    break;
            }

            string strReturn = string.Empty;

            if (storeItemIndex != -1)
            {
                strReturn = langData.StoreItem[storeItemIndex];
            }

            return strReturn;
        }

        /// <summary>
        /// Converts PRICE_n to array index n - 1, so PRICE_1 is 0 and PRICE_7 is 6, then reads the
        /// price text for the running platform. AndroidPrice and IOSPrice therefore each need seven
        /// entries in every language file. An unmatched code keeps -1 and skips the lookup,
        /// returning an empty string.
        /// </summary>
        public string Price(IAP.CommonIAP.PRICE_CODE p)
        {
            string strReturn = string.Empty;
            int nIndex = -1;
            switch(p)
            {
                case IAP.CommonIAP.PRICE_CODE.PRICE_1:
                    nIndex = 0;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_2:
                    nIndex = 1;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_3:
                    nIndex = 2;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_4:
                    nIndex = 3;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_5:
                    nIndex = 4;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_6:
                    nIndex = 5;
                    break;

                case IAP.CommonIAP.PRICE_CODE.PRICE_7:
                    nIndex = 6;
                    break;
            }

            if (nIndex != -1)
            {
                // Application.platform is read at the time of the call. Only Android and iPhone
                // players are handled. On any other platform, including play mode in the Unity
                // Editor, which reports an editor platform, the result stays the empty string.
                switch (Application.platform)
                {
                    case(RuntimePlatform.Android):
                        // AndroidPrice and IOSPrice are separate arrays read with the same nIndex,
                        // so PRICE_3 means slot 2 in whichever array matches the device.
                        strReturn = langData.AndroidPrice[nIndex];
                        break;

                    case(RuntimePlatform.IPhonePlayer):
                        strReturn = langData.IOSPrice[nIndex];
                        break;
                }
            }

            return strReturn;
        }

        /// <summary>
        /// Each Skill_n returns Skills[n] with no offset, read fresh on every call, so it follows
        /// whichever language Init last loaded. There is no bounds check. A language file whose
        /// Skills array has fewer than 32 entries throws IndexOutOfRangeException only when a
        /// missing property is read, not when the file is loaded.
        /// </summary>
        public string Skill_0 { get { return langData.Skills[0]; } }
        public string Skill_1 { get { return langData.Skills[1]; } }
        public string Skill_2 { get { return langData.Skills[2]; } }
        public string Skill_3 { get { return langData.Skills[3]; } }
        public string Skill_4 { get { return langData.Skills[4]; } }
        public string Skill_5 { get { return langData.Skills[5]; } }
        public string Skill_6 { get { return langData.Skills[6]; } }
        public string Skill_7 { get { return langData.Skills[7]; } }
        public string Skill_8 { get { return langData.Skills[8]; } }
        public string Skill_9 { get { return langData.Skills[9]; } }
        public string Skill_10 { get { return langData.Skills[10]; } }
        public string Skill_11 { get { return langData.Skills[11]; } }
        public string Skill_12 { get { return langData.Skills[12]; } }
        public string Skill_13 { get { return langData.Skills[13]; } }
        public string Skill_14 { get { return langData.Skills[14]; } }
        public string Skill_15 { get { return langData.Skills[15]; } }
        /// <summary>
        /// Each property is tied to its index. Inserting a string in the middle of Skills in a
        /// language file shifts every later Skill_n to different text, so append new strings at the
        /// end of the array.
        /// </summary>
        public string Skill_16 { get { return langData.Skills[16]; } }
        public string Skill_17 { get { return langData.Skills[17]; } }
        public string Skill_18 { get { return langData.Skills[18]; } }
        public string Skill_19 { get { return langData.Skills[19]; } }
        public string Skill_20 { get { return langData.Skills[20]; } }
        public string Skill_21 { get { return langData.Skills[21]; } }
        public string Skill_22 { get { return langData.Skills[22]; } }
        public string Skill_23 { get { return langData.Skills[23]; } }
        public string Skill_24 { get { return langData.Skills[24]; } }
        public string Skill_25 { get { return langData.Skills[25]; } }
        public string Skill_26 { get { return langData.Skills[26]; } }
        public string Skill_27 { get { return langData.Skills[27]; } }
        public string Skill_28 { get { return langData.Skills[28]; } }
        public string Skill_29 { get { return langData.Skills[29]; } }
        public string Skill_30 { get { return langData.Skills[30]; } }
        /// <summary>
        /// Skill_31 is the highest index read, so Skills must hold 32 strings in each of the three
        /// files.
        /// </summary>
        public string Skill_31 { get { return langData.Skills[31]; } }

        /// <summary>
        /// EquipmentOption_n returns EquipmentOption[n] in the same way: the index equals the
        /// suffix, the array is read on each call, and the index is not checked against the array
        /// length.
        /// </summary>
        public string EquipmentOption_0 { get { return langData.EquipmentOption[0]; } }
        public string EquipmentOption_1 { get { return langData.EquipmentOption[1]; } }
        public string EquipmentOption_2 { get { return langData.EquipmentOption[2]; } }
        public string EquipmentOption_3 { get { return langData.EquipmentOption[3]; } }
        public string EquipmentOption_4 { get { return langData.EquipmentOption[4]; } }
        public string EquipmentOption_5 { get { return langData.EquipmentOption[5]; } }
        public string EquipmentOption_6 { get { return langData.EquipmentOption[6]; } }
        public string EquipmentOption_7 { get { return langData.EquipmentOption[7]; } }
        public string EquipmentOption_8 { get { return langData.EquipmentOption[8]; } }
        public string EquipmentOption_9 { get { return langData.EquipmentOption[9]; } }
        public string EquipmentOption_10 { get { return langData.EquipmentOption[10]; } }
        public string EquipmentOption_11 { get { return langData.EquipmentOption[11]; } }
        public string EquipmentOption_12 { get { return langData.EquipmentOption[12]; } }
        public string EquipmentOption_13 { get { return langData.EquipmentOption[13]; } }
        public string EquipmentOption_14 { get { return langData.EquipmentOption[14]; } }
        public string EquipmentOption_15 { get { return langData.EquipmentOption[15]; } }
        /// <summary>
        /// Reordering entries in one language file changes what these properties return for that
        /// language only, so all three files must keep their arrays in the same order.
        /// </summary>
        public string EquipmentOption_16 { get { return langData.EquipmentOption[16]; } }
        public string EquipmentOption_17 { get { return langData.EquipmentOption[17]; } }
        public string EquipmentOption_18 { get { return langData.EquipmentOption[18]; } }
        public string EquipmentOption_19 { get { return langData.EquipmentOption[19]; } }
        public string EquipmentOption_20 { get { return langData.EquipmentOption[20]; } }
        public string EquipmentOption_21 { get { return langData.EquipmentOption[21]; } }
        public string EquipmentOption_22 { get { return langData.EquipmentOption[22]; } }
        public string EquipmentOption_23 { get { return langData.EquipmentOption[23]; } }
        public string EquipmentOption_24 { get { return langData.EquipmentOption[24]; } }
        public string EquipmentOption_25 { get { return langData.EquipmentOption[25]; } }
        public string EquipmentOption_26 { get { return langData.EquipmentOption[26]; } }
        public string EquipmentOption_27 { get { return langData.EquipmentOption[27]; } }
        public string EquipmentOption_28 { get { return langData.EquipmentOption[28]; } }
        public string EquipmentOption_29 { get { return langData.EquipmentOption[29]; } }
        public string EquipmentOption_30 { get { return langData.EquipmentOption[30]; } }
        public string EquipmentOption_31 { get { return langData.EquipmentOption[31]; } }
        public string EquipmentOption_32 { get { return langData.EquipmentOption[32]; } }
        /// <summary>
        /// EquipmentOption_33 is the last property, so the array needs 34 strings.
        /// </summary>
        public string EquipmentOption_33 { get { return langData.EquipmentOption[33]; } }

        /// <summary>
        /// UI_n returns UIText[n], the largest group of fixed-index labels. Like the groups above,
        /// it reads langData on every call. It throws NullReferenceException before Init and
        /// IndexOutOfRangeException when a file's UIText is too short.
        /// </summary>
        public string UI_0 { get { return langData.UIText[0]; } }
        public string UI_1 { get { return langData.UIText[1]; } }
        public string UI_2 { get { return langData.UIText[2]; } }
        public string UI_3 { get { return langData.UIText[3]; } }
        public string UI_4 { get { return langData.UIText[4]; } }
        public string UI_5 { get { return langData.UIText[5]; } }
        public string UI_6 { get { return langData.UIText[6]; } }
        public string UI_7 { get { return langData.UIText[7]; } }
        public string UI_8 { get { return langData.UIText[8]; } }
        public string UI_9 { get { return langData.UIText[9]; } }
        public string UI_10 { get { return langData.UIText[10]; } }
        public string UI_11 { get { return langData.UIText[11]; } }
        public string UI_12 { get { return langData.UIText[12]; } }
        public string UI_13 { get { return langData.UIText[13]; } }
        public string UI_14 { get { return langData.UIText[14]; } }
        public string UI_15 { get { return langData.UIText[15]; } }
        public string UI_16 { get { return langData.UIText[16]; } }
        public string UI_17 { get { return langData.UIText[17]; } }
        public string UI_18 { get { return langData.UIText[18]; } }
        public string UI_19 { get { return langData.UIText[19]; } }
        public string UI_20 { get { return langData.UIText[20]; } }
        public string UI_21 { get { return langData.UIText[21]; } }
        public string UI_22 { get { return langData.UIText[22]; } }
        public string UI_23 { get { return langData.UIText[23]; } }
        public string UI_24 { get { return langData.UIText[24]; } }
        public string UI_25 { get { return langData.UIText[25]; } }
        public string UI_26 { get { return langData.UIText[26]; } }
        public string UI_27 { get { return langData.UIText[27]; } }
        public string UI_28 { get { return langData.UIText[28]; } }
        public string UI_29 { get { return langData.UIText[29]; } }
        public string UI_30 { get { return langData.UIText[30]; } }
        public string UI_31 { get { return langData.UIText[31]; } }
        public string UI_32 { get { return langData.UIText[32]; } }
        public string UI_33 { get { return langData.UIText[33]; } }
        public string UI_34 { get { return langData.UIText[34]; } }
        public string UI_35 { get { return langData.UIText[35]; } }
        public string UI_36 { get { return langData.UIText[36]; } }
        public string UI_37 { get { return langData.UIText[37]; } }
        public string UI_38 { get { return langData.UIText[38]; } }
        public string UI_39 { get { return langData.UIText[39]; } }
        public string UI_40 { get { return langData.UIText[40]; } }
        public string UI_41 { get { return langData.UIText[41]; } }
        public string UI_42 { get { return langData.UIText[42]; } }
        public string UI_43 { get { return langData.UIText[43]; } }
        public string UI_44 { get { return langData.UIText[44]; } }
        public string UI_45 { get { return langData.UIText[45]; } }
        public string UI_46 { get { return langData.UIText[46]; } }
        public string UI_47 { get { return langData.UIText[47]; } }
        public string UI_48 { get { return langData.UIText[48]; } }
        public string UI_49 { get { return langData.UIText[49]; } }
        public string UI_50 { get { return langData.UIText[50]; } }
        public string UI_51 { get { return langData.UIText[51]; } }
        public string UI_52 { get { return langData.UIText[52]; } }
        public string UI_53 { get { return langData.UIText[53]; } }
        public string UI_54 { get { return langData.UIText[54]; } }
        public string UI_55 { get { return langData.UIText[55]; } }
        public string UI_56 { get { return langData.UIText[56]; } }
        public string UI_57 { get { return langData.UIText[57]; } }
        public string UI_58 { get { return langData.UIText[58]; } }
        public string UI_59 { get { return langData.UIText[59]; } }
        public string UI_60 { get { return langData.UIText[60]; } }
        public string UI_61 { get { return langData.UIText[61]; } }
        public string UI_62 { get { return langData.UIText[62]; } }
        public string UI_63 { get { return langData.UIText[63]; } }
        public string UI_64 { get { return langData.UIText[64]; } }
        public string UI_65 { get { return langData.UIText[65]; } }
        public string UI_66 { get { return langData.UIText[66]; } }
        public string UI_67 { get { return langData.UIText[67]; } }
        public string UI_68 { get { return langData.UIText[68]; } }
        public string UI_69 { get { return langData.UIText[69]; } }
        public string UI_70 { get { return langData.UIText[70]; } }
        public string UI_71 { get { return langData.UIText[71]; } }
        public string UI_72 { get { return langData.UIText[72]; } }
        public string UI_73 { get { return langData.UIText[73]; } }
        public string UI_74 { get { return langData.UIText[74]; } }
        public string UI_75 { get { return langData.UIText[75]; } }
        public string UI_76 { get { return langData.UIText[76]; } }
        public string UI_77 { get { return langData.UIText[77]; } }
        public string UI_78 { get { return langData.UIText[78]; } }
        public string UI_79 { get { return langData.UIText[79]; } }
        public string UI_80 { get { return langData.UIText[80]; } }
        /// <summary>
        /// To add a label, append a string to UIText in all three language files and add a UI_
        /// property with the next index. A file that lacks the new string fails only when that
        /// property is read.
        /// </summary>
        public string UI_81 { get { return langData.UIText[81]; } }
        public string UI_82 { get { return langData.UIText[82]; } }
        public string UI_83 { get { return langData.UIText[83]; } }
        public string UI_84 { get { return langData.UIText[84]; } }
        public string UI_85 { get { return langData.UIText[85]; } }
        public string UI_86 { get { return langData.UIText[86]; } }
        public string UI_87 { get { return langData.UIText[87]; } }
        public string UI_88 { get { return langData.UIText[88]; } }
        public string UI_89 { get { return langData.UIText[89]; } }
        public string UI_90 { get { return langData.UIText[90]; } }
        public string UI_91 { get { return langData.UIText[91]; } }
        public string UI_92 { get { return langData.UIText[92]; } }
        public string UI_93 { get { return langData.UIText[93]; } }
        public string UI_94 { get { return langData.UIText[94]; } }
        public string UI_95 { get { return langData.UIText[95]; } }
        public string UI_96 { get { return langData.UIText[96]; } }
        public string UI_97 { get { return langData.UIText[97]; } }
        public string UI_98 { get { return langData.UIText[98]; } }
        public string UI_99 { get { return langData.UIText[99]; } }
        public string UI_100 { get { return langData.UIText[100]; } }
        public string UI_101 { get { return langData.UIText[101]; } }
        public string UI_102 { get { return langData.UIText[102]; } }
        public string UI_103 { get { return langData.UIText[103]; } }
        public string UI_104 { get { return langData.UIText[104]; } }
        public string UI_105 { get { return langData.UIText[105]; } }
        public string UI_106 { get { return langData.UIText[106]; } }
        public string UI_107 { get { return langData.UIText[107]; } }
        public string UI_108 { get { return langData.UIText[108]; } }
        public string UI_109 { get { return langData.UIText[109]; } }
        public string UI_110 { get { return langData.UIText[110]; } }
        public string UI_111 { get { return langData.UIText[111]; } }
        public string UI_112 { get { return langData.UIText[112]; } }
        public string UI_113 { get { return langData.UIText[113]; } }
        public string UI_114 { get { return langData.UIText[114]; } }
        public string UI_115 { get { return langData.UIText[115]; } }
        public string UI_116 { get { return langData.UIText[116]; } }
        public string UI_117 { get { return langData.UIText[117]; } }
        public string UI_118 { get { return langData.UIText[118]; } }
        public string UI_119 { get { return langData.UIText[119]; } }
        public string UI_120 { get { return langData.UIText[120]; } }
        public string UI_121 { get { return langData.UIText[121]; } }
        public string UI_122 { get { return langData.UIText[122]; } }
        public string UI_123 { get { return langData.UIText[123]; } }
        public string UI_124 { get { return langData.UIText[124]; } }
        public string UI_125 { get { return langData.UIText[125]; } }
        public string UI_126 { get { return langData.UIText[126]; } }
        public string UI_127 { get { return langData.UIText[127]; } }
        public string UI_128 { get { return langData.UIText[128]; } }
        public string UI_129 { get { return langData.UIText[129]; } }
        public string UI_130 { get { return langData.UIText[130]; } }
        public string UI_131 { get { return langData.UIText[131]; } }
        public string UI_132 { get { return langData.UIText[132]; } }
        public string UI_133 { get { return langData.UIText[133]; } }
        public string UI_134 { get { return langData.UIText[134]; } }
        public string UI_135 { get { return langData.UIText[135]; } }
        public string UI_136 { get { return langData.UIText[136]; } }
        public string UI_137 { get { return langData.UIText[137]; } }
        public string UI_138 { get { return langData.UIText[138]; } }
        public string UI_139 { get { return langData.UIText[139]; } }
        public string UI_140 { get { return langData.UIText[140]; } }
        public string UI_141 { get { return langData.UIText[141]; } }
        public string UI_142 { get { return langData.UIText[142]; } }
        public string UI_143 { get { return langData.UIText[143]; } }
        public string UI_144 { get { return langData.UIText[144]; } }
        public string UI_145 { get { return langData.UIText[145]; } }
        public string UI_146 { get { return langData.UIText[146]; } }
        public string UI_147 { get { return langData.UIText[147]; } }
        public string UI_148 { get { return langData.UIText[148]; } }
        public string UI_149 { get { return langData.UIText[149]; } }
        public string UI_150 { get { return langData.UIText[150]; } }
        public string UI_151 { get { return langData.UIText[151]; } }
        public string UI_152 { get { return langData.UIText[152]; } }
        public string UI_153 { get { return langData.UIText[153]; } }
        public string UI_154 { get { return langData.UIText[154]; } }
        public string UI_155 { get { return langData.UIText[155]; } }
        public string UI_156 { get { return langData.UIText[156]; } }
        public string UI_157 { get { return langData.UIText[157]; } }
        public string UI_158 { get { return langData.UIText[158]; } }
        public string UI_159 { get { return langData.UIText[159]; } }
        public string UI_160 { get { return langData.UIText[160]; } }
        public string UI_161 { get { return langData.UIText[161]; } }
        public string UI_162 { get { return langData.UIText[162]; } }
        public string UI_163 { get { return langData.UIText[163]; } }
        public string UI_164 { get { return langData.UIText[164]; } }
        public string UI_165 { get { return langData.UIText[165]; } }
        public string UI_166 { get { return langData.UIText[166]; } }
        public string UI_167 { get { return langData.UIText[167]; } }
        public string UI_168 { get { return langData.UIText[168]; } }
        public string UI_169 { get { return langData.UIText[169]; } }
        public string UI_170 { get { return langData.UIText[170]; } }
        public string UI_171 { get { return langData.UIText[171]; } }
        public string UI_172 { get { return langData.UIText[172]; } }
        public string UI_173 { get { return langData.UIText[173]; } }
        public string UI_174 { get { return langData.UIText[174]; } }
        public string UI_175 { get { return langData.UIText[175]; } }
        public string UI_176 { get { return langData.UIText[176]; } }
        public string UI_177 { get { return langData.UIText[177]; } }
        public string UI_178 { get { return langData.UIText[178]; } }
        public string UI_179 { get { return langData.UIText[179]; } }
        public string UI_180 { get { return langData.UIText[180]; } }
        public string UI_181 { get { return langData.UIText[181]; } }
        public string UI_182 { get { return langData.UIText[182]; } }
        public string UI_183 { get { return langData.UIText[183]; } }
        public string UI_184 { get { return langData.UIText[184]; } }
        public string UI_185 { get { return langData.UIText[185]; } }
        public string UI_186 { get { return langData.UIText[186]; } }
        public string UI_187 { get { return langData.UIText[187]; } }
        public string UI_188 { get { return langData.UIText[188]; } }
        public string UI_189 { get { return langData.UIText[189]; } }
        public string UI_190 { get { return langData.UIText[190]; } }
        public string UI_191 { get { return langData.UIText[191]; } }
        public string UI_192 { get { return langData.UIText[192]; } }
        public string UI_193 { get { return langData.UIText[193]; } }
        public string UI_194 { get { return langData.UIText[194]; } }
        public string UI_195 { get { return langData.UIText[195]; } }
        public string UI_196 { get { return langData.UIText[196]; } }
        public string UI_197 { get { return langData.UIText[197]; } }
        public string UI_198 { get { return langData.UIText[198]; } }
        public string UI_199 { get { return langData.UIText[199]; } }
        public string UI_200 { get { return langData.UIText[200]; } }
        public string UI_201 { get { return langData.UIText[201]; } }
        public string UI_202 { get { return langData.UIText[202]; } }
        public string UI_203 { get { return langData.UIText[203]; } }
        public string UI_204 { get { return langData.UIText[204]; } }
        public string UI_205 { get { return langData.UIText[205]; } }
        public string UI_206 { get { return langData.UIText[206]; } }
        public string UI_207 { get { return langData.UIText[207]; } }
        public string UI_208 { get { return langData.UIText[208]; } }
        public string UI_209 { get { return langData.UIText[209]; } }
        public string UI_210 { get { return langData.UIText[210]; } }
        public string UI_211 { get { return langData.UIText[211]; } }
        public string UI_212 { get { return langData.UIText[212]; } }
        public string UI_213 { get { return langData.UIText[213]; } }
        public string UI_214 { get { return langData.UIText[214]; } }
        public string UI_215 { get { return langData.UIText[215]; } }
        public string UI_216 { get { return langData.UIText[216]; } }
        public string UI_217 { get { return langData.UIText[217]; } }
        public string UI_218 { get { return langData.UIText[218]; } }
        public string UI_219 { get { return langData.UIText[219]; } }
        public string UI_220 { get { return langData.UIText[220]; } }
        public string UI_221 { get { return langData.UIText[221]; } }
        public string UI_222 { get { return langData.UIText[222]; } }
        public string UI_223 { get { return langData.UIText[223]; } }
        public string UI_224 { get { return langData.UIText[224]; } }
        /// <summary>
        /// UI_225 is the highest index read, so UIText must hold 226 strings in every language
        /// file.
        /// </summary>
        public string UI_225 { get { return langData.UIText[225]; } }

        /// <summary>
        /// MESSAGE_n returns Message[n] under the same rule: the index equals the suffix, and
        /// nothing checks it against the array length.
        /// </summary>
        public string MESSAGE_0 { get { return langData.Message[0]; } }
        public string MESSAGE_1 { get { return langData.Message[1]; } }
        public string MESSAGE_2 { get { return langData.Message[2]; } }
        public string MESSAGE_3 { get { return langData.Message[3]; } }
        public string MESSAGE_4 { get { return langData.Message[4]; } }
        public string MESSAGE_5 { get { return langData.Message[5]; } }
        public string MESSAGE_6 { get { return langData.Message[6]; } }
        public string MESSAGE_7 { get { return langData.Message[7]; } }
        public string MESSAGE_8 { get { return langData.Message[8]; } }
        public string MESSAGE_9 { get { return langData.Message[9]; } }
        public string MESSAGE_10 { get { return langData.Message[10]; } }
        public string MESSAGE_11 { get { return langData.Message[11]; } }
        public string MESSAGE_12 { get { return langData.Message[12]; } }
        public string MESSAGE_13 { get { return langData.Message[13]; } }
        public string MESSAGE_14 { get { return langData.Message[14]; } }
        public string MESSAGE_15 { get { return langData.Message[15]; } }
        public string MESSAGE_16 { get { return langData.Message[16]; } }
        public string MESSAGE_17 { get { return langData.Message[17]; } }
        public string MESSAGE_18 { get { return langData.Message[18]; } }
        public string MESSAGE_19 { get { return langData.Message[19]; } }
        public string MESSAGE_20 { get { return langData.Message[20]; } }
        public string MESSAGE_21 { get { return langData.Message[21]; } }
        public string MESSAGE_22 { get { return langData.Message[22]; } }
        public string MESSAGE_23 { get { return langData.Message[23]; } }
        public string MESSAGE_24 { get { return langData.Message[24]; } }
        public string MESSAGE_25 { get { return langData.Message[25]; } }
        public string MESSAGE_26 { get { return langData.Message[26]; } }
        public string MESSAGE_27 { get { return langData.Message[27]; } }
        public string MESSAGE_28 { get { return langData.Message[28]; } }
        public string MESSAGE_29 { get { return langData.Message[29]; } }
        public string MESSAGE_30 { get { return langData.Message[30]; } }
        public string MESSAGE_31 { get { return langData.Message[31]; } }
        public string MESSAGE_32 { get { return langData.Message[32]; } }
        public string MESSAGE_33 { get { return langData.Message[33]; } }
        public string MESSAGE_34 { get { return langData.Message[34]; } }
        public string MESSAGE_35 { get { return langData.Message[35]; } }
        public string MESSAGE_36 { get { return langData.Message[36]; } }
        public string MESSAGE_37 { get { return langData.Message[37]; } }
        public string MESSAGE_38 { get { return langData.Message[38]; } }
        public string MESSAGE_39 { get { return langData.Message[39]; } }
        public string MESSAGE_40 { get { return langData.Message[40]; } }
        public string MESSAGE_41 { get { return langData.Message[41]; } }
        public string MESSAGE_42 { get { return langData.Message[42]; } }
        public string MESSAGE_43 { get { return langData.Message[43]; } }
        public string MESSAGE_44 { get { return langData.Message[44]; } }
        public string MESSAGE_45 { get { return langData.Message[45]; } }
        public string MESSAGE_46 { get { return langData.Message[46]; } }
        public string MESSAGE_47 { get { return langData.Message[47]; } }
        public string MESSAGE_48 { get { return langData.Message[48]; } }
        public string MESSAGE_49 { get { return langData.Message[49]; } }
        public string MESSAGE_50 { get { return langData.Message[50]; } }
        public string MESSAGE_51 { get { return langData.Message[51]; } }
        public string MESSAGE_52 { get { return langData.Message[52]; } }
        public string MESSAGE_53 { get { return langData.Message[53]; } }
        /// <summary>
        /// Message strings come from the same loaded file as the UI labels, so switching language
        /// through Init changes both groups together.
        /// </summary>
        public string MESSAGE_54 { get { return langData.Message[54]; } }
        public string MESSAGE_55 { get { return langData.Message[55]; } }
        public string MESSAGE_56 { get { return langData.Message[56]; } }
        public string MESSAGE_57 { get { return langData.Message[57]; } }
        public string MESSAGE_58 { get { return langData.Message[58]; } }
        public string MESSAGE_59 { get { return langData.Message[59]; } }
        public string MESSAGE_60 { get { return langData.Message[60]; } }
        public string MESSAGE_61 { get { return langData.Message[61]; } }
        public string MESSAGE_62 { get { return langData.Message[62]; } }
        public string MESSAGE_63 { get { return langData.Message[63]; } }
        public string MESSAGE_64 { get { return langData.Message[64]; } }
        public string MESSAGE_65 { get { return langData.Message[65]; } }
        public string MESSAGE_66 { get { return langData.Message[66]; } }
        public string MESSAGE_67 { get { return langData.Message[67]; } }
        public string MESSAGE_68 { get { return langData.Message[68]; } }
        public string MESSAGE_69 { get { return langData.Message[69]; } }
        public string MESSAGE_70 { get { return langData.Message[70]; } }
        public string MESSAGE_71 { get { return langData.Message[71]; } }
        public string MESSAGE_72 { get { return langData.Message[72]; } }
        public string MESSAGE_73 { get { return langData.Message[73]; } }
        public string MESSAGE_74 { get { return langData.Message[74]; } }
        public string MESSAGE_75 { get { return langData.Message[75]; } }
        public string MESSAGE_76 { get { return langData.Message[76]; } }
        public string MESSAGE_77 { get { return langData.Message[77]; } }
        public string MESSAGE_78 { get { return langData.Message[78]; } }
        public string MESSAGE_79 { get { return langData.Message[79]; } }
        public string MESSAGE_80 { get { return langData.Message[80]; } }
        public string MESSAGE_81 { get { return langData.Message[81]; } }
        public string MESSAGE_82 { get { return langData.Message[82]; } }
        public string MESSAGE_83 { get { return langData.Message[83]; } }
        public string MESSAGE_84 { get { return langData.Message[84]; } }
        public string MESSAGE_85 { get { return langData.Message[85]; } }
        public string MESSAGE_86 { get { return langData.Message[86]; } }
        public string MESSAGE_87 { get { return langData.Message[87]; } }
        public string MESSAGE_88 { get { return langData.Message[88]; } }
        public string MESSAGE_89 { get { return langData.Message[89]; } }
        public string MESSAGE_90 { get { return langData.Message[90]; } }
        public string MESSAGE_91 { get { return langData.Message[91]; } }
        public string MESSAGE_92 { get { return langData.Message[92]; } }
        public string MESSAGE_93 { get { return langData.Message[93]; } }
        public string MESSAGE_94 { get { return langData.Message[94]; } }
        public string MESSAGE_95 { get { return langData.Message[95]; } }
        public string MESSAGE_96 { get { return langData.Message[96]; } }
        public string MESSAGE_97 { get { return langData.Message[97]; } }
        public string MESSAGE_98 { get { return langData.Message[98]; } }
        public string MESSAGE_99 { get { return langData.Message[99]; } }
        public string MESSAGE_100 { get { return langData.Message[100]; } }
        public string MESSAGE_101 { get { return langData.Message[101]; } }
        public string MESSAGE_102 { get { return langData.Message[102]; } }
        public string MESSAGE_103 { get { return langData.Message[103]; } }
        public string MESSAGE_104 { get { return langData.Message[104]; } }
        public string MESSAGE_105 { get { return langData.Message[105]; } }
        public string MESSAGE_106 { get { return langData.Message[106]; } }
        public string MESSAGE_107 { get { return langData.Message[107]; } }
        public string MESSAGE_108 { get { return langData.Message[108]; } }
        public string MESSAGE_109 { get { return langData.Message[109]; } }
        public string MESSAGE_110 { get { return langData.Message[110]; } }
        public string MESSAGE_111 { get { return langData.Message[111]; } }
        public string MESSAGE_112 { get { return langData.Message[112]; } }
        public string MESSAGE_113 { get { return langData.Message[113]; } }
        public string MESSAGE_114 { get { return langData.Message[114]; } }
        public string MESSAGE_115 { get { return langData.Message[115]; } }
        public string MESSAGE_116 { get { return langData.Message[116]; } }
        public string MESSAGE_117 { get { return langData.Message[117]; } }
        public string MESSAGE_118 { get { return langData.Message[118]; } }
        public string MESSAGE_119 { get { return langData.Message[119]; } }
        public string MESSAGE_120 { get { return langData.Message[120]; } }
        /// <summary>
        /// MESSAGE_121 is the highest index read, so Message must hold 122 strings in every
        /// language file.
        /// </summary>
        public string MESSAGE_121 { get { return langData.Message[121]; } }
    }
}
