using System;
using UnityEngine;

namespace Zaltarex.Messages {

	/// <summary>Asset that builds messages of type T; subclasses fill them from their
	/// serialized fields.</summary>
	public abstract class MessageGeneratorBase<T> : ScriptableObject, IMessageGenerator where T : class {

		public abstract object New ();

		public Type GetMessageType () {
			return typeof(T);
		}
	}
}
