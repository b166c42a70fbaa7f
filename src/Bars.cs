/*
 * Shows a count as a row of Bar images, coloured Initial for those below the number and Clear for
 * the rest. Start takes the value from ProgressManager according to this object's tag, clamped to
 * 0 through 5. Each time Number is set, Reference flashes to full opacity and then fades back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Bars : MonoBehaviour {
	
	public GameObject[] Bar;
	public Image Reference;
    private float restingAlpha;
    public Color Initial, Clear;
	private int _Number;
    // Use this for initialization
	void Start () {
        // The resting alpha is captured before any fade runs, so it is the baseline the fade
        // returns to.
        restingAlpha = Reference.color.a;
        if(gameObject.tag == "Health")
			{ Number = Mathf.Clamp(ProgressManager.Instance.Health,0,5); }
			if(gameObject.tag == "Grenade")
			{ Number = Mathf.Clamp(ProgressManager.Instance.Grenades,0,5); }
			if(gameObject.tag == "Medkits")
			{ Number = Mathf.Clamp(ProgressManager.Instance.Medkits,0,5); }
		}
		public int Number{
		get{return _Number;}
		set
		{
			// Setting the number again cancels any running fade, and the flash then restarts from
			// full opacity.
			StopAllCoroutines ();
			for (int i = 0 ; i < Bar.Length; i++) 
			{
				if (i < value)
				{ Bar[i].GetComponent<Image>().color = Initial;}
				else
				{ Bar[i].GetComponent<Image>().color = Clear;}
				
				_Number = value;
                
                
            }
            StartCoroutine(Fadeout());
        }
	}
    IEnumerator Fadeout()
    {
        Reference.color = new Color(Reference.color.r, Reference.color.g, Reference.color.b, 1f);
        yield return new WaitForSeconds(1);
        while (Reference.color.a > restingAlpha)
        {
            yield return new WaitForEndOfFrame();
            // The alpha drops 0.05 per frame, so a fade from 1 down to a resting 0.3 takes about
            // 14 frames.
            Reference.color = new Color(Reference.color.r, Reference.color.g, Reference.color.b, Reference.color.a - 0.05f);
        }
        // This snaps the alpha exactly to restingAlpha, because the last step may have gone below
        // it.
        Reference.color = new Color(Reference.color.r, Reference.color.g, Reference.color.b, restingAlpha);

    }
}
