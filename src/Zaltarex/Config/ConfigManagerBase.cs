using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.Collections;

namespace Zaltarex.Config
{
	/// <summary>
	/// String settings for one config row, keyed by attribute name. Getters treat a missing key and
	/// an empty value the same, as absent.
	/// </summary>
	public class CSVConfig
	{
		private Dictionary<string, string> config;

		public CSVConfig()
		{
			config = new Dictionary<string, string>();
		}

		public CSVConfig(Dictionary<string, string> config)
		{
			// Keeps the given dictionary without copying, so later changes on either side are
			// shared.
			this.config = config;
		}

		public bool Empty
		{
			get { return config.Count == 0; }
		}

		public void SetValue(string attribute, string value)
		{
			config[attribute] = value;
		}

		public bool ContainsKey(Enum key){
			return ContainsKey(key.ToString());
		}

		public bool ContainsKey(string key){
			return config.ContainsKey(key);
		}

		public void Clear(){
			config.Clear();
		}

		public string GetString(string configAttribute, string defaultValue = "")
		{
			return GetStringOrNull(configAttribute) ?? defaultValue;
		}

		public string GetStringOrNull(string configAttribute){
			if (config.ContainsKey(configAttribute) && !string.IsNullOrEmpty(config[configAttribute]))
			{
				return config[configAttribute];
			}

			return null;
		}

		public int GetInt(string configAttribute, int defaultValue = 0){
			return GetIntOrNull(configAttribute).HasValue ? GetIntOrNull(configAttribute).Value : defaultValue;
		}

		public int? GetIntOrNull(string configAttribute){
			if (config.ContainsKey(configAttribute) && !string.IsNullOrEmpty(config[configAttribute]))
			{
				try{
				// AllowThousands accepts numbers such as "1,000" on any device locale. Text that cannot
				// be parsed gives null, so the default is used; an overflow is not caught and still throws.
				return Int32.Parse(config[configAttribute], System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
				}catch (FormatException){ }
			}

			return null;
		}

		public float GetFloat(string configAttribute, float defaultValue = 0){
			return GetFloatOrNull(configAttribute).HasValue ? GetFloatOrNull(configAttribute).Value : defaultValue;
        }

        public float? GetFloatOrNull(string configAttribute){
			if (config.ContainsKey(configAttribute) && !string.IsNullOrEmpty(config[configAttribute]))
			{
				try{
					var value = config[configAttribute];
					// A trailing percent sign divides by 100, so "25%" becomes 0.25.
					if(value.EndsWith("%"))
					{
						return float.Parse(value.Substring(0,value.Length-1), System.Globalization.CultureInfo.InvariantCulture)/100f;
					}
                    // The config's decimal separator is a point, whatever the device locale.
                    return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				}catch (FormatException){ }
			}

			return null;
		}

		public bool GetBool(string configAttribute, bool defaultValue = false){
			return GetBoolOrNull(configAttribute).HasValue ? GetBoolOrNull(configAttribute).Value : defaultValue;
		}

		public bool? GetBoolOrNull(string configAttribute){
			if (config.ContainsKey(configAttribute) && !string.IsNullOrEmpty(config[configAttribute]))
			{
				try{
				// Boolean.Parse accepts only "true" or "false" in any case, with surrounding
				// spaces; anything else gives null.
				return Boolean.Parse(config[configAttribute]);
				}catch (FormatException){ }
			}

			return null;
		}

		//Enum extensions.
		public string GetString(Enum configAttribute, string defaultValue = ""){
			return GetString(configAttribute.ToString(), defaultValue);
		}

		public string GetStringOrNull(Enum configAttribute){
			return GetStringOrNull(configAttribute.ToString());
		}

		public int GetInt(Enum configAttribute, int defaultValue = 0){
			return GetInt(configAttribute.ToString(), defaultValue);
		}

		public int? GetIntOrNull(Enum configAttribute)
        {
			return GetIntOrNull(configAttribute.ToString());
        }

        public float GetFloat(Enum configAttribute, float defaultValue = 0){
			return GetFloat(configAttribute.ToString(), defaultValue);
        }

        public float? GetFloatOrNull(Enum configAttribute){
			return GetFloatOrNull(configAttribute.ToString());
        }

		public bool GetBool(Enum configAttribute, bool defaultValue = false){

			return GetBool(configAttribute.ToString(), defaultValue);

		}

		public bool? GetBoolOrNull(Enum configAttribute){
			return GetBoolOrNull(configAttribute.ToString());
		}
	}

