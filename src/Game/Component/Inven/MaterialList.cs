using UnityEngine;

namespace SelvaTec.Game.Component.Inven
{
    /// <summary>
    /// Inventory list with no behaviour of its own beyond InventoryListView.
    /// </summary>
    public class MaterialList :  InventoryListView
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
