/*
 * Shows the tip on the first three starts, counting in PlayerPrefs "dollTip" (0, 1, 2), then hides
 * it from the fourth.
 */
using UnityEngine;
using UnityEngine.UI;

public class dollTIp : MonoBehaviour
{

	// Use this for initialization
	void Start()
    {
		if (PlayerPrefs.GetInt ("dollTip") < 3) 
		{
			int i = PlayerPrefs.GetInt ("dollTip");
			++i;
			PlayerPrefs.SetInt ("dollTip", i);
		}
		else 
		{
			gameObject.SetActive (false);
		}
	}

	public void QuitBtnClick (Button button) 
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		gameObject.SetActive (false);
	}
}
