/*
 * Keeps this object alive across scene loads and initializes the AdMob controller with the
 * interstitial ID.
 */
using UnityEngine;
public class ADManager : MonoBehaviour {
	public string IntersitialID;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.gameObject);
        SA_Singleton<AndroidAdMobController>.instance.Init("YOUR_ADMOB_BANNER_AD_UNIT_ID", IntersitialID);
    }
}
