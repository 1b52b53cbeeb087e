/*
 * Describes unit formations as lists of x, y, z positions that JsonUtility fills from the bundled
 * formation text asset, then turns them into Vector3 arrays. FormationData.Load reads the whole
 * set, and GetFormationVector converts it to one Vector3 row per formation. AddFormation and
 * AddPos build the same structure in code, creating each list on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common.Formation
{
    /// <summary>
    /// Marked Serializable so that JsonUtility fills it as a nested element of FormationData.data.
    /// </summary>
    [Serializable]
    public class Formation
    {
        public List<FormationPos> formation;
        public Formation()
        {
        }

        public void AddPos(float x, float y, float z)
        {
            if(formation == null)
            {
                formation = new List<FormationPos>();
            }

            formation.Add(new FormationPos(x, y, z));
        }

        /// <summary>
        /// Gives 0 instead of throwing when no position has been added or loaded.
        /// </summary>
        public int Count 
        {
            get
            {
                int c = 0;
                if(formation != null)
                {
                    c = formation.Count;
                }

                return c;
            }
        }
    }


    public class FormationData
    {
        public List<Formation> data;    // 접합 데이터.

        public FormationData()
        {

        }

        public void AddFormation(Formation f)
        {
            if(data == null)
            {
                data = new List<Formation>();
            }
            data.Add(f);
        }


        public static FormationData Load()
        {
            // The asset must exist at Resources/GameData/formation; otherwise t is null and
            // reading t.text throws.
            TextAsset t = Resources.Load<TextAsset>("GameData/formation");
            return JsonUtility.FromJson<FormationData>(t.text);
        }

        public Vector3[][] GetFormationVector()
        {
            // data must be non-null here. A formation whose list is null leaves a null row, and an
            // empty list gives a zero-length row; formations of 3 and 0 points give rows of length
            // 3 and 0.
            Vector3[][] v = new Vector3[data.Count][];
            for (int i = 0, iend = data.Count; i < iend; i++)
            {
                Formation f = data[i];

                List<FormationPos> l = f.formation;
                if(l != null)
                {
                    v[i] = new Vector3[l.Count];
                    for (int j = 0, jend = l.Count; j < jend; j++)
                    {
                        FormationPos p = l[j];
                        v[i][j] = new Vector3(p.x, p.y, p.z);
                    }  
                }
            }
            return v;
        }
    }

    [Serializable]
    public class FormationPos
    {
        public float x;
        public float y;
        public float z;
        public FormationPos()
        {
        }

        public FormationPos(float ax, float ay, float az)
        {
            x = ax;
            y = ay;
            z = az;
        }
    }
}
