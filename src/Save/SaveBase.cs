/*
 * Holds only a private isChanged flag and a parameterless constructor.
 */
using UnityEngine;

namespace SelvaTec.Save
{
    public class SaveBase
    {
        bool isChanged;

        public SaveBase() { }


    }
}
