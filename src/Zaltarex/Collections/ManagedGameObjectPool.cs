using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Zaltarex.Collections
{
    public class ManagedGameObjectPool : GameObjectPool
    {
        //The currently active (in use) objects in the pool
        public readonly HashSet<GameObject> active = new HashSet<GameObject>();

        public ManagedGameObjectPool() : base()
        {
        }

        public override void ReturnAll()
        {
            base.ReturnAll();

            active.Clear();
        }

        public void Return(GameObject go)
        {
            if (active.Contains(go))
            {
                active.Remove(go);
            }

#if UNITY_EDITOR
            ValidateUsage();
#endif
        }

        public override bool HasActiveObjects()
        {
            return active.Count > 0;
        }

        protected override T ActivateComponent<T>(GameObject go, params object[] activateParams)
        {
            active.Add(go);

            return base.ActivateComponent<T>(go, activateParams);
        }

        [Conditional("UNITY_EDITOR")]
        void ValidateUsage()
        {
            foreach (GameObject go in pool)
            {
            }
        }
    }
}
