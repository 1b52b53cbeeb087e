/*
 * Maps each prefab name to a prefab object, then runs a setup step that subclasses can override.
 * Init fills the dictionary before calling InitProc, so an override can already use it.
 */
using UnityEngine;
using SelvaTec.Component.Engine;
using SelvaTec.Common;
using System.Collections.Generic;


namespace SelvaTec.Game
{
    public class GroupManagerBase : SelvaTecBehaviour
    {
        //プレハブ
        protected Dictionary<SelvaTec.Common.CommonData.PrefabsName, GameObject> prefabs;
        

        //配置する座標
        protected Vector3 StartPosition;
        //配置するプレハブ
        public GameObject[] EffectPrefabs;
        //プレハブ名
        public SelvaTec.Common.CommonData.PrefabsName[] EffectPrefabNames;


        public void Init()
        {
            initPrefabs();
            InitProc();
        }

        //プレハブ参照取得
        private void initPrefabs()
        {
            // Each call to Init makes a new dictionary and drops the entries from any earlier
            // call.
            prefabs = new Dictionary<SelvaTec.Common.CommonData.PrefabsName, GameObject>();
            int i = 0;
            foreach (GameObject p in EffectPrefabs)
            {
                // The two arrays are paired by index. If there are fewer names than prefabs, this
                // throws IndexOutOfRangeException. Extra names are ignored.
                SelvaTec.Common.CommonData.PrefabsName name = EffectPrefabNames[i];
                // If the same name appears twice, Add throws ArgumentException.
                prefabs.Add(name, p);
                i++;
            }
        }

        /// <summary>
        /// Does nothing here. It is an extension point that runs after the prefab dictionary is
        /// built.
        /// </summary>
        protected virtual void InitProc()
        {

        }
    }
}
