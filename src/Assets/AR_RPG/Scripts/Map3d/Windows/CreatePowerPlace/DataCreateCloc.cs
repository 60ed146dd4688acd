namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    /// <summary>
    /// One row of the materials list: what is required against what the player has.
    /// </summary>
    public class DataCreateCloc
    {
        /// <summary>
        /// Id предмета для строительства
        /// </summary>
        public string itemId;
        /// <summary>
        /// Кол-во для добавления
        /// </summary>
        public int countNead;
        /// <summary>
        /// Кол-во предметов в инвентаре
        /// </summary>
        public int currentInInventory;
    }
}
