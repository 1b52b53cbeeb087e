/*
 * Pet type with an empty constructor; all behaviour comes from PetBase.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using SelvaTec.Api.Data.Pet;
using SelvaTec.Common;


namespace SelvaTec.Player.Pet
{
    public class PetDesertEagle : PetBase
    {        
        public PetDesertEagle()
        {

        }
    }
}
