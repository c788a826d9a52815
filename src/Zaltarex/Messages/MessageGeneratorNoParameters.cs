using System.Reflection;

namespace Zaltarex.Messages {

	/// <summary>Generator for messages that carry no data. Such a message class declares
	/// <c>public static readonly T instance</c>, and every New() returns that one object.</summary>
	public class MessageGeneratorNoParameters<T> : MessageGeneratorBase<T> where T : class {

		private static readonly T sharedInstance =
			(T)typeof(T).GetField("instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);

		public override object New () {
			return sharedInstance;
		}
	}
}
