/*
 * Turns inspector-edited key/value lists into one UIParameters dictionary of objects.
 * SerializableUIModelParameters keeps separate serialized arrays for model objects, strings, ints,
 * floats and bools. Parameters merges them on first access and caches the result, boxing ints,
 * floats and bools as object values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    /// <summary>
    /// A plain string-to-object map with no added members.
    /// </summary>
    public class UIParameters : Dictionary<string, object>
    {

    }

    [Serializable]
    public class SerializableUIModelParameters
    {
        [Serializable]
        public class KeyAndModel
        {
            public string key;
            [ImplementsAllInterfaces(typeof(IModel))]
            public UnityEngine.Object model;
        }
        [Serializable]
        public class KeyAndValue<T>
        {
            public string key;
            public T value;
        }
        [Serializable]
        public class KeyAndString : KeyAndValue<string> { }
        [Serializable]
        public class KeyAndInt : KeyAndValue<int> {}
        [Serializable]
        public class KeyAndFloat : KeyAndValue<float> { }
        [Serializable]
        public class KeyAndBool : KeyAndValue<bool> { }

        [SerializeField] private KeyAndModel[] parameters;
        [SerializeField] private KeyAndString[] stringValues;
        [SerializeField] private KeyAndInt[] intValues;
        [SerializeField] private KeyAndFloat[] floatValues;
        [SerializeField] private KeyAndBool[] boolValues;

        private UIParameters _parameters;

        public UIParameters Parameters {
            get {
                // The dictionary is built once, so later edits to the arrays are not seen. Arrays
                // merge in the order models, strings, ints, floats, bools, and a key repeated
                // across arrays keeps the last value. For example, key "x" set as both a string
                // and an int ends up holding the int.
                if (_parameters == null)
                {
                    _parameters = new UIParameters();
                    foreach (var param in parameters)
                    {
                        _parameters[param.key] = param.model;
                    }
                    foreach (var param in stringValues)
                    {
                        _parameters[param.key] = param.value;
                    }
                    foreach (var param in intValues)
                    {
                        _parameters[param.key] = param.value;
                    }
                    foreach (var param in floatValues)
                    {
                        _parameters[param.key] = param.value;
                    }
                    foreach (var param in boolValues)
                    {
                        _parameters[param.key] = param.value;
                    }
                }
                return _parameters;
            }
        }
    }
}
