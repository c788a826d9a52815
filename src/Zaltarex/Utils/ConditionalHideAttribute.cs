/*
 * Inspector property attribute that names one bool source field, plus an optional second, with the
 * flags HideInInspector and Inverse. The constructors differ only in which of these they set, and
 * they leave the rest false or empty.
 */
namespace Zaltarex.Utils
{
    using UnityEngine;

	[System.AttributeUsage(System.AttributeTargets.Class |
        System.AttributeTargets.Struct |
        System.AttributeTargets.Field |
        System.AttributeTargets.Property, Inherited = true)]
	public class ConditionalHideAttribute : PropertyAttribute
	{
		//The name of the bool field that will be in control
		public string ConditionalSourceField = string.Empty;
		/// <summary>
		/// No constructor takes this value, so it can be set only as a named argument on the
		/// attribute.
		/// </summary>
		public string ConditionalSourceField2 = string.Empty;
        //TRUE = Hide in inspector / FALSE = Disable in inspector 
		public bool HideInInspector = false;
        public bool Inverse = false;

		public ConditionalHideAttribute(string conditionalSourceField)
		{
			this.ConditionalSourceField = conditionalSourceField;
			this.HideInInspector = false;
			this.Inverse = false;
            this.ConditionalSourceField2 = string.Empty;
		}

		public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
		{
			this.ConditionalSourceField = conditionalSourceField;
			this.HideInInspector = hideInInspector;
			this.Inverse = false;
            this.ConditionalSourceField2 = string.Empty;
		}

		public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
		{
			this.ConditionalSourceField = conditionalSourceField;
			this.HideInInspector = hideInInspector;
			this.Inverse = inverse;
            this.ConditionalSourceField2 = string.Empty;
		}

		/// <summary>
		/// With no source field given, ConditionalSourceField is empty and ConditionalSourceField2
		/// keeps its empty initializer.
		/// </summary>
		public ConditionalHideAttribute(bool hideInInspector = false)
		{
			this.ConditionalSourceField = string.Empty;
			this.HideInInspector = hideInInspector;
			this.Inverse = false;
		}
	}
}
