/*
 * Holds a map object's id and coordinates; the id can be read publicly but written only through
 * SetId.
 */
namespace Assets.AR_RPG.Scripts.Map3d.Objects.Info
{
    public class MapObjectBase
    {
        public int id { get; private set; }

        public void SetId(int id)
        {
            this.id = id;
        }

        public MapCoordinates coordinate;

        public void SetPosition(MapCoordinates coordinate)
        {
            this.coordinate = coordinate;
        }
    }
}
