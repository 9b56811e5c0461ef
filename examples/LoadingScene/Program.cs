// Does the engine's part for the loading scene: builds it, runs half-second frames until scene 1
// has loaded, then presses each ad button named on the command line as Class.Method (such as
// ADManager.ShowRewardedVideo or AdShow.ShowSmartbanner), with one frame after each.
using UnityEngine;
using UnityEngine.SceneManagement;

void SetIds(MonoBehaviour behaviour)
{
    foreach (var id in new[] { "AdmobInterstitialId", "AdmobBannerIdTop", "AdmobBannerIdBottom", "AdmobBannerIdLeft", "AdmobBannerIdRight", "AdmobSmartBannerId" })
        Engine.SetField(behaviour, id, "test-" + id);
    Engine.SetField(behaviour, "UnityId", "1234567");
}

SetIds(new GameObject("ADManager").AddComponent<ADManager>());
SetIds(new GameObject("AdShow").AddComponent<AdShow>());
new GameObject("NewOne").AddComponent<NewOne>();

while (SceneManager.GetActiveScene().buildIndex != 1)
    Engine.Frame(0.5f);

foreach (var button in args)
{
    var parts = button.Split('.');
    MonoBehaviour target = parts[0] == nameof(ADManager) ? ADManager.Instance : Object.FindObjectOfType<AdShow>();
    Debug.Log($"Pressed {button}");
    target.GetType().GetMethod(parts[1]).Invoke(target, null);
    Engine.Frame(0.5f);
}
