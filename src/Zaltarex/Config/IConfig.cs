namespace Zaltarex.Config {
	/// <summary>This is the base contract for any type of handling CSV configuration. Some
	/// potential specializations of this interface would be <value>IConfig&lt;string&gt;</value>
	/// and <value>IConfig&lt;param_key_type&gt;</value>, but right now we use strings for
	/// both parameters' keys and weapons' keys. Interface classes handling weapons' information should all
	/// use the same collection of keys.</summary>
	/// <typeparam name="PKey">Primary key, type which is used as the first (or unique) key for the search in the CSV config table.</typeparam>
	public interface IConfig<PKey>{
		void Configure (PKey key, CSVConfig config);
	}

	/// <summary>This variation of the <see cref="IConfig"/> is used whever it is requested a second
	/// key to be used for searching questions within the configuration table instance.</summary>
	/// <typeparam name="PKey">Primary key, type which is used as the first key for the search in the CSV config table.</typeparam>
	/// <typeparam name="SKey">Secondary key, type which is used as the second key for the search in the CSV config table.</typeparam>
	public interface IConfig<PKey, SKey>{
		/// <summary>
		/// This shares its name with IConfig&lt;PKey&gt; but has a different generic arity, so one
		/// class can implement several of these variants side by side.
		/// </summary>
		void Configure (PKey primaryKey, SKey secondaryKey, CSVConfig config);
	}

	/// <summary>This variation of the <see cref="IConfig"/> is used whever it is requested a third
	/// key to be used for searching questions within the configuration table instance.</summary>
	/// <typeparam name="PKey">Primary key, type which is used as the first key for the search in the CSV config table.</typeparam>
	/// <typeparam name="SKey">Secondary key, type which is used as the second key for the search in the CSV config table.</typeparam>
	/// <typeparam name="TKey">Ternary key, type which is used as the third key for the search in the CSV config table.</typeparam>
	public interface IConfig<PKey, SKey, TKey>{
		void Configure (PKey primaryKey, SKey secondaryKey, TKey ternaryKey, CSVConfig config);
	}

	public interface IConfigurable{
		/// <summary>
		/// Values are typed as object, so each implementation must cast each one to the type it
		/// expects. Reading an absent key with the indexer throws KeyNotFoundException; TryGetValue
		/// does not.
		/// </summary>
		void Init (System.Collections.Generic.Dictionary<string, object> config);
		void Reconfigure (System.Collections.Generic.Dictionary<string, object> config);
	}

}
