/*
 * Converts a plain integer index into a warrior item enum value and passes it to Costume's
 * matching Update method. Each method starts from the first enum value, so an unmatched index
 * falls back to that value.
 */
using UnityEngine;

public class HeroCostumeDirector : MonoBehaviour
{
    public HeroCostume Costume;

    public void OnChangeWeapon(int idx)
    {
        // Any idx other than 1, including negative numbers, keeps DEFAULT.
        var weapon = SelvaTec.Common.HeroItem.WARRIOR_WEAPON.DEFAULT;

        switch (idx)
        {
            case 1:
                weapon = SelvaTec.Common.HeroItem.WARRIOR_WEAPON.DANGER;
                break;
        }

        Costume.UpdateWeapon(weapon);
    }

    public void OnChangeHead(int idx)
    {
        // 1 gives HAT, 2 gives AMOR, and 0 or any other value gives HAIR.
        var head = SelvaTec.Common.HeroItem.WARRIOR_HEAD.HAIR;

        switch (idx)
        {
            case 1:
                head = SelvaTec.Common.HeroItem.WARRIOR_HEAD.HAT;
                break;
            case 2:
                head = SelvaTec.Common.HeroItem.WARRIOR_HEAD.AMOR;
                break;
        }

        Costume.UpdateHead(head);
    }

    public void OnChangeAmor(int idx)
    {
        var amor = SelvaTec.Common.HeroItem.WARRIOR_AMOR.DEFAULT;

        switch (idx)
        {
            case 1:
                amor = SelvaTec.Common.HeroItem.WARRIOR_AMOR.PLATE;
                break;
        }

        Costume.UpdateAmor(amor);
    }
}
