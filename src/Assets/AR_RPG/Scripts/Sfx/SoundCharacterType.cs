namespace Assets.AR_RPG.Scripts.Sfx
{
    /// <summary>
    /// A character's battle sound; SoundCharacter maps each to a clip, ArenaSound plays it.
    /// </summary>
    public enum SoundCharacterType
    {
        PhysAttackOne,
        MagicAttack,
        Damege,
        Dodge,
        Dodge2,
        Fail,
        FighterDeath,
        FighterWin
    }
}
