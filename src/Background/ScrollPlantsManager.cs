/*
 * Decorates two scrolling background maps with random plants. Start calls InitMap, which fills
 * ScrollObject[0] and ScrollObject[1] with 30 plants each and then places the maps side by side.
 * Each plant gets a weighted random prefab, a random x within PlantsXLimit and one of fourteen
 * fixed rows from PlantsYZPos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Background.Component;

namespace SelvaTec.Background
{
	public class ScrollPlantsManager : ScrollRepeatComponent
	{
		public GameObject BaseView;
		public GameObject[] PlantsBase;
		float[] Limit = new float[] { -13, 13 };
		float[] PlantsXLimit = new float[] { -6.5f, 6.5f };

		private List<GameObject> Plants1;
		private List<GameObject> Plants2;
		private List<GameObject> Plants3;
		private List<GameObject> Plants4;

		private bool isScroll;

		/// <summary>
		/// Rows step down 0.6 in y while z drops by 0.01 per row, so every row has its own depth.
		/// </summary>
		float[][] PlantsYZPos = new float[][]
		{
		new float[] { 4.6f, -1.86f },
		new float[] { 4f, -1.87f },
		new float[] { 3.4f, -1.88f },
		new float[] { 2.8f, -1.89f },
		new float[] { 2.2f, -1.9f },
		new float[] { 1.6f, -1.91f },
		new float[] { 1f, -1.92f },
		new float[] { 0.4f, -1.93f },
		new float[] { -0.2f, -1.94f },
		new float[] { -0.8f, -1.95f },
		new float[] { -1.4f, -1.96f },
		new float[] { -2f, -1.97f },
		new float[] { -2.6f, -1.98f },
		new float[] { -3.2f, -1.99f },
		};

		void Start()
		{
			Plants1 = new List<GameObject>();
			Plants2 = new List<GameObject>();
			Plants3 = new List<GameObject>();
			Plants4 = new List<GameObject>();

			InitMap();
		}

		/// <summary>
		/// Builds and logs the text of the PlantsYZPos table. i runs from 46 down to -32 and j
		/// counts down from -186, giving 14 rows from (4.6, -1.86) to (-3.2, -1.99).
		/// </summary>
		void MakeMapPos()
		{
			var i = 46;
			var j = -186;
			var str = "float[][] PlantsYZPos = new float[][] {";
			while (i > -34)
			{
				str += "new float[] { " + i * 0.1f + "f, " + j * 0.01f +  "f }, ";
				i -= 6;
				j--;
			}
			str += "};";
			Debug.Log(str);
		}

		public void InitMap()
		{
			MakeMap(ScrollObject[0]);
			MakeMap(ScrollObject[1]);

			ScrollObject[0].transform.position = new Vector3(0, 0, -0.1f);
			// The second map sits 13 units to the right, which matches the 13-unit spread of plant
			// x values.
			ScrollObject[1].transform.position = new Vector3(Limit[1], 0, -0.1f);
		}

		void TestMap(GameObject map)
		{
			for (int i = 0, cnt = PlantsYZPos.Length; i < cnt; i++)
			{
				var info = PlantsYZPos[i];

				var o = Instantiate(PlantsBase[0]);
				o.transform.position = new Vector3(0, info[0], info[1]);
				o.transform.SetParent(map.transform);
			}
		}

		void MakeMap(GameObject map)
		{
			for (int i = 0; i < 30; i++)
			{
				int getType = -1;
				// Draws a prefab index uniformly, then keeps it with a chance of about 0.05 for
				// index 0, 0.1 for indices 1 and 2, and 0.7 for index 3; any other index is
				// redrawn. With four prefabs this gives roughly 5, 10, 10 and 70 parts out of 95.
				while (true)
				{
					getType = UnityEngine.Random.Range(0, PlantsBase.Length);
					var rand = UnityEngine.Random.Range(0f, 1f);
					var check = false;
					switch (getType)
					{
						case 0:
							if(rand > 0.95f)
							{
								check = true;
							}
							break;
						case 1:
						case 2:
							if (rand > 0.9f)
							{
								check = true;
							}
							break;
						case 3:
							if (rand > 0.3f)
							{
								check = true;
							}
							break;
					}

					if(check)
					{
						break;
					}
				}

				var randX = UnityEngine.Random.Range(PlantsXLimit[0], PlantsXLimit[1]);
				var y = UnityEngine.Random.Range(0, PlantsYZPos.Length);
				var info = PlantsYZPos[y];

				var o = Instantiate(PlantsBase[getType]);
				o.transform.position = new Vector3(randX, info[0], info[1]);
				o.transform.SetParent(map.transform);
			}
		}
	}
}
