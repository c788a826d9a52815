/*
 * Exposes one parameterless Action event, OnReachedTarget, for subscribers.
 */
using System;

namespace Zaltarex.UI {
    public interface IEndableProcess {
        event Action OnReachedTarget;
    }
}
