// Scene 2, the main menu ("chooseLevelnewscene").
using UnityEngine;

namespace Host
{
    public static class MainScene
    {
        public static void Build()
        {
            Scenes.Canvas();
        }
    }
}
