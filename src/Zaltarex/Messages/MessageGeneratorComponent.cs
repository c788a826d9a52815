using System;
using UnityEngine;

namespace Zaltarex.Messages {

	/// <summary>Component counterpart of <see cref="MessageGeneratorBase{T}"/>, for messages whose
	/// data is set on a UI object.</summary>
	public abstract class MessageGeneratorComponent<T> : MonoBehaviour, IMessageGenerator where T : class {

		public abstract object New ();

		public Type GetMessageType () {
			return typeof(T);
		}
	}
}
