/*
 * Collects formation slot positions laid out in the scene. Each object in FormationBase is a
 * formation, and its children are the slots.
 */
using UnityEngine;
using SelvaTec.Common;

public class FormationMaker : MonoBehaviour {

    public GameObject[] FormationBase;

    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Builds one array per formation, with entries in child order. result[z][i] is the local
    /// position of child i of FormationBase[z]. For example, bases with 3 and 5 children give
    /// arrays of length 3 and 5. Positions are relative to each base, not to the world.
    /// </summary>
    public Vector3[][] FormationGenerator()
    {
        Vector3[][] formationPositions = new Vector3[FormationBase.Length][];
        for (int z = 0, zLength = formationPositions.Length; z < zLength; z++)
        {
            GameObject formationBase = FormationBase[z];
            Vector3[] positions = new Vector3[formationBase.transform.childCount];
            for (int i = 0, length = positions.Length; i < length; i++)
            {
                Transform child = formationBase.transform.GetChild(i);
                if (child != null)
                {
                    GameObject childGo = child.gameObject;
                    positions[i] = childGo.transform.localPosition;
                }
            }

            formationPositions[z] = positions;
        }

        return formationPositions;
    }
}
