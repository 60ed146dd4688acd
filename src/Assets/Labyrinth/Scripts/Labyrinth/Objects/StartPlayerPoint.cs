/*
 * Marks the player's start position. On Awake the instance stores itself in a static field and
 * then raises OnSetStartPoint if any listener is attached. The last instance to run Awake
 * overwrites the field.
 */
using System;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{

    public class StartPlayerPoint : LabyrinthObject
    {
        public static StartPlayerPoint startPlayerPoint;
        public static Action OnSetStartPoint;

        public override LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.StartPlayerPoint; } }
        void Awake()
        {
            startPlayerPoint = this;

            if (OnSetStartPoint!=null)
            {
                OnSetStartPoint();
            }
        }
    }
}
