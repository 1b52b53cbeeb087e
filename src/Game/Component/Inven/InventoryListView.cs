/*
 * Base list view for an inventory tab: it fills a scroll content object with copies of a list item
 * prefab and passes item actions on as events. FirstInit stores the InventoryManager and calls the
 * FirstInitList hook once. Init(HeroManager) stores the current hero, activates the view and then
 * runs the parameterless Init hook, where a subclass can build its rows with InitList. The empty
 * virtual methods are hooks for language change, hiding, scrolling and item updates. The protected
 * On... helpers raise the events to whatever has subscribed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Item.Weapon;
using SelvaTec.Player;
using SelvaTec.Skill;

namespace SelvaTec.Game.Component.Inven
{
    public class InventoryListView : MonoBehaviour
    {
        #region  Event

        public delegate void InventorySkillAttachDelegate(SkillBase s);
        public event InventorySkillAttachDelegate OnSkillAttachEvent;

        public delegate void InventoryWeaponSmithyDelegate(HeroManager hero, WeaponBase w, Sprite icon);
        public event InventoryWeaponSmithyDelegate OnEnterSmithyEvent;

        public delegate void InventoryListDelegate();
        public event InventoryListDelegate OnPropertyUpdateEvent;
        public event InventoryListDelegate OnHeroLevelUPEvent;
        public event InventoryListDelegate OnWeaponUpgradeEvent;

        public delegate void InventoryListStoreMoveDelegate(CommonData.PROPERTY_CODE code);
        public event InventoryListStoreMoveDelegate OnMoveStoreEvent;

        public delegate void InventoryItemDelegate(CommonData.HERO hero, bool isShow);
        public event InventoryItemDelegate OnItemVisibleEvent;

        public delegate void InventoryPetDelegate(CommonData.PET_CODE code);
        public event InventoryPetDelegate OnPetCallEvent;

        #endregion

        #region  Field

        /// <summary>
        /// GetHero reads this array by position, in the order knight, archer, wizard. It is filled
        /// by SetHeros.
        /// </summary>
        HeroManager[] Heros;
        /// <summary>
        /// The hero currently shown. GetItem and GetItemRect return nothing while it is null.
        /// </summary>
        protected HeroManager Hero;

        public ScrollRect ScrollRect;
        public GameObject ScrollContentView;
        public RectTransform ScrollContentRect;
        public GridLayoutGroup ScrollContentGrid;

        public GameObject ListItem;

        private InventoryManager manager;
        /// <summary>
        /// Per instance, this makes the first InitList call clear the content's existing children
        /// even when oldClear is false.
        /// </summary>
        private bool isFirstInit = true;

        #endregion

        private void Start()
        {
            // Registers once when the component starts, so every later language change reaches the
            // LanguageChange hook.
            CommonLang.Instance.AddLangChangeEvent(LanguageChangeEvent);
        }

        /// <summary>
        /// 언어 변경 이벤트리스너
        /// </summary>
        private void LanguageChangeEvent()
        {
            LanguageChange();
        }

        public void FirstInit(InventoryManager im)
        {
            this.manager = im;
            FirstInitList();
        }

        /// <summary>
        /// 리스트 생성시 1회 호출
        /// </summary>
        protected virtual void FirstInitList()
        {
        }

        public void Init(HeroManager hm)
        {
            this.Hero = hm;

            // Show runs before the Init hook, so the view is already active while a subclass
            // builds its items.
            Show();
            Init();
        }

        protected virtual void Init()
        {

        }

        protected virtual void LanguageChange()
        {

        }

        #region Initializer

        /// <summary>
        /// <see cref="T"/>으로 아이템 컴포넌트 가져옴
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="idx"></param>
        /// <returns></returns>
        protected T GetItem<T>(int idx)
        {
            // Stays default (null for component types) when no hero is set or idx is at or past
            // the child count, for example idx 5 with 5 children.
            T c = default(T);

            if (Hero != null)
            {
                GameObject o = ScrollContentView;
                if (idx < o.transform.childCount)
                {
                    Transform child = o.transform.GetChild(idx);
                    if (child != null)
                    {
                        c = child.gameObject.GetComponent<T>();
                    }
                }
            }

            return c;
        }

        public void SetHeros(HeroManager[] hs)
        {
            Heros = hs;
        }

        protected HeroManager GetHero(CommonData.HERO h)
        {
            HeroManager r = null;

            // Any hero value other than these three returns null. Heros must hold at least three
            // entries before a listed hero is looked up.
            switch (h)
            {
                case CommonData.HERO.KNIGHT:
                    r = Heros[0];
                    break;
                case CommonData.HERO.ARCHER:
                    r = Heros[1];
                    break;
                case CommonData.HERO.WIZARD:
                    r = Heros[2];
                    break;
            }

            return r;
        }

        /// <summary>
        /// 아이템 RectTransform을 가져옴
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        protected RectTransform GetItemRect(int idx)
        {
            RectTransform rect = null;

            if (Hero != null)
            {
                GameObject o = ScrollContentView;
                if (idx < o.transform.childCount)
                {
                    Transform child = o.transform.GetChild(idx);
                    if (child != null)
                    {
                        rect = child.gameObject.GetComponent<RectTransform>();
                    }
                }
            }

            return rect;
        }

        /// <summary>
        /// Creates itemCount copies of ListItem under the content view and returns their T
        /// components in creation order. Children with an index below clearStartIndex are never
        /// removed, so fixed rows at the top survive, and they still count toward the content
        /// height.
        /// </summary>
        protected List<T> InitList<T>(CommonData.HERO h, int itemCount, bool oldClear = true, int clearStartIndex = 0)
        {
            List<T> used = new List<T>();

            GameObject view = ScrollContentView;
            RectTransform rect = ScrollContentRect;

            //아이템 리셋
            if (isFirstInit)
            {
                isFirstInit = false;
                int size = view.transform.childCount;
                // Walks backwards from the last child down to clearStartIndex, so every child with
                // a lower index is kept.
                for (int i = size - 1; i >= clearStartIndex; i--)
                {//초기화시에 테스트영웅 아이템 전부 삭제
                    Transform child = view.transform.GetChild(i);
                    Destroy(child.gameObject);
                }
            }

            //이전 영웅 아이템 삭제            
            if (oldClear)
            {
                // On later calls, oldClear removes the previous hero's items in the same way.
                int size = view.transform.childCount;
                for (int i = size - 1; i >= clearStartIndex; i--)
                {
                    Transform child = view.transform.GetChild(i);
                    Destroy(child.gameObject);
                }
            }

            //아이템 추가
            if (itemCount != 0)
            {
                // With itemCount zero, nothing is added and the content size is left as it was.
                for (int i = 0; i < itemCount; i++)
                {
                    GameObject o = Instantiate(ListItem);
                    o.transform.SetParent(view.transform, false);

                    // If the prefab lacks a T component, the null result is still added, so the
                    // list always holds itemCount entries.
                    T t = o.GetComponent<T>();

                    used.Add(t);
                }

                GridLayoutGroup grid = view.GetComponent<GridLayoutGroup>();

                //리스트 크기조정
                float lSize = ((used.Count + clearStartIndex) * (grid.cellSize.y + 10f)) + 5f;
                // The height is the row count times cell height plus 10 of spacing, plus 5. For
                // example, 3 new items with clearStartIndex 1 and a cell height of 100 give 4 ×
                // 110 + 5 = 445. Setting offsetMin.y to -445 with offsetMax zero places the bottom
                // edge 445 units below its anchor, with the top on its anchor.
                rect.offsetMin = new Vector2(0, -lSize);
                rect.offsetMax = new Vector2(0, 0);
            }

            return used;
        }

        /// <summary>
        /// 강화 실행시 갱신
        /// </summary>
        public virtual void UpdateState()
        {

        }

        /// <summary>
        /// 무기 업그레이드시 호출
        /// </summary>
        /// <param name="h"></param>
        /// <param name="code"></param>
        public virtual void UpdateWeapon(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {

        }

        /// <summary>
        /// 스킬 목록 추가
        /// <see cref="_Hero.json"/>에 적혀있는 순서대로 초기화
        /// </summary>
        /// <param name="h"></param>
        public virtual void AddSkills(HeroManager h)
        {

        }

        public virtual void AddWeapons(HeroManager h)
        {

        }

        #endregion

        #region  Show

        public bool IsActive
        {
            get
            {
                // Uses activeSelf, so this reports true even while a parent object is inactive.
                return this.gameObject.activeSelf;
            }
        }

        public void Show()
        {
            CommonUtil.SetActive(this.gameObject, true);
        }

        public void Hide()
        {
            // HideEvent runs while the object is still active, before it is deactivated.
            HideEvent();
            CommonUtil.SetActive(this.gameObject, false);
        }

        protected virtual void HideEvent()
        {

        }

        #endregion

        #region  Event DefinedFunc

        protected void OnSkillAttach(SkillBase s)
        {
            // Each On... helper checks for subscribers first, so raising an event with none
            // attached does nothing.
            if (OnSkillAttachEvent != null)
            {
                OnSkillAttachEvent(s);
            }
        }

        protected void OnEnterSmithy(HeroManager hero, WeaponBase w, Sprite icon)
        {
            if (OnEnterSmithyEvent != null)
            {
                OnEnterSmithyEvent(hero, w, icon);
            }
        }

        protected void OnPropertyUpdate()
        {
            if (OnPropertyUpdateEvent != null)
            {
                OnPropertyUpdateEvent();
            }
        }

        public void OnScroll(Vector2 p)
        {
            // Only forwards to the OnScrollEvent hook, which does nothing unless a subclass
            // overrides it.
            OnScrollEvent(p);
        }

        protected virtual void OnScrollEvent(Vector2 p)
        {
        }

        public void UpdateItemState(CommonData.HERO h, CommonData.WEAPON_CODE code)
        {
            // Only forwards to the UpdateItemEvent hook, which is empty in this class.
            UpdateItemEvent(h, code);
        }

        protected void MoveToStore(CommonData.PROPERTY_CODE code)
        {
            if (OnMoveStoreEvent != null)
            {
                OnMoveStoreEvent(code);
            }
        }

        protected void OnPetCall(CommonData.PET_CODE code)
        {
            if (OnPetCallEvent != null)
            {
                OnPetCallEvent(code);
            }
        }

        protected void OnHeroLevelUP()
        {
            if (OnHeroLevelUPEvent != null)
            {
                OnHeroLevelUPEvent();
            }
        }

        protected void OnWeaponUpgrade()
        {
            if (OnWeaponUpgradeEvent != null)
            {
                OnWeaponUpgradeEvent();
            }
        }

        protected virtual void UpdateItemEvent(CommonData.HERO hero, CommonData.WEAPON_CODE code)
        {

        }

        #endregion
    }
}
