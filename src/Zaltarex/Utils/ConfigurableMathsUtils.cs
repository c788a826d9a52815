/*
 * Formula subclasses whose coefficients are ConfigurableFloat values that are used directly in
 * float arithmetic. Each one overrides _GetValue with a fixed shape: linear, squared, or a
 * sigmoid-like curve with an added linear term.
 */
namespace Zaltarex.Utils
{
    using Zaltarex.Config;

    /// <summary>
    /// Maths utilities that are configurable, i.e. which can alter their behavior
    /// in accordance with externally applied configurations.
    /// </summary>
    public static class ConfigurableMathsUtils
    {
        [System.Serializable]
        public class ConfigurableLinearFormula : MathsUtils.Formula
        {
            [UnityEngine.Tooltip("value = slope * x + baseValue")]
            public ConfigurableFloat baseValue;
            [UnityEngine.Tooltip("value = slope * x + baseValue")]
            public ConfigurableFloat slope;

            public ConfigurableLinearFormula()
                : base()
            {
            }

            protected override float _GetValue(float x)
			{
                // For baseValue 2 and slope 3, x = 4 gives 14.
                return x * slope + baseValue;
			}
        }

        [System.Serializable]
        public class ConfigurableExponentFormula : MathsUtils.Formula
        {
            [UnityEngine.Tooltip("value = slope * x^2 + baseValue")]
            public ConfigurableFloat baseValue;
            [UnityEngine.Tooltip("value = slope * x^2 + baseValue")]
            public ConfigurableFloat slope;

            public ConfigurableExponentFormula()
                : base()
            {
            }

            protected override float _GetValue(float x)
			{
                // x is squared, so its sign is lost: with slope 2 and baseValue 1, both x = 3 and
                // x = -3 give 19.
                return x * x * slope + baseValue;
			}
        }

        [System.Serializable]
        public class ConfigurableSigmoidFormula : MathsUtils.Formula
        {
            public ConfigurableFloat a;
            public ConfigurableFloat b;
            public ConfigurableFloat c;
            public ConfigurableFloat d;

            public ConfigurableSigmoidFormula()
                : base()
            {
            }

            protected override float _GetValue(float x)
			{
                // With a = 3, b = 1, c = 2, d = 0 and x = 1, Pow gives 0.5 and the result is 3 /
                // 1.5 = 2. For c above 1, the first term approaches a / b as x grows.
                return a / (b + UnityEngine.Mathf.Pow(c, -x)) + d * x;
			}
        }
	}
}
