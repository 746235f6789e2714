using UnityEngine;

namespace Host
{
    // The game's scenes, built in code as the engine's scene files would hold them.
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("LoadingScene", LoadingScene.Build);
            Engine.RegisterScene("GameplayScene", GameplayScene.Build);
            Engine.RegisterScene("ComposerScene", ComposerScene.Build);
            Engine.RegisterScene("CityScene", CityScene.Build);
        }
    }
}
