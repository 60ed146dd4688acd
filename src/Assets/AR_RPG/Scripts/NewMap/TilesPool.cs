/*
 * Pool of TileNew objects built from prefab. InitPool runs once; it builds a quad mesh and fills
 * the pool with initPoolSize tiles. GetObject pops the most recently returned tile or instantiates
 * a new one. ReturnObject parks a tile far away and pushes it back instead of deactivating or
 * destroying it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.NewMap
{
    /// <summary>
    /// Пул тайлов
    /// </summary>
    public class TilesPool : MonoBehaviour
    {

        /// <summary>
        /// Префаб объекта
        /// </summary>
        public Transform prefab;

        /// <summary>
        /// Сколько на старте создётся объектов
        /// </summary>
        public int initPoolSize;

        public Transform rootPool;

        public Stack<TileNew> stackObjects = new Stack<TileNew>();


        Mesh mesh;


        bool isInit = false;

        public void InitPool()
        {
            if (isInit)
            {
                return;
            }
            isInit = true;
            if (mesh == null)
            {
                // 256 * 0.01 is 2.56, used as a half-extent, so the quad spans 5.12 units on each
                // side.
                float size = 256 * 0.01f;
                mesh = CreateMesh(size, size);
            }
            for (int i = 0; i < initPoolSize; i++)
            {
                this.ReturnObject(Create());
            }
        }

        Mesh CreateMesh(float width, float height)
        {
            Mesh m = new Mesh();
            m.name = "ScriptedMesh";
            // Quad in the XY plane at z 0.01.
            m.vertices = new Vector3[] {
             new Vector3(-width, -height,0.01f),
             new Vector3(width, -height,0.01f),
             new Vector3(width, height,0.01f),
             new Vector3(-width, height,0.01f)
         };
            // u runs along y and v along x, so the texture lies transposed across the quad.
            m.uv = new Vector2[] {
             new Vector2 (0, 0),
             new Vector2 (0, 1),
             new Vector2(1, 1),
             new Vector2 (1, 0)
         };
            m.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
            m.RecalculateNormals();

            return m;
        }

        TileNew Create()
        {
            var newObj = Instantiate(prefab);
            var newObjTileGo = newObj.GetComponent<TileNew>();
            newObjTileGo.gameObject.SetActive(true);
            newObjTileGo.transform.SetParent(rootPool);

            return newObjTileGo;
        }

        public void ReturnObject(TileNew retObject)
        {
            if (this.rootPool == null)
            {
                var GOpool = new GameObject("Pool/PoolObjects");
                this.rootPool = GOpool.transform;
            }
            // Returned tiles stay active; this far-away position is what hides them.
            retObject.transform.localPosition = new Vector3(100000, 10000, 10000);
            stackObjects.Push(retObject);
        }
        /// <summary>
        /// Получить объект из пула
        /// </summary>
        public TileNew GetObject()
        {
            TileNew newObj = null;

            if (stackObjects.Count > 0) //Если в пуле есть то берём оттуда
            {

                // Popped tiles keep the parked position, so the caller has to place them.
                newObj = stackObjects.Pop();
            }
            else
            {
                newObj = Create();
            }

            return newObj;
        }
    }
}
