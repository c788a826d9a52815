/*
 * Defines an editor-creatable message generator asset. Its New builds a boss-defeated message that
 * carries the boss model assigned to the asset in the Inspector.
 */
using Product.Gameplay.Entities;
using UnityEngine;
using Zaltarex.Messages;

namespace Product
{
    [CreateAssetMenu(menuName = "Hopeless/Messages/Boss Defeated", fileName = "BossDefeatedMessage")]
    public class BossDefeatedMessageGenerator : MessageGeneratorBase<BossDefeatedMessage>
    {
        [SerializeField]
        private BossMonsterModel bossModel;
        
        /// <summary>
        /// Each call returns a new message object, and every one of them holds the same serialized
        /// boss model reference.
        /// </summary>
        public override object New()
        {
            return new BossDefeatedMessage(bossModel);
        }
    }
    
    public class BossDefeatedMessage
    {
        public BossMonsterModel bossModel;
        
        public BossDefeatedMessage(BossMonsterModel bossModel)
        {
            this.bossModel = bossModel;
        }
    }
}
