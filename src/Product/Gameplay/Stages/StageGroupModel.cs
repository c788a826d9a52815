/*
 * Runtime data for the current stage group: its index, chosen boss and first-time stage index. Its
 * text and color come from the boss model, so BossModel must be set before either is requested.
 */
using System;
using UnityEngine;
using Product.Gameplay.Entities;
using Zaltarex;
using Zaltarex.UI;

namespace Product.Gameplay.Stages
{
    [CreateAssetMenu(menuName = "Hopeless/Stages/StageGroupModel", fileName = "StageGroupModel")]
    public class StageGroupModel : ScriptableObject, ITextModel, IColorModel, IModel
    {
        public int Index;

        public BossMonsterModel BossModel;

        public int FtueStageIndex;

        public string GetText(int index = 0)
        {
            return BossModel.GetText(index);
        }

        public Color GetColor(int index = 0)
        {
            return BossModel.GetColor(index);
        }
    }
}