	/// <summary>
	/// Config manager base - a base class for a singleton object that holds CSV based data. Works as follows:
	/// 1. Reads default CSV files, stored in resources
	/// 2. Fetches config from Remote Config and applies it 
	/// To use, inherit from this class, implementing the abstract methods
	/// </summary>
	public abstract class ConfigManagerBase<T, Attr> : ScriptableSingleton<T>, IConfigurable where T : ConfigManagerBase<T, Attr>
		where Attr : struct, IConvertible
	{

		/// <summary>
		/// Shared instance; anything written to it through SetValue is seen by every user.
		/// </summary>
		public static readonly CSVConfig EMPTY_CONFIG = new CSVConfig(new Dictionary<string, string>());

		public TextAsset defaultConfigFile;

		protected abstract int NumOfKeys { get; }

		/// <summary>
		/// Used solely for the purpose of better debugging, name should describe the ConfigType
		/// </summary>
		protected abstract string ConfigTypeName { get; }

		/// <summary>
		/// Used to fetch the CSV string representation - should be unique per CSV representation 
		/// </summary>
		/// <value>The remote config key.</value>
		protected abstract string RemoteConfigKey { get; }

		/// <summary>
		/// Returns the config that the row's values are written into, or null to skip the row.
		/// isOverride says whether the row comes from remote data rather than the default file.
		/// </summary>
		protected abstract CSVConfig GetConfigForRow(string[] configValues, bool isOverride);

		public override void OnGameAwake()
		{
			base.OnGameAwake();

			// Defaults load before registering, so a remote override is always applied on top of
			// the full default table.
			ProcessCSV(LoadAndVerifyCSV(defaultConfigFile.text), false);

			RemoteConfigManager.Register(this);
		}


		public void Init(Dictionary<string, object> config)
		{
			Reconfigure(config);
		}

		public void Reconfigure(Dictionary<string, object> config)
		{
			// With no remote data for this key, the values already loaded stay as they are.
			if (config == null || !config.ContainsKey(RemoteConfigKey))
			{
                return;
			}

			var cfg = config.GetStringList(RemoteConfigKey);
			// The remote value is a list of CSV lines, joined back into one CSV text.
			string cfgText = string.Join("\n", cfg.ToArray());
			OverwriteConfigWithCsv(cfgText);
		}

		protected virtual void OverwriteConfigWithCsv(string csvText)
		{
			ProcessCSV(LoadAndVerifyCSV(csvText), true);
		}

		private CollectionsExtensions.CSVContainer LoadAndVerifyCSV(string csvText)
		{
			return csvText.ParseCSV();
		}

		private void ProcessCSV(CollectionsExtensions.CSVContainer csv, bool isOverride)
		{
			// Maps each column name that matches an Attr member to its column index, so columns
			// are matched by name, not by position.
			var enumMap = csv.GetCSVEnumAttributeMap<Attr>();

			foreach (string[] configValues in csv.csvRows)
			{
				var config = GetConfigForRow(configValues, isOverride);
				if (config == null)
				{
					continue;
				}

				foreach (string key in enumMap.Keys)
				{
					// Only attributes that appear as columns are written, so an override sheet
					// with fewer columns leaves the other values unchanged.
					config.SetValue(key, configValues[enumMap[key]]);
				}
			}
		}
	}
}
