/*
 * Creates per-effect object pools at Start and hands out idle effects. Entry i of SkillNames is
 * paired with SkillBases[i] and PoolCounts[i]; each prefab is instantiated that many times and
 * parked under this object through SkillComponent.Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Component.UI;
using SelvaTec.Save;

namespace SelvaTec.Component {
    public class SkillEffectManager : MonoBehaviour {
        private static SkillEffectManager _instance;

        /// <summary>
        /// Lazily finds the scene instance on first access; when none exists it logs and returns
        /// null.
        /// </summary>
        public static SkillEffectManager Instance { get { if (!_instance) { _instance = FindObjectOfType<SkillEffectManager>(); if (!_instance) { Util.Log("There needs to be one active Prefabs/Game/SoundManager script on a GameObject in your scene."); } } return _instance; } }
        
        [Header("스킬베이스")]
        public List<GameObject> SkillBases;
        [Header("스킬이름")]
        public List<CommonData.PrefabsName> SkillNames;
        [Header("풀 생성할 갯수")]
        public List<int> PoolCounts;

        private Dictionary<CommonData.PrefabsName, List<SkillComponent>> SkillPools;

        // Use this for initialization
        void Start() {
            InitPools();
        }

        private void InitPools() {
            SkillPools = new Dictionary<CommonData.PrefabsName, List<SkillComponent>>();

            for(int i = 0, max = SkillNames.Count; i < max; i++) {
                CommonData.PrefabsName key = SkillNames[i];
                GameObject skillBase = SkillBases[i];
                List<SkillComponent> skillList = new List<SkillComponent>();
                // A name without a PoolCounts entry gets an empty pool. SkillBases must have at
                // least as many entries as SkillNames, and a repeated name makes Dictionary.Add
                // throw.
                if (i < PoolCounts.Count) {
                    for (int n = 0, poolCount = PoolCounts[i]; n < poolCount; n++) {
                        GameObject skillObj = Instantiate(skillBase);
                        SkillComponent skill = skillObj.GetComponent<SkillComponent>();
                        // Instances without a SkillComponent stay in the scene but are not pooled.
                        if (skill != null) {
                            skill.Init(this.gameObject);
                            skillList.Add(skill);
                        }
                    }
                }
                SkillPools.Add(key, skillList);
            }
        }

        /// <summary>
        /// Returns the first effect that is not playing, or null for an unknown name or a fully
        /// busy pool; the pool never grows. Handing one out does not reserve it, so the caller
        /// should Play it before asking again.
        /// </summary>
        public SkillComponent GetSkillComponent(CommonData.PrefabsName s) {
            SkillComponent res = null;
            if(SkillPools.ContainsKey(s)) {
                List<SkillComponent> list = SkillPools[s];
                for (int i = 0, max = list.Count; i < max; i++) {
                    SkillComponent skill = list[i];
                    if(!skill.IsPlay) {
                        res = skill;
                        break;
                    }
                }
            }
            return res;
        }

    }
}
