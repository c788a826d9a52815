namespace Zaltarex.Utils
{
    using UnityEngine;

    /// <summary>
    /// Storage for <c>int</c> that makes it more difficult for modders
    /// to rewrite the save file or to use memory hacking tools
    /// </summary>
    [System.Serializable]
    public class AntiPatchInt
    {
        /// <summary>
        /// Only value and allowedRange are serialized. After loading, the first Value read splits
        /// value into the two parts again.
        /// </summary>
        [SerializeField]
        private int value;
        private bool isObfuscated;

        [Header("Patch Protection")]
        [SerializeField]
        private MathsUtils.IntRange allowedRange = new MathsUtils.IntRange
        {
            min = 0,
            max = int.MaxValue
        };
        private int part1 = 90;
        private int part2 = 909;

        private bool isSafe = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="AntiPatchInt" /> class.
        /// </summary>
        public AntiPatchInt()
        {
            isObfuscated = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntiPatchInt" /> class.
        /// </summary>
        /// <param name="value">The scalar value to store and obfuscate.</param>
        /// <param name="minAllowedValue">
        /// Set to more than <c>int.MinValue</c> if the minimum allowed range
        /// for this value is more than zero.
        /// </param>
        /// <param name="maxAllowedValue">
        /// Set to a value of up to <c>int.MaxValue</c> if the maximum
        /// allowed range for this value is lower.
        /// </param>
        public AntiPatchInt(int value, int minAllowedValue = 0, int maxAllowedValue = int.MaxValue)
        {
            this.value = value;
            isObfuscated = false;
            allowedRange.min = minAllowedValue;
            allowedRange.max = maxAllowedValue;
        }

        /// <summary>
        /// Gets or sets the actual value.
        /// </summary>
        public int Value
        {
            get
            {
                if (!isObfuscated)
                {
                    ObfuscateValue();
                }

                // The result comes from the parts. If the plain field was altered afterwards, the
                // mismatch clears isSafe, yet the split sum is still returned. Example: 10 split
                // as 4 + 6, field changed to 99, returns 10.
                var safeValue = part1 + part2;
                if (safeValue != value)
                {
                    isSafe = false;
                }

                return safeValue;
            }

            set
            {
                // Here value is the incoming value. An out-of-range write is dropped, the old
                // value kept and isSafe cleared.
                if (!allowedRange.IsInRange(value))
                {
                    // bad
                    isSafe = false;
                    return;
                }

                this.value = value;
                ObfuscateValue();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="AntiPatchInt"/> is safe to use.
        /// </summary>
        /// <value><c>true</c> if safe to use; otherwise, <c>false</c>.</value>
        public bool IsSafeToUse
        {
            get
            {
                // isSafe is never set back to true once cleared.
                return isSafe && allowedRange.IsInRange(value);
            }
        }
            
        /// <summary>
        /// Generates a string that contains report of any 
        /// patching operation that did against this value.
        /// </summary>
        /// <returns>The patch report string.</returns>
        public string ToPatchReportString()
        {
            // Example: "10_10" while intact, "99_10" after the field was changed to 99.
            return value + "_" + (part1 + part2);
        }

        private void ObfuscateValue()
        {
            // Random.Range with ints excludes its max, so 10 splits into part1 in 1..8 and part2
            // in 9..2. Values of 1 or less go whole into part1, with part2 at 0.
            part1 = value > 1 ? Random.Range(1, value - 1) : value;
            part2 = value - part1;
            isObfuscated = true;
        }
    }
}
