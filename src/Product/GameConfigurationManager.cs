using UnityEngine;
using Zaltarex.Config;

namespace Product
{
	/// <summary>
	/// The game's configurable parameters: each answers its static value unless the loaded config
	/// sets it (ConfigurationManager looks there first).
	/// </summary>
	[CreateAssetMenu(menuName = "Hopeless/Setup/Configuration Manager")]
	public class GameConfigurationManager : ConfigurationManager
	{
		protected override bool _GetBool(ConfigurableBool boolParam)
		{
			return boolParam.staticValue;
		}

		protected override int _GetInt(ConfigurableInt intParam)
		{
			return intParam.staticValue;
		}

		protected override float _GetFloat(ConfigurableFloat floatParam)
		{
			return floatParam.staticValue;
		}

		protected override string _GetString(ConfigurableString stringParam)
		{
			return stringParam.staticValue;
		}
	}
}
