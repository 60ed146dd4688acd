/*
 * Map tile view that asks MapTilesDownloader for its image and shows it on its MeshRenderer.
 * StartLoadTile queues a request with mapX, mapY and zoom. EndLoadTexture decodes the bytes into a
 * Texture2D, and SetTexture swaps it in, destroying the texture it set before.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    public class TileNew : MonoBehaviour, MapTilesDownloader.ILoader
    {

        public int mapX;
        public int mapY;
        public int zoom;
        public bool isOk = false;


        public MeshRenderer rendererTile;
        public MeshFilter meshFilter;


        public void StartLoadTile(MapTilesDownloader mapDownloader)
        {
            mapDownloader.AddLoadTile(new MapTilesDownloader.TileInfo(mapX, mapY, zoom), this);
        }

        /// <summary>
        /// Same "x_y_zoom" format as TileInfo.GetHashString, so it matches MapTilesMemoryCache
        /// keys.
        /// </summary>
        public static string CreateHashString(int x, int y, int zoom)
        {

            return x + "_" + y + "_" + zoom;
        }

        public string GetHashtring()
        {
            return CreateHashString(mapX, mapY, zoom);
        }

        Texture setTexture;

        /// <summary>
        /// Material colour from before the first texture, restored by SetDefaultColor; it stays
        /// null until SetTexture has run once.
        /// </summary>
        Color? colorDefault = null;
        public void SetDefaultColor()
        {
            if (colorDefault != null)
            {
                this.rendererTile.material.color = colorDefault.Value;

            }
            this.rendererTile.material.mainTexture = null;
        }

        public void SetTexture(Texture texture)
        {
            if (colorDefault == null)
            {
                colorDefault = this.rendererTile.material.color;

            }
            if (setTexture != null)
            {
                Destroy(setTexture);
            }
            // A white tint lets the texture show in its own colours.
            this.rendererTile.material.color = Color.white;

            this.rendererTile.material.mainTexture = texture;
            setTexture = texture;
        }


        public void EndLoadTexture(MapTilesDownloader.TileInfo info, string errorString, byte[] fileBytes)
        {
            // A failed download leaves the tile showing whatever it had.
            if (fileBytes == null)
            {
                return;
            }
            // LoadImage resizes the 0x0 texture to the image's size.
            var texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            texture.LoadImage(fileBytes);
            texture.wrapMode = TextureWrapMode.Clamp;


            SetTexture(texture);
        }


        public void SetMesh(Mesh mesh)
        {
            if (meshFilter.sharedMesh != mesh)
            {
                meshFilter.sharedMesh = mesh;
            }
        }
    }
}
