/*
 * Maps types to Unity objects so other code can fetch services with Get<T>(). Init runs once per
 * process because of a static flag. It registers each configured entry under the type parsed from
 * storedType. Register and Get go through the static instance that Init sets, so Init must run
 * first. Get on an unregistered type throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltarex
{
    [CreateAssetMenu(menuName = "Setup/ServiceLocator", fileName = "ServiceLocator")]
    public class ServiceLocator : ScriptableObject
    {

        [Serializable]
        public struct Service
        {
            public ScriptableObject reference;
            public ScriptableObject mockReference;
            public bool useMock;
            public string storedType;
        }

        [SerializeField] private Service[] services;
        private Dictionary<Type, UnityEngine.Object> serviceReferences = new Dictionary<Type, UnityEngine.Object>();

        private static bool initialized;
        public void Init()
        {
            if (initialized)
                return;
            initialized = true;
            instance = this;
            for (int i = 0, iLen = services.Length; i < iLen; i++)
            {
                // The mock is used only when useMock is set and a mock is assigned. Because
                // Register assigns through the indexer, an entry repeating an earlier type
                // overwrites it.
                Register(services[i].mockReference && services[i].useMock ? services[i].mockReference : services[i].reference, Type.GetType(services[i].storedType));
            }
        }

        private static ServiceLocator instance = null;
        public static void Register(UnityEngine.Object obj, Type registerAsType)
        {
            instance.serviceReferences[registerAsType] = obj;
        }
        public static void Register<T>(T obj) where T : UnityEngine.Object
        {
            Register(obj, typeof(T));
        }
        public static T Get<T>() where T : class
        {
            return instance.serviceReferences[typeof(T)] as T;
        }

        public static Type ParseType(string source)
        {
            return Type.GetType(source);
        }
    }
}
