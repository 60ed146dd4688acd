/*
 * A labyrinth enemy driven by MonsterLevel data. SetInfo stores the data and hides the object when
 * the monster is dead, or shows it otherwise. Without data the enemy counts as dead and cannot be
 * used. Using a living enemy asks the player to attack it by id.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using static ServerTypes;

namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{

    public class Enemy : LabyrinthObject
    {
        public override LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.Enemy; } }
        public MonsterLevel dataMonster { get; private set; }

        /// <summary>
        /// dataMonster is read at once, so it must not be null.
        /// </summary>
        public void SetInfo(MonsterLevel dataMonster)
        {
            this.dataMonster = dataMonster;
            if (dataMonster.dead)
            {
                this.Hide();
            }
            else
            {
                this.Show();
            }
        }

        /// <summary>
        /// Missing data counts as dead, which also makes OnUsingObject do nothing.
        /// </summary>
        public bool IsDead()
        {
            if (dataMonster!=null)
            {
                return dataMonster.dead;
            }
            return true;
        }

        public override bool IsCanUse(CharInfo currentPlayerCharacterInfo)
        {
            if (dataMonster!=null)
            {
                return !dataMonster.dead;
            }
            return false;
        }

        public override void OnUsingObject(LabyrinthPlayer player)
        {
            if (!IsDead())
            {
                player.OnAttackToEnemy(dataMonster.id);
            }
        }
    }
}
