using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    // LoadingScene: the loading panel and the script that loads GameplayScene.
    public static class LoadingScene
    {
        public static void Build()
        {
            var canvas = Ui<Canvas>("Canvas", null);
            Add<LoadingSceneControl>("LoadingSceneControl").loadingPanel = Panel(canvas.transform);
        }

        // The loading panel both LoadingScene and GameplayScene hold.
        public static UILoadingPanel Panel(Transform canvas)
        {
            var panel = Ui<UILoadingPanel>("LoadingPanel", canvas, false);
            panel.slider = Ui<Slider>("Slider", panel.transform);
            Label("Text", panel.transform, "加载中...");
            return panel;
        }
    }
}
