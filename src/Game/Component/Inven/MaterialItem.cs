using UnityEngine;

namespace SelvaTec.Game.Component.Inven
{
    /// <summary>
    /// Empty component; holds no state and reacts to no Unity messages.
    /// </summary>
    public class MaterialItem : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
