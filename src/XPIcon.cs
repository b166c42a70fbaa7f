/*
 * Setting Value rebuilds the icon: the level's color tints the first fillLvl child images, and the
 * layout spacing tightens as the fill grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class XPIcon : MonoBehaviour
{

	int _Value;

	public int Value{
		get {
			return _Value;
		}

		set {
			_Value = value;
			UpdateIcon();
		}
	}

	VerticalLayoutGroup layout;
	void UpdateIcon(){

		layout = GetComponent<VerticalLayoutGroup>();

		Color c = StatisticsManager.Instance.GetLevelColor(_Value);

		int fillLvl = 0;
		// Fill cycles every five levels, so 7 gives 2 and 15 gives 5; values outside 1 to 15 show
		// nothing.
		switch (_Value) {
			case 1:
			case 6: 
			case 11: 
				fillLvl = 1;
			break;
			case 2:
			case 7: 
			case 12: 
				fillLvl = 2;
			break;
			case 3:
			case 8: 
			case 13: 
				fillLvl = 3;
			break;
			case 4:
			case 9: 
			case 14: 
				fillLvl = 4;
			break;
			case 5:
			case 10: 
			case 15: 
				fillLvl = 5;
			break;
			default :
				fillLvl = 0;
			break;
		}

		// Fill 0 and 1 give -20, 2 gives -18, 3 gives -12, and 4 and 5 clamp to -10.
		layout.spacing = Mathf.Clamp(-30 + (fillLvl * 6),-20,-10);

		int count = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			if(count < fillLvl) {
				transform.GetChild(i).gameObject.SetActive(true);
				count++;
				transform.GetChild(i).gameObject.GetComponent<Image>().color = c;
			}
			else {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
}
