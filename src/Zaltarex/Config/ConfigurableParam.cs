/*
 * Wraps a config parameter so callers read a tuned value from ConfigurationManager, with each
 * subclass adjusting that value: a bool can be inverted, an int or float shifted by an offset, and
 * a string wrapped in a prefix and suffix. Implicit conversions let an instance stand in for its
 * plain value.
 */
using System;

namespace Zaltarex.Config
{   
    [Serializable]
    public abstract class ConfigurableParam<T>
    {
        public T staticValue;
        public abstract T Value{get;}
        
        protected ConfigurableParam(){}
        
        /// <summary>
        /// Goes through Value, so the text reflects the current config each time the conversion
        /// runs.
        /// </summary>
        public static implicit operator string(ConfigurableParam<T> v){
            return v.Value.ToString();
        }
        
    }
	
    [Serializable]
    public class ConfigurableBool:ConfigurableParam<bool>
    {
        public BoolParam param;
        public bool negate;
        
        public override bool Value{
            get{
                // Comparing with !negate inverts only when asked: with negate true, a stored true
                // gives true == false, which is false.
                return ConfigurationManager.GetBool(this) == !negate;
            }
        }
        public static implicit operator bool(ConfigurableBool v){
            return v.Value;
        }
   
    }
    

    [Serializable]
    public class ConfigurableInt:ConfigurableParam<int>
    {
        public IntParam param;
        public int offset;

        public override int Value{
            get{
                // The offset is added after the lookup, so a stored 5 with offset 2 reads as 7.
                return ConfigurationManager.GetInt(this) + offset;
            }
        }
        public static implicit operator int(ConfigurableInt v){
            return v.Value;
        }     
        public static implicit operator uint(ConfigurableInt v){
            return (uint)v.Value;
        }     
    }

    [Serializable]
    public class ConfigurableFloat:ConfigurableParam<float>
    {
        public FloatParam param;
        public float offset;
        public override float Value{
            get{
                return ConfigurationManager.GetFloat(this) + offset;
            }
        }
        public static implicit operator float(ConfigurableFloat v){
            return v.Value;
        }
    
    }

    [Serializable]
    public class ConfigurableString:ConfigurableParam<string>
    {
        public StringParam param;
        public string prefix;
        public string suffix;
        public override string Value{
            get{
                // In C#, a null prefix or suffix concatenates as an empty string, so an unset part
                // adds nothing.
                return prefix+ConfigurationManager.GetString(this)+suffix;
            }
        }
    }
}
