/*
 * Redraws a referenced view every frame by calling its Draw with a null message; the reference is
 * cast to IUIView once, in Awake.
 */
using System;
using UnityEngine;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    public class ForceDrawOnUpdate : MonoBehaviour {
        [SerializeField, ImplementsAllInterfaces(typeof(IUIView))] UnityEngine.Object uiViewToDraw;
        private IUIView uiView;

    	protected void Awake() {
            uiView = uiViewToDraw as IUIView;
    	}

        protected void Update() {
            uiView.Draw(null);
        }
    }
}
