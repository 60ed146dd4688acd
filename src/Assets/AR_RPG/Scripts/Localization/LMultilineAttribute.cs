/*
 * Attribute that stores a line count, as a float, passed to its constructor.
 */
using System;
namespace Assets.AR_RPG.Scripts.Localization
{

    public class LMultilineAttribute : Attribute
    {
        public float lines;

        public LMultilineAttribute(float lines)
        {
            this.lines = lines;
        }
    }
}
