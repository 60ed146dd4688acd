using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    /// <summary>
    /// Действие, которое выполняется в юнитоморном потоке.
    /// Нужно любому скрипту, который вылилается из другого потока(ForHudForPlayer) и регестирует действия.
    /// так же в нем содержится константность, чтобы одно и тоже собестиение не вызывалось 500 раз за кадр.
    /// </summary>
    public class ActionThreadSafe<T>
    {

        bool isInit;
        /// <summary>
        /// Only the latest value is kept: several Invoke calls before the next update run the
        /// action once, with the last value.
        /// </summary>
        T value;
        System.Action<T> OnAction;
        bool isInvoke = false;

        object synx = new object();

        public ActionThreadSafe() { }

        public void SetAction(System.Action<T> action)
        {
            OnAction = action;

            CreateUpdaterIfNeed();
        }

        public void RemoveAction()
        {
            this.OnAction = null;
        }

        public void Invoke(T t)
        {
            lock (synx)
            {
                CreateUpdaterIfNeed();
                isInvoke = true;
                value = t;//если бы поток запросил бы изменения раньше. value нужен т.к. даже при Getter эти действия могут невелись в акАпдейт. те если юнити прошел то var заменить нельзя
            }
        }

        void CreateUpdaterIfNeed()
        {
            if (!isInit)
            {
                isInit = true;
                UnityCallbackUpdate.AddListener(OnUpdate);
            }
        }

        void OnUpdate(UnityCallbackUpdate obj)
        {
            if (isInvoke)
            {
                // Cleared before the call, so an Invoke made from inside the action is delivered
                // on a later update.
                T current;
                lock (synx)
                {
                    isInvoke = false;
                    current = value;
                }

                // With no action set, the pending value is dropped.
                if (this.OnAction != null)
                {
                    OnAction(current);
                }
            }
        }

    }
}
