namespace SelvaTec.Player
{
    /// <summary>
    /// Physics layers of the hero lanes and of the skill walls in front of them (the dragon's
    /// fireballs are fired on layers 11 to 13, and lanes 0 to 2 are heroes on layers 8 to 10).
    /// A hero's hit area is set to its lane layer; the barrier uses the paired skill layer.
    /// </summary>
    public enum LAYER
    {
        HERO_1 = 8,
        HERO_2 = 9,
        HERO_3 = 10,
        SKILL_1 = 11,
        SKILL_2 = 12,
        SKILL_3 = 13
    }
}
