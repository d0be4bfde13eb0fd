// Scene 3, the battle ("xh3_battleScene").
using UnityEngine;

namespace Host
{
    public static class BattleScene
    {
        public static void Build()
        {
            Scenes.Canvas();
        }
    }
}
