/*
 * Groups three Hero fields, one each for warrior, archer and wizard.
 */
using UnityEngine;

namespace SelvaTec.Save
{
    public class SaveData
    {
        public Hero warrior;
        public Hero archer;
        public Hero wizard;
        public SaveData()
        {
            
        }
    }
}
