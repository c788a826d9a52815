/*
 * Fires an Animator trigger when a drawn message's runtime type matches, or fails to match, one of
 * the message types given by a configured list of generators. Draw checks the message type against
 * each generator's GetMessageType, and the trigger is set through a hash cached in Awake.
 */
using System;
using System.Linq;
using UnityEngine;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex
{
    public class AnimationTriggerView : UIView {

    	[Tooltip("If checked triggers when one of the specified messages is called. Otherwise triggers on every other message that's not in the list.")]
		[SerializeField] bool triggerOnMessageFromList = false;

		[Tooltip("A list of messages to include or exclude from triggerring")]
        [SerializeField, ImplementsAllInterfaces(typeof(IMessageGenerator))] 
		UnityEngine.Object[] triggerMessages;

		[SerializeField] Animator animator;
		[SerializeField] string triggerName;
		int triggerHash;

		protected override void Awake() {
			base.Awake();
			triggerHash = Animator.StringToHash(triggerName);
		}


    	
    	public override void Draw(object message) {
    		base.Draw(message);
    		if (message == null) return;

    		bool triggersFromList = false;

    		var messageType = message.GetType();
    		foreach (var abstractMessage in triggerMessages) {
                var messageGenerator = abstractMessage as IMessageGenerator;
    			if (messageType == messageGenerator.GetMessageType()) {
    				triggersFromList = true;
    				break;
    			}
    		}


    		// The result must equal the flag for the trigger to fire: with the flag on, only
    		// listed types fire, and with it off, only unlisted types fire.
    		if (triggersFromList == triggerOnMessageFromList) {
    			animator.SetTrigger(triggerHash);
    		}
    	}
    }
}
