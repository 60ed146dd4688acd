using System;

namespace Assets.SYTANO.Scripts.SavePrefs
{
    /// <summary>
    /// Атрибут для полей имеющих атрибут Save[static]
    /// </summary>
    internal class SaveFieldAttribute : Attribute
    {
    }
}
