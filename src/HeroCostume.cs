/*
 * Plays looping Spine animations on a warrior skeleton and swaps the sprites of its costume parts.
 * Each animation method replaces whatever plays on track 0. Each Update method maps an enum value
 * to a file or folder name, builds a Resources path from it and loads the sprite into the matching
 * renderer. Weapon and head change one renderer each, while armor changes five. An enum value with
 * no case leaves every sprite as it was.
 */
using Spine.Unity;
using UnityEngine;

public class HeroCostume : MonoBehaviour
{
    public SkeletonAnimation Anim;
    // Costume Sprites
    public SpriteRenderer HairSprite;
    public SpriteRenderer RightArmSprite;
    public SpriteRenderer LeftArmSprite;
    public SpriteRenderer BodySprite;
    public SpriteRenderer RightLegSprite;
    public SpriteRenderer LeftLegSprite;
    public SpriteRenderer WeaponSprite;

    public void OnIdle()
    {
        // Track 0 is the only track used, so each call replaces the previous clip. The true flag
        // loops it, which also applies to the attack and skill clips, until another method is
        // called.
        Anim.state.SetAnimation(0, "Warrior_Idle", true);
    }

    public void OnRun()
    {
        Anim.state.SetAnimation(0, "Warrior_Run", true);
    }

    public void OnSick()
    {
        Anim.state.SetAnimation(0, "Warrior_Sick", true);
    }

    public void OnAttack1()
    {
        Anim.state.SetAnimation(0, "Warrior_Attack1", true);
    }

    public void OnAttack2()
    {
        Anim.state.SetAnimation(0, "Warrior_Attack2", true);
    }

    public void OnAttack3()
    {
        Anim.state.SetAnimation(0, "Warrior_Attack3", true);
    }

    public void OnSkill1()
    {
        Anim.state.SetAnimation(0, "Warrior_Skill_1", true);
    }

    public void OnSkill2()
    {
        Anim.state.SetAnimation(0, "Warrior_Skill_2", true);
    }

    public void UpdateWeapon(SelvaTec.Common.HeroItem.WARRIOR_WEAPON weapon)
    {
        // Stays null for any enum value without a case, and the null check below then skips the
        // load.
        string iconName = null;

        switch (weapon)
        {
            case SelvaTec.Common.HeroItem.WARRIOR_WEAPON.DEFAULT:
                iconName = "(1)Sword";
                break;
            case SelvaTec.Common.HeroItem.WARRIOR_WEAPON.DANGER:
                iconName = "(2)Sword";
                break;
        }

        if (iconName != null)
        {
            // For example, DANGER gives "Costume/Warrior/Sword/(2)Sword".
            string path = string.Format("Costume/Warrior/Sword/{0}", iconName);
            // Resources.Load returns null when nothing is found at the path, which would leave the
            // renderer with no sprite.
            WeaponSprite.sprite = Resources.Load<Sprite>(path);
        }
    }

    public void UpdateHead(SelvaTec.Common.HeroItem.WARRIOR_HEAD head)
    {
        string iconName = null;

        switch (head)
        {
            case SelvaTec.Common.HeroItem.WARRIOR_HEAD.HAIR:
                iconName = "(1)_Cha1_Hair";
                break;
            case SelvaTec.Common.HeroItem.WARRIOR_HEAD.HAT:
                iconName = "(2)_Cha1_Hair";
                break;
            case SelvaTec.Common.HeroItem.WARRIOR_HEAD.AMOR:
                iconName = "(3)_Cha1_Hair";
                break;
        }

        if (iconName != null)
        {
            string path = string.Format("Costume/Warrior/Head/{0}", iconName);
            HairSprite.sprite = Resources.Load<Sprite>(path);
        }
    }

    public void UpdateAmor(SelvaTec.Common.HeroItem.WARRIOR_AMOR amor)
    {
        string iconName = null;

        switch (amor)
        {
            case SelvaTec.Common.HeroItem.WARRIOR_AMOR.DEFAULT:
                iconName = "Default";
                break;
            case SelvaTec.Common.HeroItem.WARRIOR_AMOR.PLATE:
                iconName = "Armor";
                break;
        }

        if (iconName != null)
        {
            // Each armor folder holds the parts Arm1, Arm2, Leg1, Leg2 and Body. PLATE resolves to
            // "Costume/Warrior/Body/Armor/Arm1" and so on.
            string pathArm1 = string.Format("Costume/Warrior/Body/{0}/Arm1", iconName);
            string pathArm2 = string.Format("Costume/Warrior/Body/{0}/Arm2", iconName);
            string pathLeg1 = string.Format("Costume/Warrior/Body/{0}/Leg1", iconName);
            string pathLeg2 = string.Format("Costume/Warrior/Body/{0}/Leg2", iconName);
            string pathBody = string.Format("Costume/Warrior/Body/{0}/Body", iconName);
            // Arm1 and Leg1 go to the right-side renderers, and Arm2 and Leg2 go to the left-side
            // ones.
            SetSprite(RightArmSprite, pathArm1);
            SetSprite(LeftArmSprite, pathArm2);
            SetSprite(RightLegSprite, pathLeg1);
            SetSprite(LeftLegSprite, pathLeg2);
            SetSprite(BodySprite, pathBody);
        }
    }

    /// <summary>
    /// Shared loader for the five armor parts. A missing path clears the sprite in the same way as
    /// above.
    /// </summary>
    private void SetSprite(SpriteRenderer sp, string path)
    {
        sp.sprite = Resources.Load<Sprite>(path);
    }
}
