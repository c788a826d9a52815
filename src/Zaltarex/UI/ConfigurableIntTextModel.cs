/*
 * Text model that gives a configurable integer's current value as text and ignores the index, so
 * 42 gives "42".
 */
using UnityEngine;
using Zaltarex.Config;

namespace Zaltarex.UI
{
    public class ConfigurableIntTextModel : MonoBehaviour, ITextModel {
    	[SerializeField] ConfigurableInt configurableInt;


        public string GetText(int index = 0)
        {
            return configurableInt.Value.ToString();
        }
    }
}
