using System;

namespace Assets.AR_RPG.Scripts.SavePrefs
{
    /// <summary>
    /// Атрибут для полей имеющих атрибут Save[static]
    /// </summary>
    internal class SaveFieldAttribute : Attribute
    {
    }
}
