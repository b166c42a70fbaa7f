/*
 * Plays a one-time logo splash. The logo fades from black to white, holds for half a second, calls
 * the genuine check, then fades back to black. After that, the backdrop fades to transparent over
 * about a second. The static showen flag makes later runs skip every fade and only hide both
 * images.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    private IEnumerator Start()
    {
        if (!Intro.showen)
        {
            this.Logo.color = Color.black;
            this.LogoBack.color = Color.black;
            yield return null;
            this.t = 0;
            while (this.t < 1f)
            {
                this.Logo.color = Color.Lerp(Color.black, Color.white, this.t);
                // Adding half of deltaTime each frame makes each logo fade take about two seconds.
                this.t += Time.deltaTime / 2;
                yield return null;
            }
            this.Logo.color = Color.white;
            yield return new WaitForSeconds(0.5f);
            Utils.GenuineCheck();
            this.t = 0;
            while (this.t < 1f)
            {
                this.Logo.color = Color.Lerp(Color.white, Color.black, this.t);
                this.t += Time.deltaTime / 2;
                yield return null;
            }
            this.Logo.color = Color.black;
        }
        this.Logo.gameObject.SetActive(false);
        if (!Intro.showen)
        {
            t = 0;
            while (t < 1f)
            {
                this.LogoBack.color = Color.Lerp(Color.black, Color.clear, this.t);
                this.t += Time.deltaTime;
                yield return null;
            }
        }
        this.LogoBack.gameObject.SetActive(false);
        Intro.showen = true;
        yield return null;
        yield break;
    }

    public Image Logo;

    public Image LogoBack;

    private float t;

    /// <summary>
    /// Because the flag is static, it belongs to the class rather than any instance, so it stays
    /// set when the scene is loaded again.
    /// </summary>
    public static bool showen;
}
