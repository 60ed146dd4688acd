/*
 * Base for each cache or download source. A loader answers LoadItem with true when it has served
 * or queued the request, and can hold a list of other loaders registered with SetFileSaver to
 * which it forwards bytes through their UpdateChache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources {
    public abstract class ILoaderResource : MonoBehaviour {
        List<ILoaderResource> resurceSevers = new List<ILoaderResource>();

        /// <summary>
        /// Default does nothing, so a registered saver that does not override this ignores
        /// forwarded bytes.
        /// </summary>
        public virtual void UpdateChache(string url, byte[] bytes) {
            
        }
  
        public void SetFileSaver(ILoaderResource resurceSever)
        {
          resurceSevers.Add(resurceSever);
        }
     
    
        /// <summary>
        ///обновляем серверы чаше кроме сервера вызвавшего обновление чаше
        /// </summary>
        protected void UpdateOtherChache(string url, byte[] bytes)
        {
            if (resurceSevers != null && resurceSevers.Count > 0)
            {
                for (int i = 0; i < resurceSevers.Count; i++)
                {
                    
                    // Reaching this loader in its own list ends the loop, so savers after it are
                    // skipped; savers before it are all updated.
                    if (resurceSevers[i] == this)
                    {
                        return;
                    }
                    resurceSevers[i].UpdateChache(url, bytes);
                }
            }
        }

        public abstract void SaveItem(string url, byte[] bytes);

        public abstract bool LoadItem(string url, IChacheLoadDone chacheLoadDone);
        public abstract bool RemoveTask(string url, IChacheLoadDone chacheLoadDone);

        /// <summary>
        /// Отобразить статус файла
        /// </summary>
        /// <returns></returns>
        public  abstract float GetChacheSize();
        /// <summary>
        /// Очистить
        /// </summary>
        public abstract void Clear();
        /// <summary>
        /// Очистить старый
        /// </summary>
        public abstract bool RemoveOld();
    }
}
