/*
 * Declares an editor-creatable generator asset for entity-handled messages, which carry no data
 * and expose one shared static instance.
 */
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Entity Handled", fileName = "EntityHandledMessage")]
    public class EntityHandledMessageGenerator : MessageGeneratorNoParameters<EntityHandledMessage>
    {
    }
    
    public class EntityHandledMessage
    {
        public static readonly EntityHandledMessage instance = new EntityHandledMessage();
    }
}
