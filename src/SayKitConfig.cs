/// <summary>
/// Settings object handed to SayKit.init. Any ad unit id left unset stays an empty string.
/// </summary>
public class SayKitConfig
{
    public string appKey;
    public string bannerAdUnitId = "";
    public string interstitialAdUnitId = "";
    public string rewardedAdUnitId = "";
    public string tenjinApiKey = "YOUR_TENJIN_API_KEY";
    public string gameAnalyticsGameKey = "";
    public string gameAnalyticsGameSecret = "";
}
